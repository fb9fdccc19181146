/*
 * A singleton that decides which tutorial overlays to show and records progress. Awake maps each
 * tutorial name string to its Tutorial constant. Initialize checks the player's tutorial value
 * against up to three scene names set on the component, instantiates canvasObject under itself for
 * each stage whose conditions hold, and sets isTutorial, isTutorial2 and isTutorial3.
 * UpdateTutorial later sends the value of the furthest active stage to the server and stores the
 * returned progress. The static FocusObject and ChangeOrder lift UI elements above the tutorial
 * layers with their own sorting Canvas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Tutorial
{
	public class TutorialManager : SingletonMonoBehaviour<TutorialManager>
	{
		public PlayerData conf;
		public GameObject managerObject;
		public GameObject canvasObject;
		public GameObject instance;

		/// <summary>
		/// Also set to true when stage 2 or 3 starts, so readers check isTutorial2 first to tell
		/// the stages apart.
		/// </summary>
		public bool isTutorial;
		public bool isTutorial2;
		public bool isTutorial3;

		/// <summary>
		/// true : Startメソッドからの初期化有り
		/// false : 呼び出し側で独自に初期化を呼ぶ
		/// </summary>
		public bool isManualInitialize;

		/// <summary>
		/// Keys into the tutorialScene table. An empty sceneName2 or sceneName3 turns that stage
		/// off.
		/// </summary>
		public string sceneName = string.Empty;
		public string sceneName2 = string.Empty;
		public string sceneName3 = string.Empty;

		/// <summary>
		/// Built in Awake, so it exists before Initialize runs from Start or from a caller.
		/// </summary>
		Dictionary<string, uint> tutorialScene;

		void Awake()
		{
			MakeTutorialSceneCollection();
		}

		void Start()
		{
			// Initialize runs here only while isManualInitialize is false; otherwise the owner
			// must call Initialize itself.
			if (isManualInitialize == false)
				Initialize();
		}

		/// <summary>
		/// The keys are the constant names, so each scene name field must match one of these
		/// strings exactly, or the lookups in Initialize and RequestForUpdate throw
		/// KeyNotFoundException.
		/// </summary>
		void MakeTutorialSceneCollection()
		{
			tutorialScene = new Dictionary<string, uint>();
			tutorialScene.Add("TUTORIAL_NAME", Tutorial.TUTORIAL_NAME);
			tutorialScene.Add("TUTORIAL_FAVORITE_SWORD", Tutorial.TUTORIAL_FAVORITE_SWORD);
			tutorialScene.Add("TUTORIAL_BATTLE", Tutorial.TUTORIAL_BATTLE);
			tutorialScene.Add("TUTORIAL_REPAIR_START", Tutorial.TUTORIAL_REPAIR_START);
			tutorialScene.Add("TUTORIAL_REPAIR_END", Tutorial.TUTORIAL_REPAIR_END);
			tutorialScene.Add("TUTORIAL_FORGE_START", Tutorial.TUTORIAL_FORGE_START);
			tutorialScene.Add("TUTORIAL_FORGE_END", Tutorial.TUTORIAL_FORGE_END);
			tutorialScene.Add("TUTORIAL_EQUIP_FORGE", Tutorial.TUTORIAL_EQUIP_FORGE);
			tutorialScene.Add("TUTORIAL_PARTY", Tutorial.TUTORIAL_PARTY);
			tutorialScene.Add("TUTORIAL_EQUIP", Tutorial.TUTORIAL_EQUIP);
			tutorialScene.Add("TUTORIAL_SUMMARY", Tutorial.TUTORIAL_SUMMARY);
			tutorialScene.Add("TUTORIAL_COMPOSITION", Tutorial.TUTORIAL_COMPOSITION);
			tutorialScene.Add("TUTORIAL_PRACTICE", Tutorial.TUTORIAL_PRACTICE);
			tutorialScene.Add("TUTORIAL_CONQUEST", Tutorial.TUTORIAL_CONQUEST);
			tutorialScene.Add("TUTORIAL_FURNITURE", Tutorial.TUTORIAL_FURNITURE);
			tutorialScene.Add("TUTORIAL_WORK", Tutorial.TUTORIAL_WORK);
			tutorialScene.Add("TUTORIAL_STAGE_6_SELECT", Tutorial.TUTORIAL_STAGE_6_SELECT);
			tutorialScene.Add("TUTORIAL_STAGE_6_RELEASE", Tutorial.TUTORIAL_STAGE_6_RELEASE);
			tutorialScene.Add("TUTORIAL_SWORD_LEAVE", Tutorial.TUTORIAL_SWORD_LEAVE);
		}
		/// <summary>
		/// スクリプトを初期化
		/// </summary>
		public void Initialize()
		{
			// With no canvas or no first scene name, nothing is shown and the flags keep their
			// previous values.
			if ((canvasObject == null) || (sceneName == string.Empty))
				return;

			conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;

			// 1つ目のチュートリアル
			isTutorial = false;
			// Stage 1 runs when Tutorial.isCompelte reports its value as not complete in the
			// player's tutorial number.
			if (!Tutorial.isCompelte((UInt32)conf.tutorial, tutorialScene[sceneName]))
			{
				InstantiateAsChild(canvasObject);
				isTutorial = true;
			}

			isTutorial2 = false;
			// Stage 2 runs only when it has a name, stage 1 is complete and stage 2 is not.
			if (sceneName2 == string.Empty) return;

			// ２つ目のチュートリアル
			if (Tutorial.isCompelte((UInt32)conf.tutorial, tutorialScene[sceneName]) &&
				!Tutorial.isCompelte((UInt32)conf.tutorial, tutorialScene[sceneName2]))
			{
				isTutorial2 = true;
				InstantiateAsChild(canvasObject);
				isTutorial = true;
			}

			isTutorial3 = false;
			// Stage 3 likewise needs stage 2 complete and stage 3 incomplete; it does not check
			// stage 1.
			if (sceneName3 == string.Empty) return;

			// ３つ目のチュートリアル
			if (Tutorial.isCompelte((UInt32)conf.tutorial, tutorialScene[sceneName2]) &&
				!Tutorial.isCompelte((UInt32)conf.tutorial, tutorialScene[sceneName3]))
			{
				isTutorial3 = true;
				InstantiateAsChild(canvasObject);
				isTutorial = true;
			}
		}

		void InstantiateAsChild(GameObject childObj)
		{
			GameObject go = Instantiate(childObj);
			// Passing false for worldPositionStays keeps the prefab's local layout under the
			// manager instead of keeping its world position.
			go.transform.SetParent(this.gameObject.transform, false);

		}

		/// <summary>
		/// The request coroutine belongs to this manager component rather than to the caller.
		/// </summary>
		public void UpdateTutorial()
		{
			StartCoroutine(RequestForUpdate());
		}

		IEnumerator RequestForUpdate()
		{
			conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;

			var param = new Dictionary<string, string>();
			// Picks the furthest active stage: sceneName3 if isTutorial3 is set, else sceneName2
			// if isTutorial2 is set, else sceneName. Its value is added to conf.tutorial; for
			// example, stored progress 3 and a stage value of 4 send 7.
			int tutorialNum = Convert.ToInt32(tutorialScene[isTutorial3 ? sceneName3 : (isTutorial2 ? sceneName2 : sceneName)]);
			tutorialNum += conf.tutorial;

			param.Add("tutorial", tutorialNum.ToString());
			var req = new ToukenAppServerRequest(this);
			yield return StartCoroutine(req.api("/tutorial/update", param));

			var res = req.getReceiveJsonData();
			// The tutorial value in the server's response replaces the local one, so the local
			// copy follows the server rather than the sum that was sent.
			conf.tutorial = int.Parse(res["tutorial"].ToString());
		}



		/// <summary>
		/// チュートリアルを見せたい要素の優先度を上げる
		/// </summary>
		/// <param name="order"></param>
		public static void FocusObject(GameObject focusObject, int order)
		{
			// Adds components only when no Canvas exists. On an object that already has one, the
			// sorting order is left unchanged; ChangeOrder alters it instead.
			if (focusObject.GetComponent<Canvas>() == null)
			{
				Canvas canvas = focusObject.AddComponent<Canvas>();
				canvas.overrideSorting = true;
				canvas.sortingOrder = order;

				// A nested Canvas needs its own GraphicRaycaster for its elements to receive
				// clicks.
				GraphicRaycaster graph = focusObject.AddComponent<GraphicRaycaster>();
			}
		}

		/// <summary>
		/// チュートリアルを見せたい要素の優先度を動的に変える
		/// </summary>
		/// <param name="focusObject"></param>
		/// <param name="order"></param>
		public static void ChangeOrder(GameObject focusObject, int order)
		{
			// Expects a Canvas such as the one FocusObject adds; on an object without one, this
			// line throws.
			focusObject.GetComponent<Canvas>().sortingOrder = order;
		}
	}
}
