/*
 * On entering its state, hands five fixed lines to InfoFoxStart under the
 * "LEAVE_SWORD_COMPLETE_FOX" key. The lines cover a departed sword's training: it returns after 96
 * hours, a letter arrives every 24 hours, letters can be read from 刀帳, and all equipment is
 * removed on departure.
 */
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using System.Collections.Generic;
using UnityEngine;

public class LeaveSwordCompleteFoxSmb : StateMachineBehaviour
{
    /// <summary>アニメーションパラメータ</summary>
    LeaveSwordParameter Param;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LeaveSwordParameter(animator);
        List<string> sentence = new List<string>();
        sentence.Add("修行に旅立った刀剣男士は\n96時間後に極になって\n帰還します");
        sentence.Add("修行開始から24時間ごとに\n刀剣男士から手紙が届きます");
        sentence.Add("届いた手紙は刀帳から\nいつでも確認できます");
        sentence.Add("修行に旅立つ時には\n刀装・馬・お守りは全て\n装備から外れます");
        sentence.Add("帰還後は装備の確認を\nお忘れなきように！");
        animator.gameObject.GetComponent<LeaveSwordContentsManager>().InfoFoxStart(sentence,"LEAVE_SWORD_COMPLETE_FOX");
    }
}
