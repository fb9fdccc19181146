/*
 * Keeps a background-music AudioSource at the volume stored under the "MUSIC" player preference.
 * Start reads it once, Update polls it every frame and reapplies it when it differs, and
 * PlayHomeBGM plays the first clip in the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
	public class BGMManager : TORVATRAMonoBehaviour
	{
		public List<AudioClip> clips;
		private AudioSource source;
		public float volume;
		
		public void Start()
		{
			source = GetComponent<AudioSource>();
			volume = PlayerPrefs.GetFloat("MUSIC");
			source.volume = volume;
		}
		
		public void Update()
		{
			if (volume != PlayerPrefs.GetFloat("MUSIC"))
			{
				volume = PlayerPrefs.GetFloat("MUSIC");
				source.volume = volume;
			}
		}
		
		public void PlayHomeBGM()
		{
			source.clip = clips[0];
			PlaySoundWithNoDelay(source.clip);
		}
		
		private void PlaySoundWithNoDelay(AudioClip Clip)
		{
			volume = PlayerPrefs.GetFloat("MUSIC");
			source.volume = volume;	
			source.Play();
		}
	}
}
