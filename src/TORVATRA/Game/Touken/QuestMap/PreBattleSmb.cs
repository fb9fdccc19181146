/*
 * Brackets the pre-battle phase. Entering the state asks QuestMapScript to instantiate the
 * pre-battle view. Leaving it asks for the quest result view, so the result view is only created
 * when the animator transitions out.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class PreBattleSmb : TORVATRAStateMachineBehaviour
	{
		private QuestMapParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			animator.gameObject.GetComponent<QuestMapScript>().InstantiatePreBattle();
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			animator.gameObject.GetComponent<QuestMapScript>().InstantiateQuestResult();
		}
	}
}
