/*
 * On entering the state, wraps the animator in a QuestMapParameter held in Param; nothing else
 * runs.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class EndingFoxSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public EndingFoxSmb()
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
