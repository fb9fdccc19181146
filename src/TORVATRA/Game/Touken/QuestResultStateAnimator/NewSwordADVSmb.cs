/*
 * On entering its state, hides the MVP mark and calls getNewSword with a mode chosen from
 * ResultEventFlg and PowerfulFlg. It may then set ExitFlg from PowerfulFlg.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
    public class NewSwordADVSmb : TORVATRAStateMachineBehaviour
    {
        private QuestResultStateAnimatorParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestResultStateAnimatorParameter(animator);
            animator.gameObject.GetComponent<QuestResultScriptManager>().MVPMark.SetActive(false);
            // Mode 2 needs both flags, mode 1 needs ResultEventFlg alone, and mode 0 covers every
            // case without ResultEventFlg, whatever PowerfulFlg holds.
            if(animator.GetBool("ResultEventFlg") && animator.GetBool("PowerfulFlg")){
                animator.gameObject.GetComponent<QuestResultScriptManager>().getNewSword(2);
            }
            else if(animator.GetBool("ResultEventFlg") && !animator.GetBool("PowerfulFlg")){
                animator.gameObject.GetComponent<QuestResultScriptManager>().getNewSword(1);
            }
            else{
                animator.gameObject.GetComponent<QuestResultScriptManager>().getNewSword(0);
            }
            
            if(!animator.GetBool("ExitFlg")){
                // Only a false ExitFlg changes, becoming the inverse of PowerfulFlg: PowerfulFlg
                // false sets it true, PowerfulFlg true leaves it false, and a true ExitFlg is not
                // cleared here.
                animator.SetBool("ExitFlg", !animator.GetBool("PowerfulFlg"));
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
