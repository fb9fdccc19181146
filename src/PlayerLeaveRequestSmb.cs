/*
 * Starts the leave-request dialogue through StartLeaveSerif on entry. Each frame, it polls the
 * AdvMessage on the same object; once all text is complete, it shows NextIcon and raises
 * LEAVE_REQUEST_MESSAGE.
 */
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine;

public class PlayerLeaveRequestSmb : StateMachineBehaviour
{

    /// <summary>アニメーションパラメータ</summary>
    LeaveSwordParameter Param;

    public AdvMessage advMessage;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LeaveSwordParameter(animator);
        animator.gameObject.GetComponent<LeaveSwordContentsManager>().StartLeaveSerif();
        advMessage = animator.gameObject.GetComponent<AdvMessage>();
    }

    /// <summary>
    /// 可変フレーム再生の際の処理
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        
        // The AdvMessage is fetched anew each frame rather than read from the field. The icon and
        // bool are set again on every frame while the text stays complete.
        if (animator.gameObject.GetComponent<AdvMessage>().isAllComplete())
            {
            animator.gameObject.GetComponent<LeaveSwordContentsManager>().NextIcon.SetActive(true);
                Param.LeaveRequestMessage = true;
            }

            

    }
}
