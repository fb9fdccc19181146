/*
 * On entry, clears the quest map data held in QuestMapScript's APIValue.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class FadeInSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public FadeInSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			// After this, IdleSmb skips its finish check until QuestMap is set again, and
			// GetAnimationSmb expects it to be set before its own state runs.
			animator.gameObject.GetComponent<QuestMapScript>().APIValue.QuestMap = null;
		}
	}
}
