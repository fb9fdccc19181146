using UnityEngine;

namespace TORVATRA.Game.Common {
	/// <summary>
	/// アプリのバージョン名 (sent to the server as the client version and used in the server URL)
	/// </summary>
	public static class AndroidBundleVersionManager {
		public static string GetVersionName() {
			return Application.version;
		}
	}
}
