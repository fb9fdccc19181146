using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.BattleOneOnOne.AnimatorParameter;

namespace TORVATRA.Game.Touken.BattleOneOnOne
{
    /// <summary>
    /// When its state is entered it only builds a fresh BattleOneOnOneParameter over the animator
    /// and keeps it in Param, with no further action.
    /// </summary>
    public class FaceCutInEffectSmb : TORVATRAStateMachineBehaviour
    {
        private BattleOneOnOneParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleOneOnOneParameter(animator);
        }
    }
}
