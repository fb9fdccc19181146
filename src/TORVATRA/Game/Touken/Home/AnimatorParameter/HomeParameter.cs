/*
 * Wraps the Home animator's seven bool parameters as read-write properties whose getters and
 * setters go straight to the Animator. The controller holds the values, so every wrapper for the
 * same animator sees them. Default, LetterView and LetterComplete take their parameter names from
 * public constants, which other code can pass to Animator calls without retyping the string.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Home.AnimatorParameter {
	/// <summary>
	/// Homeアニメータのパラメータ詰め込みクラス
	/// </summary>
	internal sealed class HomeParameter : TORVATRA.Game.Touken.Common.TORVATRAStateMachineParameter {

		/// <summary>
		/// コンストラクタ
		/// ・親クラスのコンストラクタを呼び出さないと動作しない
		/// ・Animatorコンポーネントを受け取る
		/// </summary>
		/// <param name="animator">Animatorコンポーネント</param>
		public HomeParameter(UnityEngine.Animator animator) : base (animator) {}

		//フェードフラグ
		public bool FadeFlag {
			get {
				return Animator.GetBool("FadeFlag");
			}
			set {
				Animator.SetBool("FadeFlag", value);
			}
		}

		//メニュー表示フラグ
		public bool OnMenu {
			get {
				return Animator.GetBool("OnMenu");
			}
			set {
				Animator.SetBool("OnMenu", value);
			}
		}
        
		//全消しフラグ
		public bool NoUI {
			get {
				return Animator.GetBool("NoUI");
			}
			set {
				Animator.SetBool("NoUI", value);
			}
		}

        //初期位置フラグ
        public const string DEFAULT = "Default";
        /// <summary>
        /// DefaultSmb sets this true on entering its state and false on leaving it.
        /// </summary>
        public bool Default
        {
            get
            {
                return Animator.GetBool(DEFAULT);
            }
            set
            {
                Animator.SetBool(DEFAULT, value);
            }
        }

        //プレゼントページ
        public bool OnPresent
        {
            get
            {
                return Animator.GetBool("OnPresent");
            }
            set
            {
                Animator.SetBool("OnPresent", value);
            }
        }

        //手紙一覧ページ
        public const string LETTER_VIEW = "LETTER_VIEW";
        /// <summary>
        /// The constant holds LETTER_VIEW, so the animator parameter is named in capitals while the
        /// property is LetterView. A controller parameter spelled any other way would not match.
        /// </summary>
        public bool LetterView
        {
            get
            {
                return Animator.GetBool(LETTER_VIEW);
            }
            set
            {
                Animator.SetBool(LETTER_VIEW, value);
            }
        }

        //手紙一覧完了ページ
        public const string LETTER_COMPLETE = "LETTER_COMPLETE";
        public bool LetterComplete
        {
            get
            {
                return Animator.GetBool(LETTER_COMPLETE);
            }
            set
            {
                Animator.SetBool(LETTER_COMPLETE, value);
            }
        }
    }
}
