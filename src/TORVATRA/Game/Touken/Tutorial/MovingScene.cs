using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Tutorial
{
	/// <summary>
	/// Leaves the current screen for the scene named in sceneName.
	/// </summary>
	public class MovingScene : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// Scene name.
		/// </summary>
		public string sceneName;

		/// <summary>
		/// From Home to any other screen. Move the screen.
		/// </summary>
		public void MoveToNextScene()
		{
			// Turns off the named UI view before starting the fade-out.
			SceneManager.Instance.EnableUIView(sceneName, false);
			SceneManager.Instance.FadeOut();
		}
	}
}
