/*
 * On state entry, has the BattleScript singleton set battle effects for the Animator's parent
 * object, then calls EndBattle on the BattleScript reached through that parent's
 * BattleScriptAttacher.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Finish.AnimatorParameter;
using TORVATRA.Game.Touken.Battle;

namespace TORVATRA.Game.Touken.Finish
{
    public class ToNextStateSmb : TORVATRAStateMachineBehaviour
    {
	    private FinishParameter Param;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new FinishParameter(animator);
        // 演出を設定
        BattleScript.Instance.SetBattleEffects(animator, animator.transform.parent.gameObject);

        // Runs after SetBattleEffects; the parent must hold a BattleScriptAttacher whose ScriptObj
        // carries a BattleScript.
        animator.gameObject.transform.parent.gameObject.GetComponent<BattleScriptAttacher>().ScriptObj.GetComponent<BattleScript>().EndBattle();

    }
    /// <summary>
    /// Overrides the exit callback with an empty body and does not call the base implementation, so
    /// leaving this state runs nothing.
    /// </summary>
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
           
    }
}
}
