/*
 * On entering its state, keeps a fresh ErrorParameter around the animator in Param. FadeFlag is
 * neither read nor written.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Error {
	/// <summary>
	/// Errorアニメータのステートマシンビヘイビア
	/// </summary>
	public class FadeOutSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.Error.AnimatorParameter.ErrorParameter Param;

		//ステート開始時
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Param = new TORVATRA.Game.Touken.Error.AnimatorParameter.ErrorParameter(animator);
		}
	}
}
