/*
 * On entering its state, hides the player level-up animation and runs the result tutorial when one
 * is playing. It shows the level-up reward panel when the player levelled up. Outside practice
 * mode, it resets the quest map's road map to full scale and opacity.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
    public class WaitSmb : TORVATRAStateMachineBehaviour
    {
        private QuestResultStateAnimatorParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestResultStateAnimatorParameter(animator);
            QuestResultScriptManager sc = animator.gameObject.GetComponent<QuestResultScriptManager>();
            
            animator.gameObject.GetComponent<QuestResultScriptManager>().hidePlayerLvUpAnime();
            if(sc.isPlayingResultTutorial()){
                sc.startResultTutorial();
                //tutorialEndを叩く
                sc.UpdateTutorialEndFlag();
            }
            if(sc.isPlayerLevelUp()){
                // The amount from GetLevelUpMoney is placed between a fixed prefix and suffix; for
                // example, 50 yields the prefix, then 50, then the suffix.
                sc.levelUpMoneyText.text = "小判" + sc.GetLevelUpMoney() + "枚獲得！";
                sc.playerLvUpObj.SetActive(true);
            }
            if(sc.isPractice) return;
            // Expects QuestMapScript three parents above the manager's object; with any other
            // hierarchy this lookup throws.
            GameObject roadMap = sc.transform.parent.parent.parent.GetComponent<TORVATRA.Game.Touken.QuestMap.QuestMapScript>().RoadMapContent;
            roadMap.transform.localScale = new Vector3(1f,1f,1f);
            roadMap.GetComponent<CanvasGroup>().alpha = 1f;
        }
    }
}
