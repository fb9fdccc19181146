/*
 * Opens the event result screen on entry. It clears ExitFlg, activates EventResultObj, sets the
 * result sound, calls showEventLayerClear with 1 and runs checkTutorialAfter, all on the
 * QuestResultScriptManager of the animator's GameObject. Exit does nothing.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
	public class EventResultSmb : TORVATRAStateMachineBehaviour
	{
		private QuestResultStateAnimatorParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestResultStateAnimatorParameter(animator);
			animator.SetBool("ExitFlg", false);
			animator.gameObject.GetComponent<QuestResultScriptManager>().EventResultObj.SetActive(true);
			animator.gameObject.GetComponent<QuestResultScriptManager>().setEventResultSound();
			animator.gameObject.GetComponent<QuestResultScriptManager>().showEventLayerClear(1);
			animator.gameObject.GetComponent<QuestResultScriptManager>().checkTutorialAfter();
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}
}
