/*
 * When its state is entered, wraps the animator in Param and hands setup to
 * QuestMapScript.InitializeForSmb on the same GameObject.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class InitializeAssetBundleSmb : TORVATRAStateMachineBehaviour
	{
		private QuestMapParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			animator.gameObject.GetComponent<QuestMapScript>().InitializeForSmb();
		}
	}
}
