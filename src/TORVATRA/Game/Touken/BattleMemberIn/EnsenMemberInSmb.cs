/*
 * On state entry it wraps the animator and starts the Ensen cut-in on the BattleScript reached
 * through a BattleScriptAttacher three parents up.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.BattleMemberIn.AnimatorParameter;
using TORVATRA.Game.Touken.Battle;

namespace TORVATRA.Game.Touken.BattleMemberIn
{
    public class EnsenMemberInSmb : TORVATRAStateMachineBehaviour
    {
        private BattleMemberInParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleMemberInParameter(animator);

            // A shallower hierarchy, a missing attacher or a ScriptObj without a BattleScript
            // makes this chain throw.
            animator.gameObject.transform.parent.parent.parent.GetComponent<BattleScriptAttacher>().ScriptObj.GetComponent<BattleScript>().EnsenCutInStart();
        }
    }
}
