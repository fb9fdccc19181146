/*
 * A state behaviour for the album's letter-view state. On entry it builds an AlbumParameter over
 * the animator, and on exit it sets LetterView to false, so the flag does not stay set after the
 * state ends.
 */
using TORVATRA.Game.Touken.Album.AnimatorParameter;
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Album
{
    public class LetterViewSmb : TORVATRAStateMachineBehaviour
    {
        private AlbumParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new AlbumParameter(animator);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param.LetterView = false;
        }
    }
}
