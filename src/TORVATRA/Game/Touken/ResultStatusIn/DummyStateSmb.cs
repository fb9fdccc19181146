/*
 * State script for the status pop-up state: on entry it only wraps the animator in a
 * ResultStatusInParameter and keeps it in Param, doing nothing else.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.ResultStatusIn.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.ResultStatusIn
{
    /// <summary>
    /// ステータスポップ出現中のステート。
    /// </summary>
    public class DummyStateSmb : TORVATRAStateMachineBehaviour
    {
        private ResultStatusInParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new ResultStatusInParameter(animator);

        }
    }
}
