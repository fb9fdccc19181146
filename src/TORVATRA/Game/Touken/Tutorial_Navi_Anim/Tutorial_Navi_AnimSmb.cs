/*
 * Defines four state scripts for the tutorial navigator Animator, named for its base, fade-in, out
 * and jump-out states. Each one does the same thing on entering its state: it builds a
 * Tutorial_Navi_AnimParameter over the entering animator and stores it in its own Param field. The
 * four share no state with each other.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using quest = TORVATRA.Game.Touken.Tutorial_Navi_Anim.AnimatorParameter;

namespace TORVATRA.Game.Touken.Tutorial_Navi_Anim
{
    /// <summary>
    /// TutorialChapter4のなーびコントロール
    /// 
    /// </summary>
    public class Tutorial_Navi_AnimSmb : TORVATRAStateMachineBehaviour
    {
        quest.Tutorial_Navi_AnimParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new quest.Tutorial_Navi_AnimParameter(animator);
        }
    }
    /// <summary>
    /// Like the other three, it keeps its own Param, and a fresh instance replaces the old one on
    /// each entry into the state.
    /// </summary>
    public class Tutorial_Navi_FadeInSmb : TORVATRAStateMachineBehaviour
    {
        quest.Tutorial_Navi_AnimParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new quest.Tutorial_Navi_AnimParameter(animator);
        }
    }
    public class Tutorial_Navi_OutSmb : TORVATRAStateMachineBehaviour
    {
        quest.Tutorial_Navi_AnimParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new quest.Tutorial_Navi_AnimParameter(animator);
        }
    }
    public class Tutorial_Navi_Jump_OutSmb : TORVATRAStateMachineBehaviour
    {
        quest.Tutorial_Navi_AnimParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new quest.Tutorial_Navi_AnimParameter(animator);
        }
    }
}
