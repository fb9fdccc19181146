/*
 * On entering its state, rewires the result toggle so that changing it leaves the result screen.
 * In practice mode the toggle returns to practice and is enabled. Otherwise it goes home, but only
 * when the result JSON has status "3" or "4" in party slot "1", or rank "6".
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
    public class GoBackToHomeSmb : TORVATRAStateMachineBehaviour
    {
        private QuestResultStateAnimatorParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestResultStateAnimatorParameter(animator);

            QuestResultScriptManager QrsM = animator.gameObject.GetComponent<QuestResultScriptManager>();
            QuestResult.QuestResult qr = QrsM.questResult;

            // If neither branch matches, the toggle keeps whatever listeners it already had.
            if (QrsM.isPractice) {
                // Listeners are cleared first so that repeated entries into this state do not
                // stack the handlers added here.
                qr.mToggleObj.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
                qr.mToggleObj.GetComponent<Toggle>().onValueChanged.AddListener((value) =>{
                    QrsM.questResult.practiceBattle.ResultToPractice();
                });
                qr.mToggleObj.GetComponent<Toggle>().enabled = true;
                QrsM.questResult.practiceBattle.mToggleReturn.enabled = true;
            }
            else if (QrsM.getResultJson()["player"]["party"]["slot"]["1"]["status"].ToString() == "3" || QrsM.getResultJson()["player"]["party"]["slot"]["1"]["status"].ToString() == "4" || QrsM.getResultJson()["rank"].ToString() == "6")
            {
                qr.mToggleObj.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
                qr.mToggleObj.GetComponent<Toggle>().onValueChanged.AddListener((value) =>{
                    // The toggle's new value is passed straight to goBackToHome.
                    QrsM.goBackToHome(value);
                });
            }
        }
    }
}
