/*
 * On state entry, calls SceneLoad on the LoadingManager found through Animator.GetComponent, which
 * searches the animator's own GameObject.
 */
using TORVATRA.Game.Touken.Loading;
using TORVATRA.Game.Touken.Loading.AnimatorParameter;

using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Loading
{
    public class FadeOutSmb : TORVATRAStateMachineBehaviour
    {
        LoadingParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new LoadingParameter(animator);

            animator.GetComponent<LoadingManager>().SceneLoad();
        }
    }
}
