/*
 * On state entry, builds a DamageNumParameter, then asks the BattleScript singleton to set battle
 * effects, passing the Animator and its own object.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.DamageNum.AnimatorParameter;
using TORVATRA.Game.Touken.Battle;

namespace TORVATRA.Game.Touken.DamageNum
{
	public class SelfDestroySmb : TORVATRAStateMachineBehaviour
	{
		private DamageNumParameter Param;

		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new DamageNumParameter(animator);
			// 演出を設定
			BattleScript.Instance.SetBattleEffects(animator, animator.gameObject);
		}
	}
}
