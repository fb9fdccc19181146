/*
 * When its animator state is entered, tells QuestMapScript that the dice roll has ended. It
 * reaches that script through the DiceController's ScriptObj, then destroys the animator's object.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.QuestMap
{
    public class EndSmb : TORVATRA.Game.Touken.Common.TORVATRAStateMachineBehaviour
    {

        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo,int layerIndex)
        {
            animator.GetComponent<DiceController>().ScriptObj.GetComponent<QuestMapScript>().EndDice();
            Destroy(animator.gameObject);
        }
    }
}
