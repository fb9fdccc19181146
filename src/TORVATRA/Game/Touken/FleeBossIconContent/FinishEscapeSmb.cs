/*
 * On entering its state, fires the FinishMovie trigger on a different animator: the one on the
 * AfterBattleMovieScript's QuestMapObj. Reaching this state therefore signals the quest map
 * animator. Both components must be present, or a lookup returns null and the call throws.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap;

namespace TORVATRA.Game.Touken.FleeBossIconContent {
	/// <summary>
	/// FleeBossIconContentアニメータのステートマシンビヘイビア
	/// </summary>
	public class FinishEscapeSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.FleeBossIconContent.AnimatorParameter.FleeBossIconContentParameter Param;

		//ステート開始時
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			Param = new TORVATRA.Game.Touken.FleeBossIconContent.AnimatorParameter.FleeBossIconContentParameter(animator);
            animator.gameObject.GetComponent<AfterBattleMovieScript>().QuestMapObj.GetComponent<Animator>().SetTrigger("FinishMovie");			
        }

	}
}
