/*
 * Switches the scene manager to the UI view named by NextSceneName, turning on its mask first,
 * unless that view is already the current one.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
	public class ViewChange : TORVATRAMonoBehaviour
	{
		public string NextSceneName;

		public void MoveView()
		{
			if (SingletonMonoBehaviour<SceneManager>.Instance.currentUIViewName != NextSceneName)
			{
				SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
				SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView(NextSceneName, false);
			}
		}

	}
}
