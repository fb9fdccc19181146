/*
 * Runs a step-by-step navigation over the composition screen. Each NextCheck call advances
 * NextCounter and either shows a new navi message or fades the navi out and swaps which dark back
 * layer is visible. After a fade-out, EndCoroutineCheck polls the navi Animator frame by frame
 * until the Tutorial_Navi_Out state has played through. It then moves the navi according to
 * CheckNaviFlg and calls NextCheck itself, so each fade-out step is followed automatically by the
 * next fade-in step. The last step reports progress through TutorialManager, hides the parent
 * object and starts a scene fade.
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


	public class TutorialCompositon : TORVATRAMonoBehaviour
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
		/// <summary>
		/// Counts the fade-outs that raise it (0 to 4). EndAction reads it to choose where the navi
		/// goes next, so it is raised only in steps that also fade out.
		/// </summary>
		public int CheckNaviFlg = 0;
		/// <summary>
		/// Number of NextCheck calls so far. Steps 1 to 13 have branches; any later call only plays
		/// the sound and calls TypeScriptObj.OnDisable.
		/// </summary>
		public int NextCounter ;

		public AudioClip SE;
		/// <summary>
		/// Cleared by each fade-out step so that the automatic NextCheck from EndAction plays no
		/// sound. NextCheck sets it back to true right after reading it.
		/// </summary>
		bool SEFlg = true;

		/// <summary>
		/// EndAction compares the current Animator state's hash to this. As a public serialized
		/// field, a value saved on the scene or prefab takes precedence over this initializer.
		/// </summary>
		public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");

		void Start()
		{
			conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
			// Only the first message is set here; every later message is assigned in NextCheck.
			TypeScriptObj.Intext = "錬結画面では\n刀剣の強化を行うことができます";
		}

		/// <summary>
		/// Advances one step per call, whether from the next button or from EndAction. Steps 1, 3,
		/// 5, 7 and 10 fade out and hand control to EndCoroutineCheck. Steps 2, 4, 6, 8 and 11 fade
		/// back in with new text, steps 9 and 12 only change text, and step 13 ends the tutorial.
		/// For example, a tap at NextCounter 2 makes it 3 and sets CheckNaviFlg to 1; EndAction
		/// later calls back in to reach step 4.
		/// </summary>
		public void NextCheck()
		{
			if (SEFlg)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);
			}

			TypeScriptObj.OnDisable();

			SEFlg = true;
			NextCounter++;
			// Step 1 sets NaviOutFlg to true instead of going through NaviFadeOutFunction, and it
			// leaves CheckNaviFlg at 0, so EndAction takes its first branch.
			if (NextCounter == 1)
			{
				SEFlg = false;
				this.TextObj.SetActive(false);
				NextBtnObj.interactable = false;
				TutorialNaviAnim.SetBool ("NaviOutFlg", true);
				EndCoroutineCheck ();
			}
			if (NextCounter == 2) {
				
				NaviFadeInFunction ();

				TypeScriptObj.Intext = "選択ボタンをタップし";
			}

			if (NextCounter == 3)
			{
				SEFlg = false;
				// CheckNaviFlg 1 makes EndAction place the navi at (234, 929) before step 4.
				CheckNaviFlg++;
				FirstSelectBackLayerObj.SetActive(false);
				CompBoxSelectBackLayerObj.SetActive(true);
				NaviFadeOutFunction ();
			}

			if (NextCounter == 4)
			{
				ToukenSelectPartnerObj.localPosition = new Vector2(-510,-330);
				NaviTextContentRect.localPosition = new Vector2(-180, -220);

				NaviFadeInFunction();

				TypeScriptObj.Intext = "素材に使用する刀剣を選択します";
			}


			if (NextCounter == 5)
			{
				SEFlg = false;
				// CheckNaviFlg 2 makes EndAction also mirror the navi text with
				// NaviTextRotateFunction before step 6.
				CheckNaviFlg++;
				CompBoxSelectBackLayerObj.SetActive(false);
				PartnerSelectBackLayerObj.SetActive(true);
				NaviFadeOutFunction ();
			}


			if (NextCounter == 6) {
				
				ToukenSelectPartnerObj.anchoredPosition = new Vector2 (0, -75);
				NaviTextContentRect.anchoredPosition = new Vector2 (-138, 38);
				NaviTextScaleRect.anchoredPosition = new Vector2 (283, 83);
				NaviNextArrowPosRect.anchoredPosition = new Vector2 (-427, 41);

				NaviFadeInFunction ();

				TypeScriptObj.Intext = "素材に選ぶ刀剣によって\n強化される能力が異なりますので\n注意してくださいね";
			}

			if(NextCounter == 7)
			{
				// Steps 6 to 12 re-apply the same three anchoredPosition values each time they
				// run.
				NaviTextContentRect.anchoredPosition = new Vector2 (-138, 38);
				NaviTextScaleRect.anchoredPosition = new Vector2 (283, 83);
				NaviNextArrowPosRect.anchoredPosition = new Vector2 (-427, 41);

				SEFlg = false;
				CheckNaviFlg++;
				CompForecastBackLayerObj.SetActive(true);
				PartnerSelectBackLayerObj.SetActive(false);
				NaviFadeOutFunction();
			}

			if (NextCounter == 8)
			{

				NaviTextContentRect.anchoredPosition = new Vector2(-138, 38);
				NaviTextScaleRect.anchoredPosition = new Vector2(283, 83);
				NaviNextArrowPosRect.anchoredPosition = new Vector2(-427, 41);

				NaviFadeInFunction();

				TypeScriptObj.Intext = "こちらに強化した場合の\n予測能力が表示されます";
			}

			if (NextCounter == 9)
			{

				NaviTextContentRect.anchoredPosition = new Vector2(-138, 38);
				NaviTextScaleRect.anchoredPosition = new Vector2(283, 83);
				NaviNextArrowPosRect.anchoredPosition = new Vector2(-427, 41);

				// Only the text changes here; no fade runs and the next button stays enabled, so
				// the next tap goes straight to step 10.
				TypeScriptObj.Intext = "ただし\nこの能力通りになるとは限らないので\n注意してくださいね";
			}

			if (NextCounter == 10)
			{
				SEFlg = false;
				// CheckNaviFlg 4 is the last value EndAction handles; it moves the navi to (444,
				// 833).
				CheckNaviFlg++;
				StartSelectBackLayerContentObj.SetActive(true);
				CompForecastBackLayerObj.SetActive(false);
				NaviFadeOutFunction();
			}

			if (NextCounter == 11)
			{
				NaviTextContentRect.anchoredPosition = new Vector2(-138, 38);
				NaviTextScaleRect.anchoredPosition = new Vector2(283, 83);
				NaviNextArrowPosRect.anchoredPosition = new Vector2(-427, 41);

				NaviFadeInFunction();

				TypeScriptObj.Intext = "最後に錬結開始をタップすると\n錬結が開始されます";
			}

			if (NextCounter == 12)
			{
				NaviTextContentRect.anchoredPosition = new Vector2(-138, 38);
				NaviTextScaleRect.anchoredPosition = new Vector2(283, 83);
				NaviNextArrowPosRect.anchoredPosition = new Vector2(-427, 41);

				NaviFadeInFunction();

				TypeScriptObj.Intext = "素材に使用した刀剣は\n戻ってきませんので注意してください";
			}

			if(NextCounter == 13)
			{
				// Final step: clears both navi flags and sends progress through
				// TutorialManager.UpdateTutorial, whose request coroutine belongs to the
				// TutorialManager component. Then it hides the parent object and asks SceneManager
				// to fade in.
				this.TextObj.SetActive(false);
				NextBtnObj.interactable = false;
				StartSelectBackLayerContentObj.SetActive(false);
				TutorialNaviAnim.SetBool ("NaviOutFlg", false);
				TutorialNaviAnim.SetBool ("NaviFadeFlg", false);
				SingletonMonoBehaviour<TutorialManager>.Instance.UpdateTutorial();
				var childObj = transform.parent.gameObject;
				childObj.SetActive(false);
				SingletonMonoBehaviour<SceneManager>.Instance.FadeIn(null, "FadeFlag");
			}
		}

		/// <summary>
		/// Hides the text and disables the next button so no tap can advance during the fade. It
		/// then clears both navi flags and starts waiting for the out animation to finish.
		/// </summary>
		public void NaviFadeOutFunction()
		{
			TextObj.SetActive(false);
			NextBtnObj.interactable = false;
			TutorialNaviAnim.SetBool ("NaviOutFlg", false);
			TutorialNaviAnim.SetBool ("NaviFadeFlg", false);
			EndCoroutineCheck ();
		}

		/// <summary>
		/// Shows the text, re-enables the next button and sets the scene change and navi fade
		/// flags. It does not wait for any animation.
		/// </summary>
		public void NaviFadeInFunction()
		{
			TextObj.SetActive(true);
			NextBtnObj.interactable = true;
			SceneChangeAnim.SetBool ("SceneFadeFlg", true);
			TutorialNaviAnim.SetBool ("NaviFadeFlg", true);
		}

		/// <summary>
		/// Mirrors the navi speech area horizontally with a -1 x scale on NaviTextContentRect and
		/// NaviTextScaleRect, and moves the text and the next arrow to fixed positions to match.
		/// </summary>
		public void NaviTextRotateFunction()
		{
			NaviTextContentRect.anchoredPosition = new Vector2 (-97, -41);
			NaviTextRect.anchoredPosition = new Vector2 (-267, 70);
			NaviTextContentRect.localScale = new Vector3 (-1.0f, 1.0f, 1.0f);
			NaviTextScaleRect.localScale = new Vector3 (-1.0f, 1.0f, 1.0f);
			NaviNextArrowPosRect.anchoredPosition = new Vector2 (-347, 41.54f);
		}

		/// <summary>
		/// Starts a new EndAction coroutine by name. EndAction calls this again on each frame it
		/// keeps waiting, so it is re-launched frame by frame rather than looping inside one
		/// coroutine.
		/// </summary>
		public void EndCoroutineCheck()
		{
			StartCoroutine ("EndAction");
		}
			
		/// <summary>
		/// Checks layer 0 of the navi Animator once. If it is in the Tutorial_Navi_Out state with
		/// normalizedTime above 1.0, it acts on CheckNaviFlg and stops; otherwise it waits one
		/// frame and starts itself again. In the normal sequence only one branch fires, because the
		/// NextCheck steps reached from here do not change CheckNaviFlg.
		/// </summary>
		public IEnumerator EndAction()
		{
			var TutorialAnim = TutorialNaviAnim.GetCurrentAnimatorStateInfo(0);

			if (TutorialAnim.nameHash == TutorialStateName)
			{
				if (TutorialAnim.normalizedTime > 1.0f) {
					
					if (CheckNaviFlg == 0)
					{
						// In this class the SceneChangeAnim Animator is enabled only here, after
						// the first fade-out and before step 2 sets SceneFadeFlg on it.
						SceneChangeAnim.enabled = true;
						NextCheck ();
					}

					if (CheckNaviFlg == 1)
					{
						NaviPosRect.anchoredPosition = new Vector2 (234, 929);
						NextCheck ();
					}

					if (CheckNaviFlg == 2)
					{
						NaviPosRect.anchoredPosition = new Vector2 (310, 782);
						// テキストが発生したらこんな感じで回転させる
						NaviTextRotateFunction ();
						NextCheck ();
					}

					if (CheckNaviFlg == 3)
					{
						NaviPosRect.anchoredPosition = new Vector2 (262, 847);
						NextCheck ();
					}

					if (CheckNaviFlg == 4)
					{
						NaviPosRect.anchoredPosition = new Vector2 (444, 833);
						NextCheck ();
					}
					yield break;
				}

				// The state matches but has not played through yet, so it tries again next frame.
				yield return null;
				EndCoroutineCheck ();
			}
			else
			{	
				// Any other state, such as during the transition, also retries next frame.
				yield return null;
				EndCoroutineCheck ();
			}
		}
		private IEnumerator TutorialUpdateApi()
		{
			int tutorial = Convert.ToInt32 (Tutorial.TUTORIAL_COMPOSITION);
			tutorial += conf.tutorial;

			var req = new ToukenAppServerRequest(this);
			var param = new Dictionary<string, string>();
			param.Add("tutorial", tutorial.ToString());
			yield return StartCoroutine(req.api("/tutorial/update", param));
		}
	}
}
