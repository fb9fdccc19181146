using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.World.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.World
{
	/// <summary>
	/// 本丸選択開始
	/// </summary>
	public class SelectedSmb : TORVATRAStateMachineBehaviour
	{
		WorldParameter Param;

		/// <summary>
		/// ステート侵入時に呼び出される
		/// </summary>
		/// <param name="animator"></param>
		/// <param name="stateInfo"></param>
		/// <param name="layerIndex"></param>
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Entry only prepares the wrapper.
			Param = new WorldParameter(animator);
		}
	}
}
