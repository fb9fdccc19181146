/*
 * Announces the sword that is about to leave. On entry, it looks up leaveData.swordID in
 * SwordMasterTable, appends a fixed sentence to the name, and starts InfoFoxStart with
 * LEAVE_SWORD_NAME_FOX. On exit, it destroys whatever object LeaveSwordContentsManager.InfoFoxIns
 * refers to at that moment.
 */
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using TORVATRA.Game.Touken.Master;
using System.Collections.Generic;
using UnityEngine;

public class LeaveSwordNameFoxSmb : StateMachineBehaviour
{
    /// <summary>アニメーションパラメータ</summary>
    LeaveSwordParameter Param;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LeaveSwordParameter(animator);
        int swordID = animator.gameObject.GetComponent<LeaveSwordContentsManager>().leaveData.swordID;
        List<string> sentence = new List<string>();
        sentence.Add(SwordMasterTable.getData(swordID).Name + "\nが修行に旅立ちたいようです");
        animator.gameObject.GetComponent<LeaveSwordContentsManager>().InfoFoxStart(sentence, LeaveSwordParameter.LEAVE_SWORD_NAME_FOX);
    }
    
    
    /// <summary>
    /// ステート終了時の処理
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameObject.Destroy(animator.gameObject.GetComponent<LeaveSwordContentsManager>().InfoFoxIns);
    }

}
