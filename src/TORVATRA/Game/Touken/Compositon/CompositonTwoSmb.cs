/*
 * On entering the state, keeps a fresh CompositonParameter around the animator in Param, so the
 * composition triggers can be fired through it. No other work is done.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Compositon {
	/// <summary>
	/// Compositionアニメータのステートマシンビヘイビア
	/// </summary>
	public class CompositonTwoSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.Compositon.AnimatorParameter.CompositonParameter Param;

		//ステート開始時
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Param = new TORVATRA.Game.Touken.Compositon.AnimatorParameter.CompositonParameter(animator);
		}
	}
}
