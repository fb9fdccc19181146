using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Home;

namespace TORVATRA.Game.Touken.Tutorial
{
	/// <summary>
	/// One step of the leave tutorial; it swaps screenshots under a full-screen fade, then shows
	/// two narrator lines before handing over to the next part.
	/// </summary>
	public class LeaveSubPart5 : AbstractTutorialSubPart
	{
		/// <summary>
		/// An screenshot object displayed from the tutorial.
		/// </summary>
		public GameObject CancelSelect;

		/// <summary>
		/// Screenshot Object
		/// </summary>
		public GameObject ScreenShot2;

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
			// Hidden only after the fade-out finishes, so the player never sees the swap.
			CancelSelect.SetActive(false);

			//Enable the screen you are transitioning
			ScreenShot2.SetActive (true);
			yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeInStart());
			// Reset so the first NaviFadeComplete (fade-in) wires the button, and the second
			// (fade-out) ends the part.
			_fadeIn = false;

			//Text specific to this state
			texts = new List<string>();
			texts.Add ("中止すると本丸へ戻ります");
			texts.Add ("中止した修行は\n錬結からいつでも\n行かせることができます");
			// Taking the first line here leaves one line for next() to deliver before the list is
			// empty.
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
			// Added on the fade-in pass only; removed again in next() once the texts run out.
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
			// Needs a TutorialLeaveSelect on the same GameObject.
			gameObject.GetComponent<TutorialLeaveSelect>().nextPart();
		}
	}
}
