using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using TORVATRA.Game.Touken.Register.AnimatorParameter;

namespace TORVATRA.Game.Touken.Register
{
	/// <summary>
	/// 本丸設定
	/// </summary>
	public class NameRegisterSmb : TORVATRAStateMachineBehaviour
	{
		RegisterParameter Param;

		/// <summary>
		/// ステート侵入時に呼び出される
		/// </summary>
		/// <param name="animator"></param>
		/// <param name="stateInfo"></param>
		/// <param name="layerIndex"></param>
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Only the parameter wrapper is prepared here; any behaviour for this state is driven
			// elsewhere through the animator's flags.
			Param = new RegisterParameter(animator);
		}
	}
}
