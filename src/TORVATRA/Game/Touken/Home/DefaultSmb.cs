/*
 * Keeps the Home animator's Default flag true exactly while this state is active. Entry builds the
 * wrapper and sets the flag, and exit clears it through the same wrapper.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Home {
	/// <summary>
	/// Homeアニメータのステートマシンビヘイビア
	/// </summary>
	public class DefaultSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.Home.AnimatorParameter.HomeParameter Param;

		//ステート開始時
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Param = new TORVATRA.Game.Touken.Home.AnimatorParameter.HomeParameter(animator);
            Param.Default = true;
        }

		//ステート終了時
		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param.Default = false;
        }
    }
}
