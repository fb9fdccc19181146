/*
 * Builds a HomeParameter on entering the state and clears LetterView, the LETTER_VIEW animator
 * bool, when the state is left. Entry itself does not set the flag.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Home.AnimatorParameter;

namespace TORVATRA.Game.Touken.Home {
	/// <summary>
	/// Homeアニメータのステートマシンビヘイビア
	/// </summary>
	public class LetterViewSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.Home.AnimatorParameter.HomeParameter Param;

		//ステート開始時
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Param = new TORVATRA.Game.Touken.Home.AnimatorParameter.HomeParameter(animator);
		}

		//ステート終了時
		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
        {
            Param.LetterView = false;
        }
	}
}
