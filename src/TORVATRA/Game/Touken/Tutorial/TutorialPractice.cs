/*
 * Ends the practice tutorial: TutorialManager sends the progress update, then the parent of this
 * object is hidden.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Tutorial
{
	public class TutorialPractice : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// チュートリアル終了
		/// </summary>
		public void TutorialEnd()
		{
			SingletonMonoBehaviour<TutorialManager>.Instance.UpdateTutorial();
			var childObj = transform.parent.gameObject;
			childObj.SetActive(false);
		}
	}
}
