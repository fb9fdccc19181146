/*
 * Holds the images, sprites and text of a final result screen, plus the quest map object.
 * WaitTapAction moves its Animator forward when the player taps.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.QuestMap
{
    public class KyotoFinalResult : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
    {
        public Image TextObject;
        public Image OverTextObject;
        public Image ImageObject;
        public Sprite ClearText;
        public Sprite OverClearText;
        public Sprite GiftImage;
        public Sprite TamahaganeImage;
        public Text ItemText;
        public GameObject WaitTap;
        public GameObject QuestMapObj;
        public bool IsEvent_Power;

        /// <summary>
        /// Fires "TapTrigger" on this object's own Animator, so an Animator must be attached.
        /// </summary>
        public void WaitTapAction()
        {
            gameObject.GetComponent<Animator>().SetTrigger("TapTrigger");
        }
    }
}
