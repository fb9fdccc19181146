/*
 * Each time its Animator state is entered, wraps the animator in a new
 * AddResulteAnimationContentParameter held in Param. It sets no animator values and touches no
 * other objects.
 */
using UnityEngine;
using TORVATRA.Game.Touken.AddResulteAnimationContent.AnimatorParameter;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Quest;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Battle;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;
using TORVATRA.Game.Touken.Master;
using UnityEngine.UI;
using TORVATRA.Game.Touken.QuestMap;


namespace TORVATRA.Game.Touken.AddResulteAnimationContent
{
	public class AddResulteFadeOutAnimSmb : TORVATRAStateMachineBehaviour
	{
		private AddResulteAnimationContentParameter Param;
	
			
		public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new AddResulteAnimationContentParameter (animator);
		}
	}
}
