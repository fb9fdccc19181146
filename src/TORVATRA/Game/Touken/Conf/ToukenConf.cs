/*
 * Holds app-wide server, key and feature-switch settings as a ScriptableObject asset, along with
 * two constant strings used for AES setup.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Conf
{
	public class ToukenConf : ScriptableObject
	{
		public const string AesInitVector = "hogehogehogehogehogehogehogehoge";

		public const string AesKey = "piyopiyopiyopiyopiyopiyopiyopiyo";

		public string AppId;

		public string GameServerUrl;

		public string AssetBundleUrl;

		public bool DisableUpdateCheck;

		public bool DisableExamFlag;

		public bool IsUseCompress;

		public bool DisableShopItem;

		public string NCMBApplicationKey;

		public string NCMBClientKey;

		public string SenderId;

		private void OnEnable()
		{
			// DontSave keeps this instance from being saved with scenes or unloaded by scene
			// changes.
			base.hideFlags = HideFlags.DontSave;
		}
	}
}
