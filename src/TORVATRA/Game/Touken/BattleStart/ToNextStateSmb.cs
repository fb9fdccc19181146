/*
 * On state entry it wraps the animator and calls TutorialCheck1Start on the BattleScript that
 * ScriptObj of this object's BattleScriptAttacher holds.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.BattleStart.AnimatorParameter;
using TORVATRA.Game.Touken.Battle;

namespace TORVATRA.Game.Touken.BattleStart
{
    public class ToNextStateSmb : TORVATRAStateMachineBehaviour
    {
        private BattleStartParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleStartParameter(animator);

            // Unlike the member-entry states, the attacher is looked up on the animator's own
            // GameObject, not on a parent.
            animator.gameObject.GetComponent<BattleScriptAttacher>().ScriptObj.GetComponent<BattleScript>().TutorialCheck1Start();
        }
    }
}
