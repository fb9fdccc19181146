/*
 * Exposes the cut-in character object of an encounter animation content.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.QuestMap
{
    public class EnemyEncountAnimationContentParent : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
    {
        public GameObject CutInChara;
    }
}
