/*
 * On entering its state, hands LeaveSwordContentsManager.InfoFoxStart two fixed lines. They say
 * that a sword whose training was cancelled can still be sent on training at any time from 錬結.
 */
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using System.Collections.Generic;
using UnityEngine;

public class LeaveSwordCancelFoxSmb : StateMachineBehaviour
{
    /// <summary>アニメーションパラメータ</summary>
    LeaveSwordParameter Param;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LeaveSwordParameter(animator);
        int swordID = animator.gameObject.GetComponent<LeaveSwordContentsManager>().leaveData.swordID;
        List<string> sentence = new List<string>();
        sentence.Add("修行を中止した刀剣男士を\n修行に旅立たせたい場合は");
        sentence.Add("錬結からいつでも修行に\n旅立たせることが可能です");
        // The key comes from the static LEAVE_SWORD_CANCEL_FOX field, not a literal, so it follows
        // whatever value that field holds at run time.
        animator.gameObject.GetComponent<LeaveSwordContentsManager>().InfoFoxStart(sentence,LeaveSwordParameter.LEAVE_SWORD_CANCEL_FOX);
    }
}
