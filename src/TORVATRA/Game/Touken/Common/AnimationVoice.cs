/*
 * Each time the object is enabled, plays the assigned clip as a free voice sound tracked in
 * SoundManager's list, so several can overlap; a missing clip is skipped.
 */
using UnityEngine;


using TORVATRA.Game.Touken.Formation;

using TORVATRA.Game.Touken.Sounds;

namespace TORVATRA.Game.Touken.Common
{
 	public class AnimationVoice : MonoBehaviour {

        public AudioClip clip;

        void OnEnable() {
            if (clip != null)
            {
                SoundManager.Instance.PlaySound(clip,"VOICE");
            }
        }
	}
}
