/*
 * On entry, only builds a PreBattleParameter over the state's animator and keeps it in Param,
 * taking no action on update or exit.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.PreBattle.AnimatorParameter;
using TORVATRA.Game.Touken.QuestMap;
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine;

namespace TORVATRA.Game.Touken.PreBattle
{
	public class SearchLightSmb : TORVATRAStateMachineBehaviour
	{
		PreBattleParameter Param;

		public SearchLightSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new PreBattleParameter(animator);
		}
	}
}
