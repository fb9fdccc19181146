/*
 * Wraps the letter-view animator's bools in the same way. FadeOut reads and writes a bool named
 * "FadeOut", and StartFoxAppear reads and writes one named START_FOX_APPEAR. FADE_IN, FADE_OUT and
 * LETTER_SWORD_NAME_FOX are names only, handed to SceneManager fades or to InfoFoxStart by the
 * behaviours.
 */
using System;
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.LeaveSword.AnimatorParameter
{
    /// <summary>
    /// アニメーションパラメータのクラスです。
    /// </summary>
    sealed class LetterViewParameter : TORVATRAStateMachineParameter
    {

        #region パラメータ名

        /// <summary>
        /// The name "FadeOut" differs from the FADE_OUT constant, and Animator names are
        /// case-sensitive, so the two refer to different parameters.
        /// </summary>
        public bool FadeOut
        {
            get { return Animator.GetBool("FadeOut"); }
            set { Animator.SetBool("FadeOut", value); }
        }
        /// <summary>
        /// 刀派えっちゃん解説剣名
        /// </summary>
        public const String LETTER_SWORD_NAME_FOX = "LETTER_SWORD_NAME_FOX";

        public const String START_FOX_APPEAR = "START_FOX_APPEAR";
        /// <summary>
        /// 刀派えっちゃん説明開始
        /// </summary>
        public bool StartFoxAppear
        {
            // StartFoxAppearSmb and FadeOutCompleteSmb set this true on state entry.
            get { return Animator.GetBool(START_FOX_APPEAR); }
            set { Animator.SetBool(START_FOX_APPEAR, value); }
        }
        #endregion

        /// <summary>
        /// フェードアウト
        /// </summary>
        public const String FADE_OUT = "FADE_OUT";
        /// <summary>
        /// フェードイン
        /// </summary>
        public const String FADE_IN = "FADE_IN";

        /// <summary>
        /// 引数付きのコンストラクタ
        /// </summary>
        public LetterViewParameter(Animator animator)
            : base(animator)
        {
        }
    }
}
