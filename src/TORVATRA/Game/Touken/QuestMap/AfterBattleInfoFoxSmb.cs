/*
 * When the state is entered, asks the QuestMapScript on the animator's GameObject to load the info
 * fox, passing true.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class AfterBattleInfoFoxSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public AfterBattleInfoFoxSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			animator.gameObject.GetComponent<QuestMapScript>().CallInfoFoxLoad(true);
		}
	}
}
