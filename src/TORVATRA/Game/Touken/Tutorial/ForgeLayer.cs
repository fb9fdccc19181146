/*
 * Holds references to the forge tutorial's overlay layers and a click sound. One method hides the
 * menu-select overlay and shows the global-menu overlay, and the other plays the click sound
 * through the shared SoundManager.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Tutorial
{
	public class ForgeLayer : TORVATRAMonoBehaviour {
		public GameObject boxBackLayer;
		public GameObject startBackLayer;
		public GameObject helperBackLayer;
		public GameObject useHelpSelectBackLayer;
		public GameObject menuSelectBlackLayer;
		public GameObject globalMenuBackLayer;
		public Forge_1 forge_1;
		public AudioClip clickSe;
		public void setActiveGlobalMenu(bool b) {
			menuSelectBlackLayer.SetActive(false);
			globalMenuBackLayer.SetActive(true);
		}
		public void PlayClickSe() {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( clickSe );
		}
	}
}
