/*
 * Presents the quest-map Animator's parameters as typed C# properties, so state behaviours can
 * read and set them without repeating string literals at each call site. Bool and int properties
 * pass straight through to Animator.GetBool/SetBool and GetInteger/SetInteger. Float-typed
 * properties are write-only and fire an Animator trigger when assigned. No value is cached here:
 * every access goes to the Animator held by the base class, so all instances over one Animator see
 * the same values. Each string must match a parameter name in the Animator controller exactly.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap.AnimatorParameter
{
	/// <summary>
	/// The QuestMap state behaviours build a new instance on every state entry; it holds only the
	/// Animator reference, so that costs little and carries nothing over between entries.
	/// </summary>
	internal sealed class QuestMapParameter : TORVATRAStateMachineParameter
	{
		public bool Idle
		{
			get
			{
				return Animator.GetBool("Idle");
			}
			set
			{
				Animator.SetBool("Idle", value);
			}
		}

		/// <summary>
		/// KebiishiTutorialSmb sets this to true when no kebiishi tutorial is pending.
		/// </summary>
		public bool Dice
		{
			get
			{
				return Animator.GetBool("Dice");
			}
			set
			{
				Animator.SetBool("Dice", value);
			}
		}

		/// <summary>
		/// MoveSmb sets this back to false when the move state is left.
		/// </summary>
		public bool Move
		{
			get
			{
				return Animator.GetBool("Move");
			}
			set
			{
				Animator.SetBool("Move", value);
			}
		}

		/// <summary>
		/// An integer rather than a bool, so the controller's transition conditions can tell
		/// several values apart; any int is accepted here.
		/// </summary>
		public int IconEffect
		{
			get
			{
				return Animator.GetInteger("IconEffect");
			}
			set
			{
				Animator.SetInteger("IconEffect", value);
			}
		}

		public bool IconItem
		{
			get
			{
				return Animator.GetBool("IconItem");
			}
			set
			{
				Animator.SetBool("IconItem", value);
			}
		}

		public bool IconKebiishi
		{
			get
			{
				return Animator.GetBool("IconKebiishi");
			}
			set
			{
				Animator.SetBool("IconKebiishi", value);
			}
		}

		public bool Formation
		{
			get
			{
				return Animator.GetBool("Formation");
			}
			set
			{
				Animator.SetBool("Formation", value);
			}
		}

		public bool Battle
		{
			get
			{
				return Animator.GetBool("Battle");
			}
			set
			{
				Animator.SetBool("Battle", value);
			}
		}

		public int FormationId
		{
			get
			{
				return Animator.GetInteger("FormationId");
			}
			set
			{
				Animator.SetInteger("FormationId", value);
			}
		}

		public bool Return
		{
			get
			{
				return Animator.GetBool("Return");
			}
			set
			{
				Animator.SetBool("Return", value);
			}
		}

		public bool NewStage
		{
			get
			{
				return Animator.GetBool("NewStage");
			}
			set
			{
				Animator.SetBool("NewStage", value);
			}
		}

		public bool WaitTap
		{
			get
			{
				return Animator.GetBool("WaitTap");
			}
			set
			{
				Animator.SetBool("WaitTap", value);
			}
		}

		/// <summary>
		/// Trigger wrapper: the float type only makes the property assignable. The value is ignored
		/// and there is no getter, so Param.ScoutSuccess = 0f simply fires the trigger, which the
		/// Animator resets once a transition consumes it.
		/// </summary>
		public float ScoutSuccess
		{
			set
			{
				Animator.SetTrigger("ScoutSuccess");
			}
		}

		public float ScoutFailed
		{
			set
			{
				Animator.SetTrigger("ScoutFailed");
			}
		}

		public float ENDADV
		{
			set
			{
				Animator.SetTrigger("ENDADV");
			}
		}

		public float PreBattle
		{
			set
			{
				Animator.SetTrigger("PreBattle");
			}
		}

		/// <summary>
		/// KebiishiTutorialSmb reads this on entry to choose between loading the info fox and going
		/// straight to Dice.
		/// </summary>
		public bool KebiishiTutorial
		{
			get
			{
				return Animator.GetBool("KebiishiTutorial");
			}
			set
			{
				Animator.SetBool("KebiishiTutorial", value);
			}
		}

		public float TapToNext
		{
			set
			{
				Animator.SetTrigger("TapToNext");
			}
		}

		public float BundleLoad
		{
			set
			{
				Animator.SetTrigger("BundleLoad");
			}
		}

		public float EndScenePlay
		{
			set
			{
				Animator.SetTrigger("EndScenePlay");
			}
		}

		public float StartScenePlay
		{
			set
			{
				Animator.SetTrigger("StartScenePlay");
			}
		}

		public float PlayingVoice
		{
			set
			{
				Animator.SetTrigger("PlayingVoice");
			}
		}

		public bool FinishScenePlay
		{
			get
			{
				return Animator.GetBool("FinishScenePlay");
			}
			set
			{
				Animator.SetBool("FinishScenePlay", value);
			}
		}

		public bool FinishTutorial
		{
			get
			{
				return Animator.GetBool("FinishTutorial");
			}
			set
			{
				Animator.SetBool("FinishTutorial", value);
			}
		}

		/// <summary>
		/// RewardCheckSmb reads "Reward" through animator.GetBool rather than through this
		/// property, so a rename must change both places.
		/// </summary>
		public bool Reward
		{
			get
			{
				return Animator.GetBool("Reward");
			}
			set
			{
				Animator.SetBool("Reward", value);
			}
		}

		public bool FinishClearAndGet
		{
			get
			{
				return Animator.GetBool("FinishClearAndGet");
			}
			set
			{
				Animator.SetBool("FinishClearAndGet", value);
			}
		}

		public float FinishFox
		{
			set
			{
				Animator.SetTrigger("FinishFox");
			}
		}

		/// <summary>
		/// InfoFoxSmb clears "InfoFox" with animator.SetBool on exit rather than through this
		/// property; keep the names in step.
		/// </summary>
		public bool InfoFox
		{
			get
			{
				return Animator.GetBool("InfoFox");
			}
			set
			{
				Animator.SetBool("InfoFox", value);
			}
		}

		public bool FinishReward
		{
			get
			{
				return Animator.GetBool("FinishReward");
			}
			set
			{
				Animator.SetBool("FinishReward", value);
			}
		}

		public float IsMovie
		{
			set
			{
				Animator.SetTrigger("IsMovie");
			}
		}

		public float FinishMovie
		{
			set
			{
				Animator.SetTrigger("FinishMovie");
			}
		}

		/// <summary>
		/// The base class stores the Animator that every property reads through; this constructor
		/// does not check it.
		/// </summary>
		public QuestMapParameter(Animator animator)
			: base(animator)
		{
		}
	}
}
