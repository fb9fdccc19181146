/*
 * Wraps the animator on entry. On leaving the state, requests a fade-in through the scene manager
 * unless IconEffect is 1.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class AfterBattleSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public AfterBattleSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// For example, IconEffect 0 or 3 fades in on exit, while 1 skips the fade.
			if (animator.GetInteger("IconEffect") != 1) {
				SceneManager.Instance.FadeIn(null, "FadeFlag");
			}
		}
	}
}
