/*
 * Loads the info fox through QuestMapScript on entry. On exit, clears InfoFoxSally, destroys the
 * fox instance, then signals completion through FoxSallyCompHandler.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class InfoFoxSallySmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public InfoFoxSallySmb()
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

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Animator bools persist until written, so the flag is reset as the state ends.
			animator.SetBool("InfoFoxSally", false);
			Destroy(animator.GetComponent<QuestMapScript>().InfoFoxIns);
			// Runs after Destroy is requested; the instance is only removed at the end of the
			// frame, so it may still exist during this call.
			animator.gameObject.GetComponent<QuestMapScript>().FoxSallyCompHandler(true);
		}
	}
}
