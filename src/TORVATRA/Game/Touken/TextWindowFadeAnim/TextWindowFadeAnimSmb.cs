/*
 * Holds two state scripts for the text window Animator. One only wraps the animator's parameters
 * on entry; the fade-out one, when its state is left, may invoke a callback named by the window's
 * TutorialTextWindowScript.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using quest = TORVATRA.Game.Touken.TextWindowFadeAnim.AnimatorParameter;

namespace TORVATRA.Game.Touken.TextWindowFadeAnim
{

    public class TextWindowFadeAnimSmb : TORVATRAStateMachineBehaviour
    {
        quest.TextWindowFadeAnimParameter Param;
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new quest.TextWindowFadeAnimParameter(animator);
        }
    }
    public class TextWindowFadeOutAnimSmb : TORVATRAStateMachineBehaviour
    {
        quest.TextWindowFadeAnimParameter Param;
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new quest.TextWindowFadeAnimParameter(animator);
        }

        /// <summary>
        /// ステートから脱出したときに呼び出される
        /// </summary>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var Obj = animator.gameObject.GetComponent<TORVATRA.Game.Touken.Tutorial.TutorialTextWindowScript>();
            if (Obj.DestroyFlag)
            {
                // SendMessage calls the method named FuncName on the scripts of ScriptObj's
                // GameObject. A null name skips the call, so DestroyFlag alone triggers nothing
                // here.
                if (Obj.FuncName != null)
                    Obj.ScriptObj.SendMessage(Obj.FuncName);
            }
        }
    }
}
