/*
 * On entering the state, stores a new DisAnimParameter around the animator in Param. Its
 * OnStateExit override is empty, so leaving the state changes nothing.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.DisAnim {
	/// <summary>
	/// DisAnimアニメータのステートマシンビヘイビア
	/// </summary>
	public class DisAnimSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.DisAnim.AnimatorParameter.DisAnimParameter Param;

		//ステート開始時
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Param = new TORVATRA.Game.Touken.DisAnim.AnimatorParameter.DisAnimParameter(animator);
		}

		//ステート終了時
		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
        {
        }
	}
}
