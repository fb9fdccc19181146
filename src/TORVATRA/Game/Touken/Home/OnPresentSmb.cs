/*
 * Sets the Home animator's OnPresent flag true on entering its state and false on leaving it.
 * Unlike NoUISmb, Param is built in OnStateEnter, and the OnStateMachineEnter override is empty.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Home {
	/// <summary>
	/// Homeアニメータのステートマシンビヘイビア
	/// </summary>
	public class OnPresentSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.Home.AnimatorParameter.HomeParameter Param;

		//ステートマシン開始時
		override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash) {
		}

        //ステート開始時
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
        {
			Param = new TORVATRA.Game.Touken.Home.AnimatorParameter.HomeParameter(animator);
            Param.OnPresent = true;
        }

        //ステート終了時
		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            // Uses the Param made on entry, because Unity calls a state's OnStateExit after its
            // OnStateEnter.
            Param.OnPresent = false;
        }
	}
}
