using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Home;

namespace TORVATRA.Game.Touken.Tutorial
{
	/// <summary>
	/// Last leave tutorial step; clears the screenshots and restores the narrator position.
	/// </summary>
	public class LeaveSubPart8 : AbstractTutorialSubPart
	{
		/// <summary>
		/// An screenshot object displayed from the tutorial.
		/// </summary>
		public GameObject ScreenShot4;

		/// <summary>
		/// The fade in flag.
		/// </summary>
		public bool _fadeIn;
		/// <summary>
		/// Tutorials the start.
		/// 
		/// Update the screen state.
		/// </summary>
		public override void tutorialStart()
		{
			StartCoroutine(ScreenChange());
		}

		/// <summary>
		/// Changing screens.
		/// </summary>
		private IEnumerator ScreenChange() {
			// The last screenshot is removed under cover of the fade-out.
			yield return StartCoroutine (SingletonMonoBehaviour<SceneManager>.Instance.FadeOutStart ());
			ScreenShot4.SetActive (false);

			//Move the UI position of the Navi
			NaviTextContentRect.anchoredPosition = new Vector2(NaviTextContentRect.anchoredPosition.x,
				NaviTextContentRect.anchoredPosition.y + 300f);
			// Undoes the 300-unit downward shift applied in LeaveSubPart6; text box and narrator
			// together.
			NaviRect.anchoredPosition = new Vector2(NaviRect.anchoredPosition.x, NaviRect.anchoredPosition.y + 300f);

			// _fadeIn is not reset here, so this part depends on it still being false from the
			// field's initial value.
			yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeInStart());

			//Text specific to this state
			texts = new List<string>();
			texts.Add ("これで修行の説明は終了です\nご検討のうえ修行に\n行かせるかお決めください");
			TypeScriptObj.Intext = GetText();
			NaviFadeInFunction();
		}

		/// <summary>
		/// When the navigation fade has finished.
		/// </summary>
		public override void NaviFadeComplete() {
			//When the transition to the next screen is finished end the tutorial in this state 
			if (_fadeIn) {
				// Second completion, after the narrator fade-out, moves on.
				end ();
				return;
			}
			// Listener is wired once the narrator has faded in and removed when no text remains.
			NextBtn.onClick.AddListener(next);
			_fadeIn = true;
		}

		private void next() {
			//Separate the displayed text from the next text
			TypeScriptObj.OnDisable();
			//When there is no next text eliminate the event of the next button and execute animations that fade the character out of the screen
			if (texts.Count == 0)
			{
				NextBtn.onClick.RemoveListener(next);
				NaviFadeOutFunction();
			}
			else
			{
				//Delivers the content of the next text to the character
				TypeScriptObj.Intext = GetText();
			}
		}


		/// <summary>
		/// End this state of the tutorial.
		/// </summary>
		public override void end()
		{
			// Relies on TutorialLeaveSelect sitting on this GameObject.
			gameObject.GetComponent<TutorialLeaveSelect>().nextPart();
		}
	}
}
