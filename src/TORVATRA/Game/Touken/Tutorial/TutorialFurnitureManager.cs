/*
 * Ends the furniture tutorial: TutorialManager sends the progress update, then this object is
 * hidden.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
namespace TORVATRA.Game.Touken.Tutorial
{
	public class TutorialFurnitureManager : TORVATRAMonoBehaviour
	{
		public void TutorialEnd()
		{
			SingletonMonoBehaviour<TutorialManager>.Instance.UpdateTutorial();
			gameObject.SetActive(false);
		}
	}
}
