/*
 * On entering its state, calls EffctEnd on the shared CompositionScript instance, reached through
 * SingletonMonoBehaviour. That instance must already exist when the state starts.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Composition;

namespace TORVATRA.Game.Touken.Compositon {
	/// <summary>
	/// Compositionアニメータのステートマシンビヘイビア
	/// </summary>
	public class EndCompositionSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.Compositon.AnimatorParameter.CompositonParameter Param;

		//ステート開始時
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            SingletonMonoBehaviour<TORVATRA.Game.Touken.Composition.CompositionScript>.Instance.EffctEnd();
		}
	}
}
