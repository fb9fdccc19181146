/*
 * On entering its state, wraps the animator in Param and starts the kebiishi ADV through
 * QuestMapScript on the animator's GameObject.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class KebiishiADVSmb : TORVATRAStateMachineBehaviour
	{
		private QuestMapParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			animator.gameObject.GetComponent<QuestMapScript>().StartKebiishiADV();
		}
	}
}
