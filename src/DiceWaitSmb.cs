/*
 * Plays the SoundPlay component on the animator's GameObject when this state is left.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

public class DiceWaitSmb : TORVATRAStateMachineBehaviour {

	//ステート終了時
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.GetComponent<SoundPlay>().Play();
	}
}
