/*
 * Builds a CompositonParameter on entry. When the state is left, it passes the voice held by the
 * CompositionEffect on the animator's GameObject, with the string VOICE, to the SoundManager
 * singleton's PlaySound.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Compositon {
	/// <summary>
	/// Compositionアニメータのステートマシンビヘイビア
	/// </summary>
	public class SetTriggerSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.Compositon.AnimatorParameter.CompositonParameter Param;

		//ステート開始時
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Param = new TORVATRA.Game.Touken.Compositon.AnimatorParameter.CompositonParameter(animator);
		}

		//ステート終了時
		override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
        {
            // If the GameObject has no CompositionEffect, GetComponent returns null and reading
            // voice throws.
            SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.SoundManager>.Instance.PlaySound(animator.GetComponent<CompositionEffect>().voice, "VOICE");
        }
	}
}
