/*
 * On state entry, tells LeaveSwordContentsManager to destroy the leave effect first, and then to
 * start loading the secretary follow-up.
 */
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine;

public class LoadSecretaryFollowSmb : StateMachineBehaviour
{

    /// <summary>アニメーションパラメータ</summary>
    LeaveSwordParameter Param;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LeaveSwordParameter(animator);
        animator.gameObject.GetComponent<LeaveSwordContentsManager>().destroyLeaveEffect();
        animator.gameObject.GetComponent<LeaveSwordContentsManager>().StartLoadSecretaryFollow();
    }
}
