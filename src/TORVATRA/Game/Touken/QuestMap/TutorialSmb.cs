/*
 * Disables the back key while the tutorial state is active and re-enables it on exit.
 * KebiishiTutorialSmb toggles the same flag, so the state that exits last sets the final value.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class TutorialSmb : TORVATRAStateMachineBehaviour
	{
		private QuestMapParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.IsEnable = false;
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.IsEnable = true;
		}
	}
}
