/*
 * On entering the state, enables the formation tab through the PreBattle component on the
 * animator's GameObject. The exit override does nothing.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class FormationSelectSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public FormationSelectSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			animator.gameObject.GetComponent<PreBattle.PreBattle>().EnableFormationTab();
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{}
	}
}
