/*
 * On entering the state, shows the formation selection content held by the PreBattle component
 * that shares the animator's GameObject.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class FormationInSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public FormationInSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			animator.gameObject.GetComponent<PreBattle.PreBattle>().SelectFormationContent.
				SetActive(
					true);
		}
	}
}
