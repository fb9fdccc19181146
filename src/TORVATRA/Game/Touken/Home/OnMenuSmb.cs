/*
 * Builds a HomeParameter in OnStateMachineEnter, as NoUISmb does, rather than on state entry. The
 * state entry and exit overrides are empty, so this class never writes OnMenu or any other Home
 * flag.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Home {
	/// <summary>
	/// Homeアニメータのステートマシンビヘイビア
	/// </summary>
	public class OnMenuSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.Home.AnimatorParameter.HomeParameter Param;

		//ステートマシン開始時
		override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash) {
			base.OnStateMachineEnter(animator, stateMachinePathHash);
			Param = new TORVATRA.Game.Touken.Home.AnimatorParameter.HomeParameter(animator);
		}

		//ステート開始時
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        }

		//ステート終了時
		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
        {
        }
	}
}
