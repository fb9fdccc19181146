/*
 * Declares an ErrorParameter field for the Error animator but overrides no state callbacks.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Error {
	/// <summary>
	/// Errorアニメータのステートマシンビヘイビア
	/// </summary>
	public class InitiailizeSmb : TORVATRAStateMachineBehaviour {

		private TORVATRA.Game.Touken.Error.AnimatorParameter.ErrorParameter Param;
	}
}
