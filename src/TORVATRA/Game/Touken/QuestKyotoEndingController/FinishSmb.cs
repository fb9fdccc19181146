/*
 * On entry, fires the FinishMovie trigger on a second animator: the one on the quest map object
 * that AfterBattleMovieScript references.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestKyotoEndingController.AnimatorParameter;
using TORVATRA.Game.Touken.QuestMap;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestKyotoEndingController
{
	/// <summary>
	/// 京都最終編エンディングアニメイベント用
	/// </summary>
	public class FinishSmb : TORVATRAStateMachineBehaviour
	{
		QuestKyotoEndingControllerParameter Param;

		public FinishSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestKyotoEndingControllerParameter(animator);
			// This drives another object's Animator, not the one running this state. Both
			// AfterBattleMovieScript and that Animator must be present for the call to succeed.
			animator.gameObject.GetComponent<AfterBattleMovieScript>().QuestMapObj.GetComponent<
						Animator>().
				SetTrigger("FinishMovie");
		}
	}
}
