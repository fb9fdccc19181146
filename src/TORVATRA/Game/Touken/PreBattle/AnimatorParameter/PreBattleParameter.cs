/*
 * Typed accessors for the pre-battle animator's parameters (bools, one integer and two triggers),
 * each forwarding to the wrapped Animator, so the animator holds all the state.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.PreBattle.AnimatorParameter
{
	internal sealed class PreBattleParameter : TORVATRAStateMachineParameter
	{
		public PreBattleParameter(Animator animator) : base(animator)
		{
		}

		/// <summary>
		/// Write-only: the assigned float is ignored, and any assignment fires the ScoutSuccess
		/// trigger.
		/// </summary>
		public float ScoutSuccess
		{
			set
			{
				Animator.SetTrigger("ScoutSuccess");
			}
		}

		/// <summary>
		/// Like ScoutSuccess, the value is discarded and assigning fires ScoutFailed.
		/// </summary>
		public float ScoutFailed
		{
			set
			{
				Animator.SetTrigger("ScoutFailed");
			}
		}

		public bool QuestFlag
		{
			set
			{
				Animator.SetBool("QuestFlag", value);
			}
			get
			{
				return Animator.GetBool("QuestFlag");
			}
		}

		public bool TutorialFlag
		{
			set
			{
				Animator.SetBool("TutorialFlag", value);
			}
			get
			{
				return Animator.GetBool("TutorialFlag");
			}
		}

		public bool PracticeFlag
		{
			set
			{
				Animator.SetBool("PracticeFlag", value);
			}
			get
			{
				return Animator.GetBool("PracticeFlag");
			}
		}

		public bool Battle
		{
			set
			{
				Animator.SetBool("Battle", value);
			}
			get
			{
				return Animator.GetBool("Battle");
			}
		}

		/// <summary>
		/// The integer is stored and returned as-is, with no range check here.
		/// </summary>
		public int FormationId
		{
			set
			{
				Animator.SetInteger("FormationId", value);
			}
			get
			{
				return Animator.GetInteger("FormationId");
			}
		}

		public bool isTutorial
		{
			set
			{
				Animator.SetBool("isTutorial", value);
			}
			get
			{
				return Animator.GetBool("isTutorial");
			}
		}
	}
}
