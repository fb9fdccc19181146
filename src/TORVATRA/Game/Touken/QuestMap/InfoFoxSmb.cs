/*
 * Runs the info-fox step of the quest map. On entering the state it asks QuestMapScript to load
 * the fox, passing true. On leaving it clears InfoFox and destroys the object QuestMapScript holds
 * in InfoFoxIns.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class InfoFoxSmb : TORVATRAStateMachineBehaviour
	{
		private QuestMapParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			animator.gameObject.GetComponent<QuestMapScript>().CallInfoFoxLoad(true);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			animator.SetBool("InfoFox", false);
			Object.Destroy(animator.GetComponent<QuestMapScript>().InfoFoxIns);
		}
	}
}
