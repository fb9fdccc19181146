/*
 * Gives typed access to the boolean parameters of the leave-sword animator. Each property reads or
 * writes the Animator bool whose name is held in the matching string constant, through the
 * Animator the base class holds. Behaviours create a new wrapper on every state entry, but the
 * values live in the Animator, so every wrapper over one Animator sees the same flags.
 * LOAD_CLASS_MASTER_COMPLETE, LEAVE_SWORD_CANCEL_FOX and LEAVE_SWORD_COMPLETE_FOX have no property
 * here. The two fox names are passed as keys to InfoFoxStart.
 */
using System;
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.LeaveSword.AnimatorParameter
{
    /// <summary>
    /// アニメーションパラメータのクラスです。
    /// </summary>
    sealed class LeaveSwordParameter : TORVATRAStateMachineParameter
    {

        #region パラメータ名

        /// <summary>
        /// ホワイトアウト用
        /// </summary>
        public bool FadeFlag
        {
            // This name is written as a literal rather than a constant; ScreenFadeInSmb and
            // LeaveEffectStartSmb pass the same "FadeFlag" string to SceneManager.FadeIn. Unity's
            // GetBool logs a warning and returns false for a name the controller lacks, so a
            // misspelled name reads as false instead of throwing.
            get { return Animator.GetBool("FadeFlag"); }
            set { Animator.SetBool("FadeFlag", value); }
        }

        /// <summary>
        /// システムウィンドウフェードイン
        /// </summary>
        public const String FADE_IN_SYSTEM_WINDOW = "FADE_IN_SYSTEM_WINDOW";
        /// <summary>
        /// システムウィンドウフェードイン(Get/Set)
        /// </summary>
        public bool FadeInSystemWindow
        {
            get { return Animator.GetBool(FADE_IN_SYSTEM_WINDOW); }
            set { Animator.SetBool(FADE_IN_SYSTEM_WINDOW, value); }
        }
        /// <summary>
        /// キャラクターフェードイン
        /// </summary>
        public const String FADE_IN_CHARCTOR = "FADE_IN_CHARCTOR";
        /// <summary>
        /// キャラクターフェードイン(Get/Set)
        /// </summary>
        public bool FadeInCharctor
        {
            get { return Animator.GetBool(FADE_IN_CHARCTOR); }
            set { Animator.SetBool(FADE_IN_CHARCTOR, value); }
        }

        /// <summary> 修行に出させるよメッセージ </summary>
        public const String LEAVE_REQUEST_MESSAGE = "LEAVE_REQUEST_MESSAGE";
        /// <summary> 修行に出させるよメッセージ(Get/Set) </summary>
        public bool LeaveRequestMessage
        {
            get { return Animator.GetBool(LEAVE_REQUEST_MESSAGE); }
            // PlayerLeaveRequestSmb writes true here on every frame once its AdvMessage reports
            // all text complete.
            set { Animator.SetBool(LEAVE_REQUEST_MESSAGE, value); }
        }

        /// <summary>
        /// YES/NO以外メッセージウィンドウをフェードアウト開始
        /// </summary>
        public const String FADE_OUT_WINDOW_START = "FADE_OUT_WINDOW_START";
        /// <summary>
        /// YES/NO以外メッセージウィンドウをフェードアウト開始(Get/Set)
        /// </summary>
        public bool FadeOutWindowStart
        {
            // FadeOutWindowSmb2 only ever writes false here, on both entry and exit of its state.
            get { return Animator.GetBool(FADE_OUT_WINDOW_START); }
            set { Animator.SetBool(FADE_OUT_WINDOW_START, value); }
        }
        /// <summary>
        /// YES/NO以外メッセージウィンドウをフェードアウト
        /// </summary>
        public const String FADE_OUT_WINDOW = "FADE_OUT_WINDOW";
        /// <summary>
        /// YES/NO以外メッセージウィンドウをフェードアウト(Get/Set)
        /// </summary>
        public bool FadeOutWindow
        {
            // FadeOutWindowSmb2 sets this true on each frame after its window alpha reaches 0 and
            // the message text is emptied. It clears it on entry and exit.
            get { return Animator.GetBool(FADE_OUT_WINDOW); }
            set { Animator.SetBool(FADE_OUT_WINDOW, value); }
        }
        /// <summary>
        /// セリフウィンドウをフェードイン
        /// </summary>
        public const String FADE_IN_SERIF_WINDOW = "FADE_IN_SERIF_WINDOW";
        /// <summary>
        /// セリフウィンドウをフェードイン(Get/Set)
        /// </summary>
        public bool FadeInSerifWindow
        {
            get { return Animator.GetBool(FADE_IN_SERIF_WINDOW); }
            set { Animator.SetBool(FADE_IN_SERIF_WINDOW, value); }
        }
        /// <summary>
        /// 修行先決定メニューをフェードイン
        /// </summary>
        public const String FADE_IN_LEAVE_SELECT_MENU = "FADE_IN_LEAVE_SELECT_MENU";
        /// <summary>
        /// 修行先決定メニューをフェードイン(Get/Set)
        /// </summary>
        public bool FadeInLeaveSelectMenu
        {
            get { return Animator.GetBool(FADE_IN_LEAVE_SELECT_MENU); }
            set { Animator.SetBool(FADE_IN_LEAVE_SELECT_MENU, value); }
        }
        /// <summary>
        /// 「修行に出させる」確認メッセージ選択OK
        /// </summary>
        public const String LEAVE_CONFRIM_OK = "LEAVE_CONFRIM_OK";
        /// <summary>
        ///「修行に出させる」確認メッセージ選択OK(Get/Set)
        /// </summary>
        public bool LeaveConfrimOk
        {
            get { return Animator.GetBool(LEAVE_CONFRIM_OK); }
            set { Animator.SetBool(LEAVE_CONFRIM_OK, value); }
        }
        /// <summary>
        /// 「修行に出させる」確認メッセージ選択Cancel
        /// </summary>
        public const String LEAVE_CONFRIM_CANCEL = "LEAVE_CONFRIM_CANCEL";
        /// <summary>
        ///「修行に出させる」確認メッセージ選択Cancel(Get/Set)
        /// </summary>
        public bool LeaveConfrimCancel
        {
            get { return Animator.GetBool(LEAVE_CONFRIM_CANCEL); }
            set { Animator.SetBool(LEAVE_CONFRIM_CANCEL, value); }
        }
        /// <summary>
        /// スクリーンフェードアウト
        /// </summary>
        public const String SCREEN_FADE_OUT = "SCREEN_FADE_OUT";
        /// <summary>
        /// スクリーンフェードアウト
        /// </summary>
        public bool ScreenFadeOut
        {
            // ScreenFadeOutSmb also hands the constant to SceneManager.FadeOut, and clears this
            // bool when its state exits.
            get { return Animator.GetBool(SCREEN_FADE_OUT); }
            set { Animator.SetBool(SCREEN_FADE_OUT, value); }
        }
        /// <summary>
        /// スクリーンフェードイン
        /// </summary>
        public const String SCREEN_FADE_IN = "SCREEN_FADE_IN";
        /// <summary>
        /// スクリーンフェードイン
        /// </summary>
        public bool ScreenFadeIn
        {
            // ScreenFadeInSmb sets this true on entry, before it requests the fade-in.
            get { return Animator.GetBool(SCREEN_FADE_IN); }
            set { Animator.SetBool(SCREEN_FADE_IN, value); }
        }

public const String LOAD_CLASS_MASTER_COMPLETE = "LOAD_CLASS_MASTER_COMPLETE";
        /// <summary>
        /// 演出終了演出再生
        /// </summary>
        public const String LEAVE_EFFECT = "LEAVE_EFFECT";
        /// <summary>
        /// 演出終了演出再生(Get/Set)
        /// </summary>
        public bool LeaveEffect
        {
            // LeaveEffectStartSmb sets this true once the class-master animation's layer-0
            // normalizedTime passes 1.0, and then stops checking.
            get { return Animator.GetBool(LEAVE_EFFECT); }
            set { Animator.SetBool(LEAVE_EFFECT, value); }
        }
        /// <summary>
        /// 演出終了演出ロード完了
        /// </summary>
        public const String LOAD_SECRETARY_COMPLETE = "LOAD_SECRETARY_COMPLETE";
        /// <summary>
        /// 演出終了演出ロード完了(Get/Set)
        /// </summary>
        public bool loadSecretaryComplete
        {
            get { return Animator.GetBool(LOAD_SECRETARY_COMPLETE); }
            set { Animator.SetBool(LOAD_SECRETARY_COMPLETE, value); }
        }

        /// <summary>
        /// 演出終了秘書ボイス
        /// </summary>
        public const String FOLLOW_VOICE = "FOLLOW_VOICE";
        /// <summary>
        /// 演出終了秘書ボイス(Get/Set)
        /// </summary>
        public bool FollowVoice
        {
            // PlayFollowVoiceSmb writes true here on every frame once its AdvMessage reports all
            // text complete, right after showing NextIcon.
            get { return Animator.GetBool(FOLLOW_VOICE); }
            set { Animator.SetBool(FOLLOW_VOICE, value); }
        }
        /// <summary>
        /// 刀派えっちゃん解説剣名
        /// </summary>
        public const String LEAVE_SWORD_NAME_FOX = "LEAVE_SWORD_NAME_FOX";
        /// <summary>
        /// 刀派えっちゃん解説剣名(Get/Set)
        /// </summary>
        public bool LeaveSwordNameFox
        {
            // LeaveSwordNameFoxSmb also passes this constant as the key to InfoFoxStart.
            get { return Animator.GetBool(LEAVE_SWORD_NAME_FOX); }
            set { Animator.SetBool(LEAVE_SWORD_NAME_FOX, value); }
        }
        /// <summary>
        /// This is a writable static field rather than a const, so it is read at run time. Any
        /// assignment changes the key that LeaveSwordCancelFoxSmb passes to InfoFoxStart. No bool
        /// property wraps it.
        /// </summary>
        public static String LEAVE_SWORD_CANCEL_FOX = "LEAVE_SWORD_CANCEL_FOX";

        /// <summary>
        /// 刀派えっちゃん解説完了
        /// </summary>
        public const String LEAVE_SWORD_COMPLETE_FOX = "LEAVE_SWORD_COMPLETE_FOX";

        /// <summary>
        /// タイムウェイト
        /// </summary>
        public const String TIME_WAIT = "TIME_WAIT";
        /// <summary>
        /// タイムウェイト
        /// </summary>
        public bool TimeWait
        {
            // TimeWaitSmb raises this once its accumulated time exceeds wait, and lowers it again
            // on exit.
            get { return Animator.GetBool(TIME_WAIT); }
            set { Animator.SetBool(TIME_WAIT, value); }
        }

        #endregion

        /// <summary>
        /// 引数付きのコンストラクタ
        /// </summary>
        public LeaveSwordParameter(Animator animator)
            : base(animator)
        {
        }
    }
}
