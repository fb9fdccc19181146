/*
 * On entering the state, stores a new FleeBossIconContentParameter around the animator in Param,
 * giving access to Flee1Flg and Flee2Flg. Neither flag is read or written here.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.FleeBossIconContent {
	/// <summary>
	/// FleeBossIconContentアニメータのステートマシンビヘイビア
	/// </summary>
	public class FleeBossIconAnim1Smb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.FleeBossIconContent.AnimatorParameter.FleeBossIconContentParameter Param;

		//ステート開始時
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Param = new TORVATRA.Game.Touken.FleeBossIconContent.AnimatorParameter.FleeBossIconContentParameter(animator);
		}
	}
}
