using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.BattleOneOnOne.AnimatorParameter;

namespace TORVATRA.Game.Touken.BattleOneOnOne
{
    /// <summary>
    /// On state entry it asks the BattleScript behind the parent's BattleScriptAttacher to start
    /// the one-on-one result, then destroys that parent.
    /// </summary>
    public class ToNextStateSmb : TORVATRAStateMachineBehaviour
    {
        private BattleOneOnOneParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleOneOnOneParameter(animator);
            animator.gameObject.transform.parent.gameObject.GetComponent<BattleScriptAttacher>().ScriptObj.GetComponent<BattleScript>().OneOnOneResultStart();

            // This animator's GameObject goes with its parent as a child; Unity completes the
            // destruction after the current Update loop.
            GameObject.Destroy(animator.gameObject.transform.parent.gameObject);
        }
    }
}
