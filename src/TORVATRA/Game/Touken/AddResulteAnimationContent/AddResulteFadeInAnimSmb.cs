/*
 * Animator state behaviour whose only entry work is wrapping the entering animator in an
 * AddResulteAnimationContentParameter kept in Param. Each entry into the state overwrites the
 * previous parameter object.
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
	public class AddResulteFadeInAnimSmb : TORVATRAStateMachineBehaviour
	{
		private AddResulteAnimationContentParameter Param;


		public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new AddResulteAnimationContentParameter (animator);
		}
	}
}
