/*
 * On entry, picks a getRankSword mode from ResultEventFlg, PowerfulFlg, ResultDropSword and
 * GoBackToHomeFlag, and the first branch that matches wins. On exit, it sets NextFlg when
 * PowerfulFlg is on and ResultDropSword is off.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
    public class RankUpADVStartSmb : TORVATRAStateMachineBehaviour
    {
        private QuestResultStateAnimatorParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestResultStateAnimatorParameter(animator);
            //  刀剣イベントの際に戦力不足での刀剣解放が起きたかでADVテキストを切り替える
            if(animator.GetBool("ResultEventFlg") && animator.GetBool("PowerfulFlg") && animator.GetBool("ResultDropSword")){
                animator.gameObject.GetComponent<QuestResultScriptManager>().getRankSword(0);
            }else if(animator.GetBool("ResultEventFlg") && animator.GetBool("PowerfulFlg") && !animator.GetBool("ResultDropSword")){
                // ResultEventFlg and PowerfulFlg on with ResultDropSword off gives mode 3; the
                // case with the drop was already taken above.
                animator.gameObject.GetComponent<QuestResultScriptManager>().getRankSword(3);
            }
            else if(animator.GetBool("ResultEventFlg") && animator.GetBool("ResultDropSword")){
                // Reached only with PowerfulFlg off, so ResultEventFlg plus ResultDropSword also
                // gives mode 0 here.
                animator.gameObject.GetComponent<QuestResultScriptManager>().getRankSword(0);
            }else if(animator.GetBool("ResultEventFlg") && !animator.GetBool("ResultDropSword") && !animator.GetBool("GoBackToHomeFlag")){
                // Mode 1 needs ResultEventFlg on with ResultDropSword, GoBackToHomeFlag and
                // PowerfulFlg all off.
                animator.gameObject.GetComponent<QuestResultScriptManager>().getRankSword(1);
            }else if(animator.GetBool("GoBackToHomeFlag")){
                // Reached when GoBackToHomeFlag is on and either ResultEventFlg is off or it is on
                // with no drop and PowerfulFlg off; both give mode 2.
                animator.gameObject.GetComponent<QuestResultScriptManager>().getRankSword(2);
            }else{
                // Reached only when ResultEventFlg and GoBackToHomeFlag are both off.
                animator.gameObject.GetComponent<QuestResultScriptManager>().getRankSword(0);
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            //ADV途中で戦力不足での刀剣解放が起きた場合はフラグを立ててADVから抜け出す
            if(animator.GetBool("PowerfulFlg") && !animator.GetBool("ResultDropSword")){
                // This method only ever sets NextFlg to true and never clears it.
                animator.SetBool("NextFlg", true);
            }
        }
    }
}
