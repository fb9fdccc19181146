using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.BattleOneOnOne.AnimatorParameter;

namespace TORVATRA.Game.Touken.BattleOneOnOne
{
    /// <summary>
    /// Entering its Animator state creates a new BattleOneOnOneParameter from the entering animator
    /// and stores it in Param; nothing else happens on entry.
    /// </summary>
    public class RadiationBgSmb : TORVATRAStateMachineBehaviour
    {
        private BattleOneOnOneParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleOneOnOneParameter(animator);
        }
    }
}
