/*
 * After a sally, loads the info fox through QuestResultScriptManager on entry. On exit, clears
 * InfoFoxSally and destroys the loaded fox instance.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using TORVATRA.Game.Touken.QuestResult;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class InfoFoxSallyAfterSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public InfoFoxSallyAfterSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			animator.gameObject.GetComponent<QuestResultScriptManager>().CallInfoFoxLoad(true);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Animator bools keep their value until written, so this resets the flag as the state
			// is left.
			animator.SetBool("InfoFoxSally", false);
			// Object.Destroy is deferred to the end of the frame; the component is looked up on
			// the animator's own GameObject.
			Destroy(animator.GetComponent<QuestResultScriptManager>().InfoFoxIns);
		}
	}
}
