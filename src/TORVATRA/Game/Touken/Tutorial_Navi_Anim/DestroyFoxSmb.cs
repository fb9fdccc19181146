/*
 * State script that tears down the tutorial navigator. On entry, unless the animator's UseInfoFlag
 * bool is set, it sets Dice on the quest map Animator held by the InfoFox two levels up. It then
 * destroys that grandparent object.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine;
using quest = TORVATRA.Game.Touken.Tutorial_Navi_Anim.AnimatorParameter;

namespace TORVATRA.Game.Touken.Tutorial_Navi_Anim
{
    /// <summary>
    /// TutorialChapter4のなーびコントロール
    /// 
    /// </summary>
    public class DestroyFoxSmb : TORVATRAStateMachineBehaviour
    {
        quest.Tutorial_Navi_AnimParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new quest.Tutorial_Navi_AnimParameter(animator);

            // UseInfoFlag is read by name directly, not through Param, so it must exist in this
            // animator's controller.
            if (!animator.GetBool("UseInfoFlag"))
            {
                var fox = animator.gameObject.transform.parent.parent.gameObject.GetComponent<InfoFox>();
                var anim_obj = fox.QuestMapObj.GetComponent<Animator>();
                anim_obj.SetBool("Dice", true);
            }
            GameObject.Destroy(animator.gameObject.transform.parent.parent.gameObject);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            GameObject.Destroy(animator.gameObject);
        }
    }
}
