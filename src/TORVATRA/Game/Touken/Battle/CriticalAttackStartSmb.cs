/*
 * Each time its Animator state is entered, builds a new BattleParameter around that Animator and
 * stores it in Param, replacing the previous instance.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Battle.AnimatorParameter;

namespace TORVATRA.Game.Touken.Battle
{
    public class CriticalAttackStartSmb : TORVATRAStateMachineBehaviour
    {
	    private BattleParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new BattleParameter(animator);
	    }
    }
}
