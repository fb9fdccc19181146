/*
 * On entry, requests a scene fade-in keyed to "FadeFlag" and starts the class-master animation.
 * Each frame after that, it raises LEAVE_EFFECT once the layer-0 normalizedTime of that animation
 * passes 1.0.
 */
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine;

public class LeaveEffectStartSmb : StateMachineBehaviour
{
    /// <summary>アニメーションパラメータ</summary>
    LeaveSwordParameter Param;
    GameObject animation;

    /// <summary>
    /// ステート遷移開始時の処理
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LeaveSwordParameter(animator);
        SceneManager.Instance.FadeIn(null, "FadeFlag");
        animator.gameObject.GetComponent<LeaveSwordContentsManager>().PlayClassMasterAnimation();
        animation = animator.gameObject.GetComponent<LeaveSwordContentsManager>().ClassMasterAnimation;
    }

    /// <summary>
    /// 可変フレーム再生の際の処理
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!Param.LeaveEffect)
        {
            // A normalizedTime above 1.0 means one full pass of the current state has finished.
            // The outer LeaveEffect check stops this lookup once the bool is true.
            if (animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f)
            {
                Param.LeaveEffect = true;
            }
        }
    }
}
