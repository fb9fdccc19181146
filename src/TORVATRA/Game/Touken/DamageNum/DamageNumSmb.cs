/*
 * On state entry, wraps the entering Animator in a new DamageNumParameter stored in Param, with no
 * other effect.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.DamageNum.AnimatorParameter;


namespace TORVATRA.Game.Touken.DamageNum
{
	public class DamageNumSmb : TORVATRAStateMachineBehaviour
	{
		private DamageNumParameter Param;

		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new DamageNumParameter(animator);
		}
	}
}
