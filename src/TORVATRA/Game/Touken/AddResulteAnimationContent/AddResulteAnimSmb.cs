/*
 * On entering its Animator state, builds a fresh AddResulteAnimationContentParameter for that
 * animator and stores it in Param, replacing any earlier instance. No other work is done on entry.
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
	public class AddResulteAnimSmb : TORVATRAStateMachineBehaviour
	{
		private AddResulteAnimationContentParameter Param;


		public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new AddResulteAnimationContentParameter (animator);
		}
	}
}
