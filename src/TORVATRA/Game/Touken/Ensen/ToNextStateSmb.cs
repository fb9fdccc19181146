/*
 * On state entry, optionally restarts the Ensen attack, then destroys the Animator object's
 * grandparent, which also removes this object as its descendant.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Ensen.AnimatorParameter;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken;

namespace TORVATRA.Game.Touken.Ensen
{
    public class ToNextStateSmb : TORVATRAStateMachineBehaviour
    {
	    private EnsenParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new EnsenParameter(animator);
        if (Param.ToNextFlg)
        {
            // The grandparent must carry a BattleScriptAttacher whose ScriptObj has a
            // BattleScript.
            animator.gameObject.transform.parent.parent.gameObject.GetComponent<BattleScriptAttacher>().ScriptObj.GetComponent<BattleScript>().EnsenAttackStart();
        }
        // This destroy runs on both branches, whatever ToNextFlg holds.
        UnityEngine.Object.Destroy(animator.gameObject.transform.parent.parent.gameObject);
    }
    }
}
