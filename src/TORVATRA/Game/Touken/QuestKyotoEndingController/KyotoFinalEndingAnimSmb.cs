/*
 * On entering the state, wraps the animator in a QuestKyotoEndingControllerParameter kept in
 * Param, and does nothing else on enter, update or exit.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestKyotoEndingController.AnimatorParameter;
using TORVATRA.Game.Touken.QuestMap;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestKyotoEndingController
{
	public class KyotoFinalEndingAnimSmb : TORVATRAStateMachineBehaviour
	{
		QuestKyotoEndingControllerParameter Param;

		public KyotoFinalEndingAnimSmb()
		{
		}

		public override void OnStateEnter(
			Animator Animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestKyotoEndingControllerParameter(Animator);
		}
	}
}
