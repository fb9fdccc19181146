/*
 * News window that, when closed with its toggle on, adds its newsId to the comma-separated
 * "bunner_news_ids" list in PlayerPrefs. It then destroys itself at once.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TORVATRA.Game.Touken.Home;

namespace TORVATRA.Game.Touken.Common
{
	public class EventParam : TORVATRAMonoBehaviour
	{
		public string newsId;
		public Image EventWindow;
		public Toggle RadioboxToggle;
		public bool flag = false;
		public Sprite ErrorSprite;

		void OnEnable()
		{
			if (SceneManager.Instance != null)
			{
			}
		}

		public void CloseWindow(bool SEFlag)
		{
			// The selection sound plays only when SEFlag is false; the parameterless overload
			// below does the same work without any sound.
			if (!SEFlag) { SoundManager.Instance.PlaySE (HomeContentsManager.Instance.selectionSe); }
				
			flag = RadioboxToggle.isOn;

			if (flag) {
				string s = string.Empty;
				string t = PlayerPrefs.GetString ("bunner_news_ids");
				List<string> tList = new List<string> (t.Split (','));
				for (int i = 0; i < tList.Count; i++) {
					s += tList [i] + ",";
				}
				if (!tList.Contains (newsId.ToString ())) {
					s += newsId.ToString () + ",";
				}
				// Trace: a stored "3,5" with newsId 7 gives "3,5,7,", trimmed to "3,5,7". A
				// repeated id leaves "3,5", and an empty store splits into one empty entry, giving
				// ",7".
				s = s.Remove (s.Length - 1, 1);
				PlayerPrefs.SetString ("bunner_news_ids", s);
			}

			GameObject.DestroyImmediate (gameObject);
		}

		public void CloseWindow()
		{
			flag = RadioboxToggle.isOn;

			if (flag) {
				string s = string.Empty;
				string t = PlayerPrefs.GetString ("bunner_news_ids");
				List<string> tList = new List<string> (t.Split (','));
				for (int i = 0; i < tList.Count; i++) {
					s += tList [i] + ",";
				}
				if (!tList.Contains (newsId.ToString ())) {
					s += newsId.ToString () + ",";
				}
				s = s.Remove (s.Length - 1, 1);
				PlayerPrefs.SetString ("bunner_news_ids", s);
			}

			GameObject.DestroyImmediate (gameObject);
		}

	}

}
