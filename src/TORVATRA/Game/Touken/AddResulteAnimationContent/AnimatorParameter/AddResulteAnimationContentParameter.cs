using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;

namespace TORVATRA.Game.Touken.AddResulteAnimationContent.AnimatorParameter
{
    /// <summary> アニメーションパラメータ </summary>
	internal sealed class AddResulteAnimationContentParameter : TORVATRAStateMachineParameter
	{
		/// <summary>アニメーターのアタッチが必要なため引数にアニメーターを渡す。</summary>
		public AddResulteAnimationContentParameter(Animator animator) : base(animator)
		{
		}
	}
}
