/*
 * On entering the state, stores a new CompositonParameter built around the animator in Param,
 * giving access to the composition triggers. Nothing else runs here.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Compositon {
	/// <summary>
	/// Compositionアニメータのステートマシンビヘイビア
	/// </summary>
	public class GreatSuccessSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.Compositon.AnimatorParameter.CompositonParameter Param;

		//ステート開始時
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Param = new TORVATRA.Game.Touken.Compositon.AnimatorParameter.CompositonParameter(animator);
		}
	}
}
