/*
 * Wraps an AudioSource for pooled playback: a caller runs Play or PlayOneShot as a coroutine, and
 * PlayFlag stays true while the clip plays so the owner can tell busy entries apart. Play
 * deactivates the object afterwards so it can be reused; PlayOneShot destroys it instead.
 */
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Sounds;
using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
	public class PlaySoundParam : MonoBehaviour
	{

	    public AudioSource source;
		public bool PlayFlag;
		
		public IEnumerator Play(AudioClip clip, string type)
		{
			PlayFlag = true;
			source.clip = clip;
			source.Play();
		    while (source.isPlaying)
                {
					// Volume follows SoundManager each frame for SE and VOICE; other types keep
					// the source's current volume, and mute is not applied here.
					if (type == "SE") {
						source.volume = SoundManager.Instance.SEVolume;
					} else if (type == "VOICE") {
                        source.volume = SoundManager.Instance.VoiceVolume;
					}
					yield return null;
		    }
            source.Stop();
		    PlayFlag = false;
		    gameObject.SetActive(false);
			yield break;
		}

		public IEnumerator PlayOneShot(AudioClip clip, string type, List<PlaySoundParam> OnePools)
		{
			// The list holds this entry only while its clip plays, so the caller can see which
			// one-shots are active.
			OnePools.Add (this);
			PlayFlag = true;
			source.clip = clip;
			source.Play();
			while (source.isPlaying)
				{
					if (type == "SE") {
						source.volume = SoundManager.Instance.SEVolume;
					} else if (type == "VOICE") {
						source.volume = SoundManager.Instance.VoiceVolume;
					}
					yield return null;
				}
			source.Stop();
			PlayFlag = false;
			OnePools.Remove (this);
			Object.DestroyImmediate(this.gameObject);
			yield break;
		}


		/// <summary>
		/// Stopping makes isPlaying false, so a running Play or PlayOneShot loop exits on its next
		/// frame and still does its cleanup.
		/// </summary>
		public void Stop()
		{
			source.Stop();
			PlayFlag = false;
		}
	}
}
