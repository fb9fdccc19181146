/*
 * Starts the follow-up dialogue through StartFollowSerif on entry. Each frame, it checks whether
 * the AdvMessage on the same object reports all text complete; once it does, it shows NextIcon and
 * raises FOLLOW_VOICE.
 */
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine;

public class PlayFollowVoiceSmb : StateMachineBehaviour
{

    /// <summary>アニメーションパラメータ</summary>
    LeaveSwordParameter Param;

    public AdvMessage advMessage;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LeaveSwordParameter(animator);
        animator.gameObject.GetComponent<LeaveSwordContentsManager>().StartFollowSerif();
        advMessage = animator.gameObject.GetComponent<AdvMessage>();
        
    }

    /// <summary>
    /// 可変フレーム再生の際の処理
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
            // The AdvMessage is looked up again on each frame rather than read from the field. The
            // icon and bool are rewritten on every frame while the text stays complete.
            if (animator.gameObject.GetComponent<AdvMessage>().isAllComplete())
            {
                animator.gameObject.GetComponent<LeaveSwordContentsManager>().NextIcon.SetActive(true);
                Param.FollowVoice = true;
            }

            

    }

}
