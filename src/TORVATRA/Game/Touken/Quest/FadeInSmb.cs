/*
 * On entering its state, wraps the animator in a QuestTopParameter and has the
 * QuestTopScriptManager initialise the scene.
 */
using TORVATRA.Game.Touken.Quest;
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using TORVATRA.Game.Touken.QuestTop.AnimatorParameter;

namespace TORVATRA.Game.Touken.Quest
{
    /// ステートマシンビヘイビア
    public class FadeInSmb : TORVATRAStateMachineBehaviour
    {
        private QuestTopParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestTopParameter(animator);
            // The manager is looked up on the animator's own object, so it must sit there.
            animator.GetComponent<QuestTopScriptManager>().InitScene();
        }
    }
}
