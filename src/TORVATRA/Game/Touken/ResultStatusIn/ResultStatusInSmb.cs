/*
 * State script in the ResultStatusIn machine whose only action on entering its state is to store a
 * new ResultStatusInParameter built from the entering animator.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.ResultStatusIn.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.ResultStatusIn
{
    public class ResultStatusInSmb : TORVATRAStateMachineBehaviour
    {
        private ResultStatusInParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new ResultStatusInParameter(animator);
        }
    }
}
