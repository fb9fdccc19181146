/*
 * When SoundSet is called, copies the value of soundSet.volMusic onto the volume of the
 * AudioSource on bgmManager.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Home {
	public class HomeSoundManager:TORVATRAMonoBehaviour {

		public GameObject bgmManager;

		public SoundSetting  soundSet;

		#region 音追記

		/// <summary>
		/// 音設定クラス
		/// </summary>
		public void SoundSet()
		{
			bgmManager.GetComponent<AudioSource>().volume = soundSet.volMusic.value;
		}

		#endregion


	}
}
