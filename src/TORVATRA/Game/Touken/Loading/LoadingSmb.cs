/*
 * Starts asset bundle loading on the LoadingManager when the state is entered and caches that
 * manager. It then calls ProgressCheck on every update frame while the state is active, and clears
 * FadeFlag on exit.
 */
using TORVATRA.Game.Touken.Loading;
using TORVATRA.Game.Touken.Loading.AnimatorParameter;

using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Loading
{
    public class LoadingSmb : TORVATRAStateMachineBehaviour
    {
        LoadingManager Mgr;
        LoadingParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new LoadingParameter(animator);
            Mgr = animator.GetComponent<LoadingManager>();
            Mgr.AssetBundleLoad();
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Mgr.ProgressCheck();
        }


        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
           Param.FadeFlag = false;
        }
    }
}
