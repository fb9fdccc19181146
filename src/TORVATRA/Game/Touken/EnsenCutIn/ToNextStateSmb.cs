/*
 * On state entry, calls EnsenAttackStart on the BattleScript found through this object's
 * BattleScriptAttacher, then destroys this object.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.EnsenCutIn.AnimatorParameter;
using TORVATRA.Game.Touken.Battle;

namespace TORVATRA.Game.Touken.EnsenCutIn
{
    public class ToNextStateSmb : TORVATRAStateMachineBehaviour
    {
	    private EnsenCutInParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new EnsenCutInParameter(animator);
            animator.gameObject.GetComponent<BattleScriptAttacher>().ScriptObj.GetComponent<BattleScript>().EnsenAttackStart();
        // Destroy comes after the call, so the component lookup on this object has already
        // finished.
        UnityEngine.Object.Destroy(animator.gameObject);
    }
    }
}
