/*
 * Entering its state only creates a QuestTopParameter over the animator and stores it in Param.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using TORVATRA.Game.Touken.QuestTop.AnimatorParameter;

namespace TORVATRA.Game.Touken.QuestTop
{
    /// ステートマシンビヘイビア
    /// 遷移を定義します
    public class QuestStartSmb : TORVATRAStateMachineBehaviour
    {
        private QuestTopParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestTopParameter(animator);
        }
    }
}
