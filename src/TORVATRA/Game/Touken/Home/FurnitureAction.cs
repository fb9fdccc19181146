/*
 * Touch and animation handlers for home furniture; each does nothing while enable is false. The
 * wind chime sets ClimeTouchFlg until its end callback clears it, and the sound methods hand a
 * clip to SoundManager.PlayWaitSound tagged "VOICE" or "SE".
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Home
{
	public class FurnitureAction : TORVATRAMonoBehaviour
	{
		public AudioClip[] audioClip;
		public bool enable = true;

		public void WindChime()
		{
			if (!enable)
				return;
			if (!GetComponent<Animator>().GetBool("ClimeTouchFlg"))
			{
				GetComponent<Animator>().SetBool("ClimeTouchFlg", true);
			}
		}
		
		public void WindChimeAnimationEnd()
		{
			if (!enable)
				return;
			GetComponent<Animator>().SetBool("ClimeTouchFlg", false);
		}
		
		public void Nendoroid()
		{
			if (!enable)
				return;
			// The int overload of Random.Range excludes its maximum, so any index from 0 to
			// Length-1 can come up.
			int nRand = Random.Range(0, audioClip.Length);
			SingletonMonoBehaviour<SoundManager>.Instance.PlayWaitSound(audioClip[nRand], true, "VOICE");
		}

		public void PlaySE(AudioClip clip)
		{
			if (!enable)
				return;
			SingletonMonoBehaviour<SoundManager>.Instance.PlayWaitSound(clip, true, "SE");
		}
	}
}
