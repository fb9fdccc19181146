/*
 * On state entry, wraps the Animator in a CriticalAttackParameter, then asks the BattleScript
 * singleton to set battle effects, passing the Animator and its parent object. The Animator's
 * object therefore needs a parent transform.
 */
using UnityEngine;
using TORVATRA.Game.Touken.CriticalAttack.AnimatorParameter;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.CriticalAttack
{
    public class SelfDestroySmb : TORVATRAStateMachineBehaviour
    {
	    private CriticalAttackParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new CriticalAttackParameter(animator);
            // 演出を設定
            BattleScript.Instance.SetBattleEffects(animator, animator.gameObject.transform.parent.gameObject);

        }
    }
}
