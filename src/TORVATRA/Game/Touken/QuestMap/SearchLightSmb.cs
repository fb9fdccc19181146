/*
 * Turns on the pre-battle search light when its state is entered. It activates SearchLightObject
 * on the PreBattle component of the animator's GameObject and sets CanCalculateFlag on its
 * MathSinScript. Exit is empty, so the light stays on after the state ends.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using TORVATRA.Game.Touken.PreBattle;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class SearchLightSmb : TORVATRAStateMachineBehaviour
	{
		private QuestMapParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			animator.gameObject.GetComponent<PreBattle.PreBattle>().SearchLightObject.SetActive(true);
			animator.gameObject.GetComponent<PreBattle.PreBattle>().SearchLightObject.GetComponent<MathSinScript>().CanCalculateFlag = true;
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}
}
