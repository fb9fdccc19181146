/*
 * A state behaviour for a tap-wait state. Each time the state is entered, it raises the animator's
 * TapCount integer by one, capped at the number of items in the QuestMapScript's getItemId list,
 * and shows the KyotoFinalResult's WaitTap object. Leaving the state hides that object again.
 * TapCount is stored in the animator, so it carries over from one entry to the next.
 */
using TORVATRA.Game.Touken.AddResulteAnimationContent.AnimatorParameter;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap;
using UnityEngine;

namespace TORVATRA.Game.Touken.AddResulteAnimationContent
{
    public class WaitTapSmb : TORVATRAStateMachineBehaviour
    {
        private AddResulteAnimationContentParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new AddResulteAnimationContentParameter(animator);

            // Starting from 0, TapCount advances once per entry and stays at the item count
            // once it reaches it; with four items, entries give 1, 2, 3, then 4.
            var tapCount = animator.GetInteger("TapCount");
            tapCount++;
            // The item list is reached through the KyotoFinalResult on the animator's own
            // GameObject. With an empty list the cap is 0, so TapCount is set to 0 on every entry.
            if (tapCount >= animator.gameObject.GetComponent<KyotoFinalResult>().QuestMapObj.GetComponent<QuestMapScript>().getItemId.Count)
            {
                tapCount = animator.gameObject.GetComponent<KyotoFinalResult>().QuestMapObj.GetComponent<QuestMapScript>().getItemId.Count;
            }
            animator.SetInteger("TapCount", tapCount);
            animator.gameObject.GetComponent<KyotoFinalResult>().WaitTap.SetActive(true);

        }

        /// <summary>
        /// This undoes the SetActive(true) done on entry, so WaitTap is visible only while the
        /// state is active.
        /// </summary>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.gameObject.GetComponent<KyotoFinalResult>().WaitTap.SetActive(false);
        }
    }
}
