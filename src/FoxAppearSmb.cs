/*
 * On state entry, builds a single line from the master-table name of LetterContensManager.swordID
 * plus a fixed suffix, and hands it to that manager's InfoFoxStart under the
 * "LETTER_SWORD_NAME_FOX" key.
 */
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using TORVATRA.Game.Touken.Master;
using System.Collections.Generic;
using UnityEngine;

public class FoxAppearSmb : StateMachineBehaviour
{
    /// <summary>アニメーションパラメータ</summary>
    LetterViewParameter Param;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LetterViewParameter(animator);
        int swordID = animator.gameObject.GetComponent<LetterContensManager>().swordID;
        List<string> sentence = new List<string>();
        sentence.Add(SwordMasterTable.getData(swordID).Name + "より\n手紙が届いています");
        animator.gameObject.GetComponent<LetterContensManager>().InfoFoxStart(sentence, "LETTER_SWORD_NAME_FOX");
    }
}
