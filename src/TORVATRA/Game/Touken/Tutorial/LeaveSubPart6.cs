using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Home;

namespace TORVATRA.Game.Touken.Tutorial
{
	/// <summary>
	/// Leave tutorial step that moves to the third screenshot and shifts the narrator down for it.
	/// </summary>
	public class LeaveSubPart6 : AbstractTutorialSubPart
	{
		/// <summary>
		/// An screenshot object displayed from the tutorial.
		/// </summary>
		public GameObject ScreenShot2;

		/// <summary>
		/// An screenshot object displayed from the tutorial.
		/// </summary>
		public GameObject ScreenShot3;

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
			//Deactivate the screen you are transitioning from
			yield return StartCoroutine (SingletonMonoBehaviour<SceneManager>.Instance.FadeOutStart ());
			// Swapped while the screen is faded out so the change is not visible.
			ScreenShot2.SetActive (false);
			//Enable the screen you are transitioning
			ScreenShot3.SetActive (true);

			//Move the UI position of the Navi
			NaviTextContentRect.anchoredPosition = new Vector2(NaviTextContentRect.anchoredPosition.x,
				NaviTextContentRect.anchoredPosition.y - 300f);
			// Both the text box and the narrator move down by 300 units; LeaveSubPart8 moves them
			// back up by the same 300, so the two offsets must stay equal.
			NaviRect.anchoredPosition = new Vector2(NaviRect.anchoredPosition.x,
				NaviRect.anchoredPosition.y - 300f);

			yield return StartCoroutine (SingletonMonoBehaviour<SceneManager>.Instance.FadeInStart());
			// Cleared so the fade-in completion registers the button and the following fade-out
			// completion calls end().
			_fadeIn = false;

			//Text specific to this state
			texts = new List<string>();
			texts.Add ("錬結画面では修行が可能な\n刀剣男士には修行のボタンが\n表示されます");
			// With a single line, the first press of next finds the list empty and fades the
			// narrator out.
			TypeScriptObj.Intext = GetText();
			NaviFadeInFunction();
		}

		/// <summary>
		/// When the navigation fade has finished.
		/// </summary>
		public override void NaviFadeComplete() {
			//When the transition to the next screen is finished end the tutorial in this state 
			if (_fadeIn) {
				end ();
				return;
			}
			// Listener is added once per part and removed when the texts run out, so it does not
			// stack.
			NextBtn.onClick.AddListener(next);
			_fadeIn = true;
		}

		private void next() {
			//Separate the displayed text from the next text
			TypeScriptObj.OnDisable();
			//When there is no next text eliminate the event of the next button 
			//and execute animations that fade the character out of the screen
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
			// Advancing relies on a TutorialLeaveSelect component on this GameObject.
			gameObject.GetComponent<TutorialLeaveSelect>().nextPart();
		}
	}
}
