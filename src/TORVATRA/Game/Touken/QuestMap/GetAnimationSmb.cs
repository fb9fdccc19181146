/*
 * On entry, plays the item-get voice only when the current quest map data lists at least one
 * reward.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class GetAnimationSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public GetAnimationSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			// Reads QuestMap without a null check, so QuestMap must be set here. A reward Length
			// of 0 plays nothing; 1 or more plays once.
			if (animator.gameObject.GetComponent<QuestMapScript>().
				APIValue.
				QuestMap.reward.Length !=
				0) {
				animator.gameObject.GetComponent<QuestMapScript>().PlayItemGetVoice();
			}
		}
	}
}
