/*
 * Each time the object is enabled, plays the assigned clip through SoundManager as a free voice
 * sound.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
	public class AnimationMultiVoice : MonoBehaviour {

		public AudioClip clip;

		void OnEnable() {
			if (clip != null) {
				SoundManager.Instance.PlaySound (clip, "VOICE");
			}
		}
	}
}
