using UnityEngine;
using TORVATRA.Game.Touken.AddResulteAnimationContent.AnimatorParameter;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Quest.AnimatorParameter;
using TORVATRA.Game.Touken.Quest;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Quest.ItemInspection;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.SmithResult;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Log;
using UnityEngine.UI;
using TORVATRA.Game.Touken.QuestMap;
using CommonEt;


namespace TORVATRA.Game.Touken.AddResulteAnimationContent
{
	/// <summary>
	/// Animator state behaviour that only binds a fresh parameter object on entry. It drives
	/// nothing itself.
	/// </summary>
	public class AddResulteAnimSmb : TORVATRAStateMachineBehaviour
	{
		private AddResulteAnimationContentParameter Param;


		public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Rebuilt on every entry so it is bound to the animator now entering the state.
			Param = new AddResulteAnimationContentParameter (animator);
		}
	}
}
