/*
 * Typed access to the quest-start animator: its one property reads and writes the bool parameter
 * AnimationStartFlg through the base class's Animator.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestStartAnimator.AnimatorParameter
{
    /// Animator管理クラス パラメータ参照用
    internal sealed class QuestStartAnimatorParameter : TORVATRAStateMachineParameter
    {
        public QuestStartAnimatorParameter(Animator animator) : base(animator)
        {
        }

        public bool AnimationStartFlg //準備開始のフラグ
        {
            get { return Animator.GetBool("AnimationStartFlg"); }
            set { Animator.SetBool("AnimationStartFlg", value); }
        }
    }
}
