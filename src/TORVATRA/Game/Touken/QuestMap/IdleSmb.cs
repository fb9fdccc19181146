/*
 * Resets the quest map to its idle state on entry: sets the flags, resets the background, allows
 * the next API call, and fades out when the quest is finished. Exit clears Idle.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class IdleSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public IdleSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			// Idle is raised, and Formation, NewStage and WaitTap are cleared together, so no
			// earlier request carries over into idle.
			Param.Idle = true;
			Param.Formation = false;
			Param.NewStage = false;
			Param.WaitTap = false;

			animator.gameObject.GetComponent<QuestMapScript>().ResetBackGroundMap();
			animator.gameObject.GetComponent<QuestMapScript>().CanForwardApi = true;
			// QuestMap can be null after FadeInSmb clears it, so is_finish is only read when data
			// is present.
			if (animator.gameObject.GetComponent<QuestMapScript>().APIValue.QuestMap !=
				null) {
				if (animator.gameObject.GetComponent<QuestMapScript>().
					APIValue.
					QuestMap.is_finish) {
					// Passes the same FadeFlag name that AfterBattleSmb uses for its fade-in.
					SceneManager.Instance.FadeOut(null, "FadeFlag");
				}
			}
			animator.gameObject.GetComponent<QuestMapScript>().checkEventTutrial();
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Builds a fresh Param instead of reusing the one from entry, so exit works on its
			// own.
			Param = new QuestMapParameter(animator);
			Param.Idle = false;
		}
	}
}
