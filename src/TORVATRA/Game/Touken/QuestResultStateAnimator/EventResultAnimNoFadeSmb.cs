/*
 * On entry, sets TapWait on the result animator and asks QuestResultScriptManager to show the
 * items. Unlike EventResultAnimSmb, it calls no black fade on entry or exit.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
	public class EventResultAnimNoFadeSmb : TORVATRAStateMachineBehaviour
	{
		private QuestResultStateAnimatorParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestResultStateAnimatorParameter(animator);
			animator.SetBool("TapWait", true);
			animator.gameObject.GetComponent<QuestResultScriptManager>().DoShowItem();
		}
	}
}
