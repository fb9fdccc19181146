/*
 * On state entry, has the BattleScript singleton set battle effects for this object, then hides
 * its first three children and disables the Animator. After this, the state machine stops
 * evaluating while the object itself stays in the scene.
 */
using UnityEngine;
using TORVATRA.Game.Touken.DamageEffect.AnimatorParameter;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.DamageEffect
{
    public class SelfDestroySmb : TORVATRAStateMachineBehaviour
    {
	    private DamageEffectParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new DamageEffectParameter(animator);
            // 演出を設定
            BattleScript.Instance.SetBattleEffects(animator, animator.gameObject);

            // The object needs at least three child transforms; Unity's GetChild throws when the
            // index is not below childCount.
            animator.gameObject.transform.GetChild(0).gameObject.SetActive(false);
            animator.gameObject.transform.GetChild(1).gameObject.SetActive(false);
            animator.gameObject.transform.GetChild(2).gameObject.SetActive(false);

            // With the Animator disabled, no further state callbacks reach behaviours on this
            // Animator until it is re-enabled.
            animator.enabled = false;
        }
    }
}
