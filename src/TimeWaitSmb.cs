/*
 * Accumulates time while its state runs and raises TIME_WAIT once the total exceeds the inspector
 * value wait. On exit, it destroys InfoFoxIns if that is set, clears TIME_WAIT and resets the
 * counter to zero.
 */
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine;

public class TimeWaitSmb : StateMachineBehaviour
{

    /// <summary>アニメーションパラメータ</summary>
    LeaveSwordParameter Param;

    public float wait = 0.0f;
    private float waiting;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LeaveSwordParameter(animator);

    }

    
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // With wait 1.5, TIME_WAIT becomes true on the first frame where the summed deltaTime
        // passes 1.5, and is written true again on every later frame.
        waiting += Time.deltaTime;
        if (waiting > wait)
        {
            Param.TimeWait = true;
        }

    }
    /// <summary>
    /// ステート終了時の処理
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.gameObject.GetComponent<LeaveSwordContentsManager>().InfoFoxIns != null)
        {

            GameObject.Destroy(animator.gameObject.GetComponent<LeaveSwordContentsManager>().InfoFoxIns);
        }
        Param.TimeWait = false;
        waiting = 0.0f;

        
    }

}
