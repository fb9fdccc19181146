/*
 * On entering its Animator state, wraps the Animator in a fresh BattleParameter stored in Param;
 * nothing else runs on entry.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Battle.AnimatorParameter;

namespace TORVATRA.Game.Touken.Battle
{
    public class EnsenAtackLoopSmb : TORVATRAStateMachineBehaviour
    {
	    private BattleParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new BattleParameter(animator);
	    }
    }
}
