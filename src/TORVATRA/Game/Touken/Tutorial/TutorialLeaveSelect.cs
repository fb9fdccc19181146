/*
 * Runs a tutorial as a queue of AbstractTutorialSubPart objects assigned in the Inspector. Start
 * loads conf and starts the first part. Each nextPart call removes the head of TutorialPartList
 * and calls its tutorialStart. When the list is empty, progress is sent through TutorialManager,
 * the parent object is hidden and back-key control is switched on.
 */
using System;
using TORVATRA.Game.Touken.Common;
using System.Collections;
using TORVATRA.Game.Touken.Conf;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Battle;

namespace TORVATRA.Game.Touken.Tutorial
{
	public class TutorialLeaveSelect : TORVATRAMonoBehaviour
	{
		public PlayerData conf;

		public GameObject TextObj;
		public GameObject InText;
		public GameObject NaviBackLayerObj;
		public GameObject SceneChangeObj;
		public GameObject FirstSelectBackLayerObj;
		public GameObject CompBoxSelectBackLayerObj;
		public GameObject PartnerSelectBackLayerObj;
		public GameObject CompForecastBackLayerObj;
		public GameObject StartSelectBackLayerContentObj;
		public GameObject ConfrimSelect;
		public RectTransform ToukenSelectObj;
		public RectTransform NaviPosRect;
		public RectTransform ToukenSelectPartnerObj;
		public RectTransform NaviTextContentRect;
		public RectTransform NaviTextScaleRect;
		public RectTransform NaviTextRect;
		public RectTransform NaviNextArrowPosRect;
		public Text NaviText;
		public Animator TutorialNaviAnim;
		public Animator SceneChangeAnim;
		public TypeScript TypeScriptObj;
		public Button NextBtnObj;
		public int CheckNaviFlg = 0;
		public int NextCounter;

		public AudioClip SE;
		bool SEFlg = true;

		public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");


		List<string> _texts;
		/// <summary>
		/// Consumed from the front by nextPart, so a part that has been started is no longer in the
		/// list, and the list ends up empty.
		/// </summary>
		public List<AbstractTutorialSubPart> TutorialPartList;

		void onEnable()
		{
		}

		void Start()
		{
			conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
			nextPart();
		}

		string GetText()
		{
			string text = _texts[0];
			_texts.Remove(text);
			return text;
		}

		/// <summary>
		/// Each call starts exactly one part. If the list is empty at Start, the tutorial ends
		/// immediately.
		/// </summary>
		public void nextPart()
		{
			if (TutorialPartList.Count > 0)
			{
				AbstractTutorialSubPart tp = TutorialPartList[0];
				TutorialPartList.Remove(tp);
				tp.tutorialStart();
			}
			else
			{
				SingletonMonoBehaviour<TutorialManager>.Instance.UpdateTutorial();
				var childObj = transform.parent.gameObject;
				childObj.SetActive(false);
				// Switches the SceneManager back-key control on once the last part is done.
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.IsEnable = true;
			}
		}

		/// <summary>
		/// The same mirroring as TutorialCompositon.NaviTextRotateFunction: a -1 x scale on two
		/// rects plus fixed text and arrow positions.
		/// </summary>
		public void NaviTextRotateFunction()
		{
			NaviTextContentRect.anchoredPosition = new Vector2(-97, -41);
			NaviTextRect.anchoredPosition = new Vector2(-267, 70);
			NaviTextContentRect.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
			NaviTextScaleRect.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
			NaviNextArrowPosRect.anchoredPosition = new Vector2(-347, 41.54f);
		}

		private IEnumerator TutorialUpdateApi()
		{
			int tutorial = Convert.ToInt32(Tutorial.TUTORIAL_COMPOSITION);
			tutorial += conf.tutorial;

			var req = new ToukenAppServerRequest(this);
			var param = new Dictionary<string, string>();
			param.Add("tutorial", tutorial.ToString());
			yield return StartCoroutine(req.api("/tutorial/update", param));
		}
	}
}
