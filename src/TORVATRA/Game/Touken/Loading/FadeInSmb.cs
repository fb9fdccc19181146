/*
 * Creates a LoadingParameter over the animator on state entry. It uses that wrapper on exit to set
 * FadeFlag to false, so the flag is reset whenever this state is left.
 */
using TORVATRA.Game.Touken.Loading;
using TORVATRA.Game.Touken.Loading.AnimatorParameter;
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Loading
{
    public class FadeInSmb : TORVATRAStateMachineBehaviour
    {
        LoadingParameter Param;


        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new LoadingParameter(animator);
        }


        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param.FadeFlag = false;
        }
    
    }
}
