/*
 * On entering its state, stores a new HomeParameter around the animator in Param. No Home flag is
 * read or written here.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Home {
	/// <summary>
	/// Homeアニメータのステートマシンビヘイビア
	/// </summary>
	public class FadeOutSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.Home.AnimatorParameter.HomeParameter Param;

		//ステート開始時
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Param = new TORVATRA.Game.Touken.Home.AnimatorParameter.HomeParameter(animator);
		}
	}
}
