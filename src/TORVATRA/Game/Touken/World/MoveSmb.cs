using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.World.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.World
{
    /// <summary>
    /// 移動演出中
    /// </summary>
    public class MoveSmb : TORVATRAStateMachineBehaviour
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
			// Entry only prepares the wrapper while the move plays.
			Param = new WorldParameter(animator);
		}
	}
}
