/*
 * Typed access to the quest-top animator: QuestStart reads and writes the bool parameter of the
 * same name through the base class's Animator.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestTop.AnimatorParameter
{
    /// Animator管理クラス パラメータ参照用
    /// 
    /// ※AnimatorパラメータのHasをつかないようにしてね
    ///   Hasがつくとコードから見え方変わっちゃうっぽい
    internal sealed class QuestTopParameter : TORVATRAStateMachineParameter
    {
        public QuestTopParameter(Animator animator) : base(animator)
        {
        }

        public bool QuestStart //開始のフラグ
        {
            get { return Animator.GetBool("QuestStart"); }
            set { Animator.SetBool("QuestStart", value); }
        }

    }
}
