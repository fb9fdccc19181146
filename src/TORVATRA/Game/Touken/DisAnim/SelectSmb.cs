/*
 * On entering the state, keeps a fresh DisAnimParameter around the animator in Param for the
 * DisAnim triggers. No other work is done here.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.DisAnim {
	/// <summary>
	/// DisAnimアニメータのステートマシンビヘイビア
	/// </summary>
	public class SelectSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.DisAnim.AnimatorParameter.DisAnimParameter Param;

		//ステート開始時
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Param = new TORVATRA.Game.Touken.DisAnim.AnimatorParameter.DisAnimParameter(animator);
		}
	}
}
