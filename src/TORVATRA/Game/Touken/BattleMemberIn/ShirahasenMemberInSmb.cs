/*
 * Entering the state starts the Shirahasen cut-in on the BattleScript reached through a
 * BattleScriptAttacher three parents up; leaving the state disables the Animator so it stops
 * updating.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.BattleMemberIn.AnimatorParameter;
using TORVATRA.Game.Touken.Battle;

namespace TORVATRA.Game.Touken.BattleMemberIn
{
    public class ShirahasenMemberInSmb : TORVATRAStateMachineBehaviour
    {
        private BattleMemberInParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleMemberInParameter(animator);

            // Needs the same three-level parent chain as the Ensen entry state and throws if a
            // parent, the attacher or the BattleScript is missing.
            animator.gameObject.transform.parent.parent.parent.GetComponent<BattleScriptAttacher>().ScriptObj.GetComponent<BattleScript>().ShirahasenCutInStart();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.enabled = false;
        }
    }
}
