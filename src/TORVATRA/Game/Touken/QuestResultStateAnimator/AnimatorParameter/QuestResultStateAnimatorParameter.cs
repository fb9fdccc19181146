/*
 * Typed access to the bool parameters of the quest-result animator: each property reads or writes
 * the animator parameter whose name matches it, through the base class's Animator. The behaviours
 * in QuestResultStateAnimator build one of these on each state entry, but several of them also
 * read and set the same parameters directly by string. The property names here, those string
 * literals and the controller's parameters must therefore stay in step, and a name the controller
 * lacks reads as false.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter
{
    /// Animator管理クラス パラメータ参照用
    /// 
    /// ※AnimatorパラメータのHasをつかないようにしてね
    ///   Hasがつくとコードから見え方変わっちゃうっぽい
    internal sealed class QuestResultStateAnimatorParameter : TORVATRAStateMachineParameter
    {
        /// <summary>
        /// Passes the animator to the base class, whose Animator property every accessor below goes
        /// through.
        /// </summary>
        public QuestResultStateAnimatorParameter(Animator animator) : base(animator)
        {
        }

        public bool ResultABCFlg
        {
            get { return Animator.GetBool("ResultABCFlg"); }
            set { Animator.SetBool("ResultABCFlg", value); }
        }

        public bool ResultLoseFlg
        {
            get { return Animator.GetBool("ResultLoseFlg"); }
            set { Animator.SetBool("ResultLoseFlg", value); }
        }

        public bool ResultOneOnOne //リザルトデータが一騎打ち敗北かの判定処理用のフラグ
        {
            get { return Animator.GetBool("ResultOneOnOne"); }
            set { Animator.SetBool("ResultOneOnOne", value); }
        }

        public bool ResultEventFlg //刀剣イベントの際にS以上だったかの判定処理用のフラグ
        {
            get { return Animator.GetBool("ResultEventFlg"); }
            set { Animator.SetBool("ResultEventFlg", value); }
        }

        public bool ResultStartFlg //リザルトステート開始フラグ
        {
            get { return Animator.GetBool("ResultStartFlg"); }
            set { Animator.SetBool("ResultStartFlg", value); }
        }

        public bool ResultDropSword //リザルトで刀剣イベントが発生したかのフラグ
        {
            get { return Animator.GetBool("ResultDropSword"); }
            set { Animator.SetBool("ResultDropSword", value); }
        }

        /// <summary>
        /// QuestResultStateAnimatorSmb writes this from getIsPowerful() at result start, and later
        /// states read it by string to choose branches.
        /// </summary>
        public bool PowerfulFlg //、戦力不足による刀剣解放フラグ
        {
            get { return Animator.GetBool("PowerfulFlg"); }
            set { Animator.SetBool("PowerfulFlg", value); }
        }

        /// <summary>
        /// RankUpADVStartSmb sets this to true on exit when PowerfulFlg is on and ResultDropSword
        /// is off.
        /// </summary>
        public bool NextFlg //、ランク報酬の獲得でネクストになるった時のフラグ
        {
            get { return Animator.GetBool("NextFlg"); }
            set { Animator.SetBool("NextFlg", value); }
        }

        public bool ResultWaitingFlg //、プレイヤーレベルが最大で経験値が無くなった場合のフラグ
        {
            get { return Animator.GetBool("ResultWaitingFlg"); }
            set { Animator.SetBool("ResultWaitingFlg", value); }
        }

        public bool ResultPerfect
        {
            get { return Animator.GetBool("ResultPerfect"); }
            set { Animator.SetBool("ResultPerfect", value); }
        }

        public bool ResultEventLvUp
        {
            get { return Animator.GetBool("ResultEventLvUp"); }
            set { Animator.SetBool("ResultEventLvUp", value); }
        }

        /// <summary>
        /// NewSwordADVSmb writes this by string only while it is false, giving it the inverse of
        /// PowerfulFlg.
        /// </summary>
        public bool ExitFlg
        {
            get { return Animator.GetBool("ExitFlg"); }
            set { Animator.SetBool("ExitFlg", value); }
        }

        /// <summary>
        /// Backed by a bool parameter named "EventId", so it holds true or false, not a number.
        /// </summary>
        public bool EventId //イベントでキャラ追加が行われた時のフラグ
        {
            get { return Animator.GetBool("EventId"); }
            set { Animator.SetBool("EventId", value); }
        }

    }
}
