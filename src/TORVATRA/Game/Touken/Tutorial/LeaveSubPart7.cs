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
	/// Leave tutorial step that shows the fourth screenshot with the confirmation explanation.
	/// </summary>
	public class LeaveSubPart7 : AbstractTutorialSubPart
	{
		/// <summary>
		/// An screenshot object displayed from the tutorial.
		/// </summary>
		public GameObject ScreenShot3;

		/// <summary>
		/// Screenshot Object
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
			//Deactivate the screen you are transitioning from
			yield return StartCoroutine (SingletonMonoBehaviour<SceneManager>.Instance.FadeOutStart ());
			// Swapped after fade-out completes so the old screenshot is never seen leaving.
			ScreenShot3.SetActive (false);
			//Enable the screen you are transitioning
			ScreenShot4.SetActive (true);
			yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeInStart());
			// Reset so the first completion is treated as fade-in and the second as fade-out.
			_fadeIn = false;

			//Text specific to this state
			texts = new List<string>();
			texts.Add ("確認のポップアップ内の\n「はい」を選択すれば修行に\n旅立たせることができます");
			texts.Add ("なお近侍に設定している\nまた遠征・手入れ・内番中は\n修行は行えません");
			// The first of the two lines is shown now; next() shows the second, then fades out.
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
			// Registered only after the narrator has faded in, so presses during the fade do
			// nothing.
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
			// Expects TutorialLeaveSelect on the same GameObject.
			gameObject.GetComponent<TutorialLeaveSelect>().nextPart();
		}
	}
}
