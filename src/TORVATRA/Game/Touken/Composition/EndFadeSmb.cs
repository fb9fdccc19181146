/*
 * On entering its animator state, hands off to the quest-top manager reached through the
 * AllSoldierScriptManager on the animator's object.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Quest;
using UnityEngine;
using TORVATRA.Game.Touken.QuestStartAnimator.AnimatorParameter;

namespace TORVATRA.Game.Touken.Composition
{
    public class EndFadeSmb : TORVATRAStateMachineBehaviour
    {
        private QuestStartAnimatorParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestStartAnimatorParameter(animator);
            // Needs AllSoldierScriptManager on the animator's object and QuestTopScriptManager on
            // its ScriptObj; if either is absent the chained call throws.
            animator.gameObject.gameObject.GetComponent<AllSoldierScriptManager>().ScriptObj.GetComponent<QuestTopScriptManager>().CallSendQuestInfo();
        }
    }
}
