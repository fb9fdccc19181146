/*
 * On state entry, branches on EnsenBreakFlg: when it is true, calls EnsenDamageScratchLoop and
 * destroys this object; otherwise passes the Animator and its object to the BattleScript
 * singleton's ShirahasenDamageScratchLoop.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.DamageBreak_Anim.AnimatorParameter;
using TORVATRA.Game.Touken.Battle;

namespace TORVATRA.Game.Touken.DamageBreak_Anim
{
    public class ToNextStateSmb : TORVATRAStateMachineBehaviour
    {
	    private DamageBreak_AnimParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new DamageBreak_AnimParameter(animator);
        if (Param.EnsenBreakFlg)
        {
            // Requires a BattleScriptAttacher on this object whose ScriptObj carries a
            // BattleScript; the call happens before Destroy.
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
