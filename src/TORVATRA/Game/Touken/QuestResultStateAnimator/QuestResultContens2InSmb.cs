/*
 * Shows the MVP on entering its state. On leaving, it installs either the kebiishi listener or the
 * result-wait listener on the manager. It also sets GoBackToHomeFlag for practice runs or for
 * certain result JSON values.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
    public class QuestResultContens2InSmb : TORVATRAStateMachineBehaviour
    {
        private QuestResultStateAnimatorParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.gameObject.GetComponent<QuestResultScriptManager>().showMVP();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            QuestResultScriptManager QrsM = animator.gameObject.GetComponent<QuestResultScriptManager>();
            QuestResult.QuestResult qr = QrsM.questResult;
            bool IsFinish = animator.GetBool("IsFinish");

            // addKebiishiListner is chosen only when PowerfulFlg is on and ResultDropSword is off;
            // every other combination gets addResultWaitListner.
            if (animator.GetBool("PowerfulFlg") && !animator.GetBool("ResultDropSword")) 
            {
                QrsM.addKebiishiListner();
            } else {
                QrsM.addResultWaitListner();
            }
            //遠征の際は戻るボタンを作る
            if(QrsM.isPractice){
                // The practice check comes first, so in practice mode the result JSON is not read
                // at all.
                animator.SetBool("GoBackToHomeFlag", true);
                QrsM.questResult.practiceBattle.mToggleReturn.enabled = true;
            }
            // 全滅なら帰るボタンを表示する
            else if((QrsM.getResultJson()["player"]["party"]["slot"]["1"]["status"].ToString() == "3" || QrsM.getResultJson()["player"]["party"]["slot"]["1"]["status"].ToString() == "4") && !IsFinish || QrsM.getResultJson()["rank"].ToString() == "6"){
                // && binds tighter than ||, so rank "6" sets the flag even when IsFinish is true,
                // while status "3" or "4" needs IsFinish false.
                animator.SetBool("GoBackToHomeFlag", true);
            }
        }
    }
}
