/*
 * A state behaviour for the album's default state. On entry it builds an AlbumParameter over the
 * animator, and on exit it sets that parameter's Default to false, so the flag is cleared once the
 * state is left.
 */
using TORVATRA.Game.Touken.Album.AnimatorParameter;
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Album
{
    public class DefaultSmb : TORVATRAStateMachineBehaviour
    {
        private AlbumParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new AlbumParameter(animator);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // This uses the Param stored by OnStateEnter.
            Param.Default = false;
        }
    }
}
