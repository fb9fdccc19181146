/*
 * Disables the back key while the kebiishi tutorial state is active and re-enables it on exit. On
 * entry, if the KebiishiTutorial flag is set, it loads the info fox with false and returns.
 * Otherwise it sets Dice, moving the map on to the dice roll.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class KebiishiTutorialSmb : TORVATRAStateMachineBehaviour
	{
		private QuestMapParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.IsEnable = false;
			if (Param.KebiishiTutorial)
			{
				animator.gameObject.GetComponent<QuestMapScript>().CallInfoFoxLoad(false);
				return;
			}
			Param.Dice = true;
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.IsEnable = true;
		}
	}
}
