/*
 * Turns the expedition tutorial on and off. Starting activates both the TutorialManager object and
 * this object; ending asks TutorialManager to record progress and then hides this object.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Tutorial
{
	public class TutorialExpeditionManager : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// チュートリアルを開始
		/// </summary>
		public void TutorialStart()
		{
			SingletonMonoBehaviour<TutorialManager>.Instance.gameObject.SetActive(true);
			gameObject.SetActive(true);
		}

		/// <summary>
		/// チュートリアルを終了
		/// </summary>
		public void TutorialEnd()
		{
			// The update request runs as a coroutine on the TutorialManager component, not on this
			// one.
			SingletonMonoBehaviour<TutorialManager>.Instance.UpdateTutorial();
			gameObject.SetActive(false);
		}
	}
}
