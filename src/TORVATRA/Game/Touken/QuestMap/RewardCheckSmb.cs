/*
 * On entry, acts only if the Reward animator flag is set. It looks up the event quest type for the
 * player's event_id and may start the after-battle bundle load through QuestMapScript.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class RewardCheckSmb : TORVATRAStateMachineBehaviour
	{
		private QuestMapParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			QuestMapScript component = animator.gameObject.GetComponent<QuestMapScript>();
			if (animator.GetBool("Reward"))
			{
				int event_id = component.PlayerData.event_id;
				int eventQuestType = EventMasterTable.GetEventQuestType(event_id);
				// Skips the load only on an event map whose quest type is 1; a non-event map
				// always loads, even when the type is 1.
				if (!component.IsEventMap || eventQuestType != 1)
				{
					animator.gameObject.GetComponent<QuestMapScript>().CallAfterBattleBandleLoad();
				}
			}
		}
	}
}
