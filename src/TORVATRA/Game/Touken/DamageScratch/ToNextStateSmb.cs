/*
 * On state entry, checks EnsenDamageScratchFlg: when it is true, calls EnsenDamageScratchLoop and
 * destroys this object; otherwise passes the Animator and object to
 * BattleScript.Instance.ShirahasenDamageScratchLoop.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.DamageScratch.AnimatorParameter;
using TORVATRA.Game.Touken.Battle;

namespace TORVATRA.Game.Touken.DamageScratch
{
    public class ToNextStateSmb : TORVATRAStateMachineBehaviour
    {
	    private DamageScratchParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new DamageScratchParameter(animator);
        if (Param.EnsenDamageScratchFlg)
        {
            // Finds the BattleScript through this object's BattleScriptAttacher.ScriptObj, so both
            // components must be present.
            animator.gameObject.GetComponent<BattleScriptAttacher>().ScriptObj.GetComponent<BattleScript>().EnsenDamageScratchLoop();
            UnityEngine.Object.Destroy(animator.gameObject);
        }
        else
        {
                BattleScript.Instance.ShirahasenDamageScratchLoop(animator, animator.gameObject);
        }
    }
    }
}
