/*
 * A component with no logic that exposes an input object and an AdvMessage reference.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;

namespace TORVATRA.Game.Touken.ADV
{
    public class AdvParameter : TORVATRAMonoBehaviour
    {
        // キーボード検出用オブジェクト
        public GameObject InputObj;

        public AdvMessage advMessage;
    }
}
