/*
 * State script for the full-capacity state: on entry it wraps the animator's World parameters and
 * calls CapacityCrowd on the WorldManager found on the animator's own GameObject.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.World.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.World
{
    /// <summary>
    /// 満員
    /// </summary>
    public class CapacityCrowdSmb : TORVATRAStateMachineBehaviour
    {
        WorldParameter Param;

        /// <summary>
        /// ステート侵入時に呼び出される
        /// </summary>
        /// <param name="animator"></param>
        /// <param name="stateInfo"></param>
        /// <param name="layerIndex"></param>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new WorldParameter(animator);
            // Runs once per entry into the state, since it sits in OnStateEnter.
            animator.GetComponent<WorldManager>().CapacityCrowd();
		}
    }
}
