/*
 * Keeps the game object holding this component alive across scene loads from Awake onward.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Error
{
    public class MaskScript : TORVATRAMonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(this);
        }
    }
}
