/*
 * Builds a HomeParameter on entering the state and clears the animator's FadeFlag when the state
 * is left, so the flag does not stay set after this state.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Home {
	/// <summary>
	/// Homeアニメータのステートマシンビヘイビア
	/// </summary>
	public class FadeInSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.Home.AnimatorParameter.HomeParameter Param;

		//ステート開始時
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Param = new TORVATRA.Game.Touken.Home.AnimatorParameter.HomeParameter(animator);
		}

		//ステート終了時
		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            Param.FadeFlag = false;
        }
	}
}
