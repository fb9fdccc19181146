/*
 * Drives the quest select screen. Each enable loads the header bundles, BGM and a sound effect,
 * plus a tutorial prefab while the battle tutorial is incomplete, then wires them up and fades in.
 * The conquest tab is enabled only when the player can field more than one party. PlaySeSelect
 * replays the header sound loaded here, and IsPrevOff clears IsPrev on the shared SallyData.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Quest;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Tutorial;

namespace TORVATRA.Game.Touken.QuestSelect
{
	public class QuestSelect : TORVATRAMonoBehaviour {

		public Toggle mConquestBtn;
		[SerializeField]
		public HeaderContentsManager HeaderContentsManager;
		public AudioClip BGM;
		public CheckTutorial tutorial;
		
		private PlayerData conf;
		private SallyData SallyData;

		//---------------------------------------------------------------------------
		/**
		 *	有効化時処理
		 */
		private void OnEnable()
		{
			// Re-read on each enable so Initialize sees the player's current tutorial progress and
			// party count.
			conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
			
			StartCoroutine(Initialize());
		}
		
		//---------------------------------------------------------------------------
		/**
		 *	初期化処理
		 */
		private IEnumerator Initialize()
		{
			var BundleList = new List<string>();
			
			var bgmPath = AssetPathUtil.GetBGMPath(4);
			var sePath1 = AssetPathUtil.GetSEPath(3, true);
			
			List<string> HeaderPathList = GetComponent<HeaderContentsManager>().HeaderBundlePath();
			
			var QuestSelectSelectTutorialPath = AssetPathUtil.GetTutorialPrefabPath("TutorialNaviQuestSelectCanvas");

			// The same tutorial check is repeated after loading; both must agree, since Assets
			// holds the tutorial path only when it was requested here.
			if( !Tutorial.Tutorial.isCompelte((uint)conf.tutorial, Tutorial.Tutorial.TUTORIAL_BATTLE) )
			{
				BundleList.Add(QuestSelectSelectTutorialPath);
			}
			
			foreach(var Path in HeaderPathList)
			{
				BundleList.Add(Path);
			}
			
			BundleList.Add(bgmPath);
			BundleList.Add(sePath1);
			
			var Assets = new Dictionary<string,UnityEngine.Object>();
			
			// Started without waiting, so the progress display runs alongside the bundle load.
			StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
			
			yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
			
			BGM = Assets[bgmPath] as AudioClip;
			
			var header = GetComponent<HeaderContentsManager>();
			header.Initialize(Assets);
			header.headerButton.SE = Assets[sePath1] as AudioClip;
			header.globalMenu.SE = Assets[sePath1] as AudioClip;

			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM (BGM);
			SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogoFlag = false;

			// With max_party 1, the conquest toggle is non-interactive and its TabEvent is
			// disabled; 2 or more enables both.
			mConquestBtn.interactable = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.max_party > 1;
			mConquestBtn.GetComponent<TabEvent>().enabled = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.max_party > 1;
			
			if( !Tutorial.Tutorial.isCompelte( (uint)conf.tutorial, Tutorial.Tutorial.TUTORIAL_BATTLE ) ) {
				tutorial.foxNavi = Assets[ QuestSelectSelectTutorialPath ] as GameObject;
			}
			
			tutorial.Initialize();
			
			// Fading in last keeps the screen hidden until the BGM, header and tutorial are set
			// up.
			SingletonMonoBehaviour<SceneManager>.Instance.FadeIn(null, "FadeFlag");
		}
		
		public void PlaySeSelect()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GetComponent<HeaderContentsManager>().headerButton.SE);
		}
		
		public void IsPrevOff()
		{
			SallyData = SingletonMonoBehaviour<ConfSallyManager>.Instance.SallyData;
			SallyData.IsPrev = false;
		}
	
	}
}
