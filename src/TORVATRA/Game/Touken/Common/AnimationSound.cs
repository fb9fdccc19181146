/*
 * Whenever the object is enabled, plays the assigned clip on the SE channel, replacing any SE
 * already playing; nothing happens without a clip.
 */
using UnityEngine;


using TORVATRA.Game.Touken.Formation;

using TORVATRA.Game.Touken.Sounds;

namespace TORVATRA.Game.Touken.Common
{
	public class AnimationSound : MonoBehaviour {

		public AudioClip clip;

		void OnEnable() {
			if (clip != null) {
				SoundManager.Instance.PlaySE (clip);
			}
		}
	}
}
