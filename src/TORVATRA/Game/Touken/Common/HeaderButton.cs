/*
 * Holds the header's menu toggle and its click sound, and lets other code turn that toggle's input
 * on or off.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Conf;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Common
{
    public class HeaderButton : TORVATRAMonoBehaviour
    {
        [SerializeField]
        public GameObject ToggleButton;

        [SerializeField]
        public AudioClip SE;

        public void PlaySE()
        {
            // SE is passed to SoundManager without a null check.
            SoundManager.Instance.PlaySE(SE);
        }

        public void setButton(bool flg)
        {
            if (ToggleButton == null)
            {
                return;
            }

            Toggle bt = ToggleButton.GetComponent<Toggle>();
            if (bt != null)
            {
                // This disables the Toggle component itself rather than setting interactable, so
                // the toggle stops reacting to input.
                bt.enabled = flg;
            }
        }
    }
}
