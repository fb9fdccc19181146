/*
 * State script for the loading state: on entry it finds the WorldManager on the animator's
 * GameObject and starts its Load coroutine.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.World.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.World
{
    /// <summary>
    /// Loading演出
    /// </summary>
    public class LoadSmb : TORVATRAStateMachineBehaviour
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
            var worldManager = animator.GetComponent<WorldManager>();
            // Starting the coroutine on worldManager ties it to that MonoBehaviour, so it stops if
            // that object is disabled or destroyed, not when this state is left.
            worldManager.StartCoroutine(worldManager.Load());
        }
    }
}
