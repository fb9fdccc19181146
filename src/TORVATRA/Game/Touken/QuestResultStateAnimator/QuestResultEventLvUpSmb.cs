/*
 * On entering its state, stores a fresh QuestResultStateAnimatorParameter for the animator in
 * Param, then calls StopSound on the shared SoundManager instance with null.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
    public class QuestResultEventLvUpSmb : TORVATRAStateMachineBehaviour
    {
        private QuestResultStateAnimatorParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestResultStateAnimatorParameter(animator);
            SoundManager.Instance.StopSound(null);
        }

    }
}
