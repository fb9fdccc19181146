/*
 * On entering its state, only wraps the animator in a QuestTopParameter and keeps it in Param.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using TORVATRA.Game.Touken.QuestTop.AnimatorParameter;

namespace TORVATRA.Game.Touken.QuestTop
{
    /// ステートマシンビヘイビア
    /// 次のマップ選択画面へ
    public class QuestSelectSmb : TORVATRAStateMachineBehaviour
    {
        private QuestTopParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestTopParameter(animator);
        }
    }

}
