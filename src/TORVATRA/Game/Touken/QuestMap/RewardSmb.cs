/*
 * Entering the reward state hides QuestMapScript's BackLayerObj; this behaviour never shows it
 * again.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class RewardSmb : TORVATRAStateMachineBehaviour
	{
		private QuestMapParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			animator.GetComponent<QuestMapScript>().BackLayerObj.SetActive(false);
		}
	}
}
