/*
 * On entry, finds the quest map's tutorial checker and activates the quest map manager it holds.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.PreBattle.AnimatorParameter;
using TORVATRA.Game.Touken.QuestMap;
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine;

namespace TORVATRA.Game.Touken.PreBattle
{
	public class TutorialSmb : TORVATRAStateMachineBehaviour
	{
		PreBattleParameter Param;

		public TutorialSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new PreBattleParameter(animator);
			// The QuestMapScript must sit exactly three transform levels above the animator;
			// changing that nesting breaks this lookup.
			CheckTutorial checkTutorial = animator.gameObject.transform.parent.parent.parent.gameObject.
				GetComponent<QuestMapScript>().checkTutorial;
			checkTutorial.GetComponent<Tutorial.QuestMapManager>().questMapManager.setActive();
		}
	}
}
