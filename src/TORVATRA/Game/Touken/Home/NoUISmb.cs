/*
 * Sets the Home animator's NoUI flag true on entering its state and false on leaving it.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Home {
	/// <summary>
	/// Homeアニメータのステートマシンビヘイビア
	/// </summary>
	public class NoUISmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.Home.AnimatorParameter.HomeParameter Param;

		//ステートマシン開始時
		override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash) {
			base.OnStateMachineEnter(animator, stateMachinePathHash);
			// Param is built only in OnStateMachineEnter, so the state callbacks below need the
			// enclosing state machine to have been entered first. Otherwise Param is still null
			// when they run.
			Param = new TORVATRA.Game.Touken.Home.AnimatorParameter.HomeParameter(animator);
		}

        //ステート開始時
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
        {
            Param.NoUI = true;
        }

        //ステート終了時
		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            Param.NoUI = false;
        }
	}
}
