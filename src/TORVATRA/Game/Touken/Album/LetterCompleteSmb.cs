/*
 * A state behaviour for the album's letter-complete state. On entry it builds an AlbumParameter
 * and calls LetterViewCompleteFlow on the AlbumManager attached to the animator's GameObject. On
 * exit it sets LetterComplete to false.
 */
using TORVATRA.Game.Touken.Album.AnimatorParameter;
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Album
{
    public class LetterCompleteSmb : TORVATRAStateMachineBehaviour
    {
        private AlbumParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new AlbumParameter(animator);
            // An AlbumManager must be on the same GameObject as the animator.
            animator.gameObject.GetComponent<AlbumManager>().LetterViewCompleteFlow();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param.LetterComplete = false;
        }
    }
}
