/*
 * On entering its state, replaces the result display with the battle script's
 * kebiishiAdvanceNotice. It hides the rank-up mask, the back layer and the MVP mark, and shows the
 * notice. It makes the result toggle interactable and routes it to goBackToHome. Last, it
 * deactivates each child of the animator's object.
 */
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
    public class KebiishiAdvanceNoticeSmb : TORVATRAStateMachineBehaviour
    {
        private QuestResultStateAnimatorParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestResultStateAnimatorParameter(animator);

            animator.gameObject.GetComponent<QuestResultScriptManager>().rankUpMask.gameObject.SetActive(false);
            animator.gameObject.GetComponent<QuestResultScriptManager>().questResult.BackLayerObj.SetActive(false);
            BattleScript mBStrpt = animator.gameObject.GetComponent<QuestResultScriptManager>().questResult.battleScriptObj.GetComponent<BattleScript>();
            mBStrpt.kebiishiAdvanceNotice.SetActive(true);
            // Forces unit scale so the notice shows at full size whatever scale it held before.
            mBStrpt.kebiishiAdvanceNotice.transform.localScale = new Vector3(1f,1f,1f);

            animator.gameObject.GetComponent<QuestResultScriptManager>().MVPMark.SetActive(false);

            QuestResult.QuestResult qr = animator.gameObject.GetComponent<QuestResultScriptManager>().questResult;
            qr.mToggleObj.GetComponent<Toggle>().interactable = true;
            qr.mToggleObj.GetComponent<Toggle>().onValueChanged.RemoveAllListeners(); // 消す前にリスナー消す
            qr.mToggleObj.GetComponent<Toggle>().onValueChanged.AddListener((value) =>{
                // The manager is fetched again from the animator's object each time the toggle
                // fires.
                animator.gameObject.GetComponent<QuestResultScriptManager>().goBackToHome(value);
            });
            //UI以外を非表示に
            for (int i = 0; i < animator.gameObject.transform.childCount; i++)
            {
                // Only direct children are deactivated; the animator's own object stays active, so
                // this state machine keeps running.
                animator.gameObject.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
