using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.BattleOneOnOne.AnimatorParameter;

namespace TORVATRA.Game.Touken.BattleOneOnOne
{
    /// <summary>
    /// On every entry to its Animator state it wraps the animator in a new BattleOneOnOneParameter
    /// and stores it in Param, replacing the earlier instance.
    /// </summary>
    public class BattleOneOnOneSmb : TORVATRAStateMachineBehaviour
    {
        private BattleOneOnOneParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleOneOnOneParameter(animator);
        }
    }
}
