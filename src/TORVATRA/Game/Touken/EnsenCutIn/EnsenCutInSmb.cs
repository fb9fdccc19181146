/*
 * On entering its Animator state, wraps the Animator in a new EnsenCutInParameter kept in Param,
 * and does nothing else.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.EnsenCutIn.AnimatorParameter;

namespace TORVATRA.Game.Touken.EnsenCutIn
{
    public class EnsenCutInSmb : TORVATRAStateMachineBehaviour
    {
	    private EnsenCutInParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new EnsenCutInParameter(animator);
	    }
    }
}
