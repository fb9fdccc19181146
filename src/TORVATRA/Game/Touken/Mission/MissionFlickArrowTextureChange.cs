/*
 * Shows or hides the left and right flick arrows by toggling each Image's enabled flag, and
 * reports that flag back; the GameObjects stay active.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Mission
{
    public class MissionFlickArrowTextureChange : TORVATRAMonoBehaviour
    {
        public Image leftArrow;
        public Image rightArrow;

        public void setFlickLeftArrow()
        {
            leftArrow.enabled = true;
        }

        public void setFlickRightArrow()
        {
            rightArrow.enabled = true;
        }

        public void setNoFlickLeftArrow()
        {
            leftArrow.enabled = false;
        }

        public void setNoFlickRightArrow()
        {
            rightArrow.enabled = false;
        }

        /// <summary>
        /// Reads the Image flag set above, not whether the GameObject is active.
        /// </summary>
        public bool getLeftArrowActive()
        {
            return leftArrow.enabled;
        }

        public bool getRightArrowActive()
        {
            return rightArrow.enabled;
        }
    }
}
