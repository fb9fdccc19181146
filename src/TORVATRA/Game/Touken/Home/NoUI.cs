/*
 * Switches the home screen between normal and UI-hidden modes. Each call flips NoUIFlag, swaps
 * which of the two buttons is visible, turns the screen-space canvas off or on, mutes or restores
 * the character voice, and sets the animator's NoUI bool to match.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Home
{
	public class NoUI : TORVATRAMonoBehaviour
	{
		[SerializeField] private Canvas ScreenSpaceCanvas;
		[SerializeField] private GameObject NoUIBtn;
		[SerializeField] private GameObject ClearNoUIBtn;
		[SerializeField] private Animator HomeAnimator;

		/// <summary>
		/// Starts false, so the first SwitchNoUI call hides the UI.
		/// </summary>
		private bool NoUIFlag;
	

		public void SwitchNoUI()
		{
			if (!NoUIFlag)
			{
				HomeContentsManager.Instance.CharacterVoice.voiceFlag = false;
				NoUIFlag = true;
				ClearNoUIBtn.gameObject.SetActive(true);
				NoUIBtn.gameObject.SetActive(false);
				ScreenSpaceCanvas.enabled = false;
				GetComponent<Animator>().SetBool("NoUI", true);
			}
			else
			{
                HomeContentsManager.Instance.CharacterVoice.voiceFlag = true;
                NoUIFlag = false;
				ClearNoUIBtn.gameObject.SetActive(false);
				NoUIBtn.gameObject.SetActive(true);
				ScreenSpaceCanvas.enabled = true;
				GetComponent<Animator>().SetBool("NoUI", false);
			}
		}
	}
}
