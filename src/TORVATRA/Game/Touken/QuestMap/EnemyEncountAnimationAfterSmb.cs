/*
 * On state entry, creates a QuestMapParameter over the animator and keeps it in Param, with no
 * other action.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class EnemyEncountAnimationAfterSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public EnemyEncountAnimationAfterSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
		}
	}
}
