/*
 * Runs a screen where a base sword is strengthened by consuming material swords. On enable it
 * fetches "/composition", keeps the parsed data in OriginalJson, EquipData and CompositionData,
 * loads header, BGM and SE bundles, and fills the main SwordScrollList. Each row is then decorated
 * by SetMainListPartyNum. Picking a row sets MyPartnerSerialId and slides in the base panel.
 * Picking materials into up to five slots adds their master-table increases to AttackUp, DefUp,
 * MobileUp and BackUp, and SetUpParam/SetParameter preview the result. StartButtonAction builds
 * the request and either shows a caveat popup or runs ComposeAction. Rows also open leave and back
 * popups, and each panel change re-registers the hardware back-key callback so back closes the
 * topmost panel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UniLinq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Util;

namespace TORVATRA.Game.Touken.Composition
{
	/// <summary>
	/// Scene singleton; SwordScrollList, HeaderContentsManager and Animator are read from the same
	/// GameObject, so they must sit beside it.
	/// </summary>
	public class CompositionScript : SingletonMonoBehaviour<CompositionScript>
	{
		/// <summary>
		/// Replaced for every server call; SetMainListPartyNum rereads this object's last received
		/// text, so it always sees the most recent response.
		/// </summary>
		ToukenAppServerRequest toukenAppServerRequest;
		/// <summary>
		/// Typed form of the latest "/composition" response; sword is keyed by serial id and party
		/// by the strings "1" to "4".
		/// </summary>
		public API.CompositionData              CompositionData;
		[SerializeField] GameObject             ScreenCanvas;
		/// <summary>
		/// Slot panels for chosen materials, indexed like SelectedPartnerSerialIds; shown on decide
		/// and hidden on cancel, close and after a compose.
		/// </summary>
		public GameObject[]                     SelectContents;
		/// <summary>
		/// Serial ids of chosen materials, one per slot; null marks an empty slot and is skipped by
		/// every loop that reads it.
		/// </summary>
		string[]                                SelectedPartnerSerialIds = new string[5];
		int                                     count;
		/// <summary>
		/// Filled by RemoveNoNeedItem with every serial id placed in a party slot; cleared only at
		/// the start of OpenToukenSelectPartner.
		/// </summary>
		List<string>                            PartySerialIds = new List<string>();
		/// <summary>
		/// While true, the next OpenToukenSelectPartner rebuilds the material list with InitData
		/// and sorting; afterwards it only swaps the id list. ReSetContentData sets it back to
		/// true.
		/// </summary>
		bool                                    FirstFlag = true;
		/// <summary>
		/// Serial ids consumed by a compose; RemoveNoNeedItem keeps them out of later material
		/// lists.
		/// </summary>
		List<string>                            DiscardList = new List<string>();

		[SerializeField] GameObject             ToukenSelect;
		[SerializeField] GameObject             ToukenSelectBackLayer01;
		[SerializeField] GameObject             ToukenSelectBackLayer02;
		[SerializeField] GameObject             PartnerObject;
		[SerializeField] GameObject             ToukenSelectPartner;
		/// <summary>
		/// Serial id of the base sword chosen in OpenToukenSelect; sent as "base_id" and used to
		/// look up the stats shown in the preview.
		/// </summary>
		string                                  MyPartnerSerialId;
		/// <summary>
		/// Holds the second SwordScrollList, the one that lists candidate materials.
		/// </summary>
		public GameObject                       PartnerPartyScrollContent;
		/// <summary>
		/// AttackUp, DefUp, MobileUp and BackUp are running totals over the chosen materials:
		/// decide adds, cancel subtracts, and enable, close and compose reset them to zero.
		/// </summary>
		int                                     AttackUp;
		int                                     DefUp;
		int                                     MobileUp;
		int                                     BackUp;
		/// <summary>
		/// Index of the slot or row currently being acted on; DecideToukenSelectPartner and
		/// SendBackRequest read the value stored by the open handlers.
		/// </summary>
		int                                     NowSelectingContentNum;

		//刀装更新用
		[SerializeField] GameObject             StartButton;
		[SerializeField] GameObject             WhiteFadeObj;

		/// <summary>
		/// "equip" node of the response, passed to SetSwordInfo when a sword card is drawn.
		/// </summary>
		LitJson.JsonData                        EquipData;
		public string                           RawJson;
		/// <summary>
		/// Raw JSON of the latest "/composition" response; ModulateJsonData, ModulateIDList and
		/// UpdatePartnerParameter reserialize it.
		/// </summary>
		LitJson.JsonData                        OriginalJson;

		//エレメント
		[SerializeField] GameObject             EffectComposition;
		/// <summary>
		/// Overwritten by BundleLoad(int) with a new instance of EffectComposition for each
		/// compose.
		/// </summary>
		public GameObject                        Effect;
		/// <summary>
		/// Party badge sprites, indexed by party number minus one, so party 1 uses index 0.
		/// </summary>
		public Sprite[]                          FormationText;

		//Prefabs
		public GameObject[]                     MainBoardPlayerContents;
		public GameObject[]                     PartnerBoardPlayerContents;
		public GameObject[]                     PartnerPlayerContents;
		public GameObject                       PartnerContent;
		public GameObject                       mainBoard;
		public GameObject                       MainBoardContent;
		public GameObject                       MainSortPopup;
		public GameObject                       PartnerSortPopup;
		public GameObject                       CaveatPopup;
		public GameObject                       LeavePopup;

		//SE
		public AudioClip                        BGM;
		public AudioClip                        swr_se_002;
		public AudioClip                        swr_se_003;
		public AudioClip                        swr_se_004;

		// popup control
		public GameObject                       popup;
		/// <summary>
		/// Request parameters built by StartButtonAction and sent by ComposeAction; they stay in
		/// place while the caveat popup waits for a decision.
		/// </summary>
		private Dictionary<string, string>      dic;
		/// <summary>
		/// Count per item_id attached to the chosen materials; for example, two materials carrying
		/// item 7 give {7: 2}.
		/// </summary>
		private Dictionary<int, int>            items;
		/// <summary>
		/// Number of non-null material slots; picks the effect trigger, so three materials fire
		/// "Start3".
		/// </summary>
		private int                             IDCount;
        /// <summary>
        /// Set after a compose so that the next SetMainListPartyNum call for the base sword copies
        /// fresh stats from the response, then cleared.
        /// </summary>
        private bool                            isComposit;

		//極
		public List<int> _leaveArray;
		public List<int> _backArray;

        //修行
        public GameObject ClassMasterEndPrefab;
        public GameObject ClassMasterEndAnim;
        public GameObject ScrollPos;
        
        /// <summary>
        /// 修行キャンセル時フラグ
        /// </summary>
        public bool isCanceled;

		/// <summary>
		/// データの再読み込み
		/// </summary>
		void OnEnable()
		{
			// Selection totals are cleared before any preview can be drawn from them.
			this.AttackUp = 0;
			this.DefUp = 0;
			this.MobileUp = 0;
			this.BackUp = 0;
			this.count = 0;
			// The sprite source must be in place before Initialize calls InitData on the list.
			var swordScrollList = this.GetComponent<SwordScrollList>();
			swordScrollList.mSwordInfo = ConfSwordSpriteManager.Instance.swordInfoSprite;
			// The subscriber runs once the Initialize coroutine has finished, so ReSetContentData
			// sees the loaded data.
			Observable.FromCoroutine(this.Initialize)
				.Subscribe(_ =>
			{
				this.ReSetContentData();
			});
			return;
		}

		/// <summary>
		/// Builds the row objects first, then fetches data, fills the lists and loads bundles; BGM
		/// plays last because its clip only exists after BundleLoad.
		/// </summary>
		IEnumerator Initialize()
		{
			this.SetDisableStartButton();
			this.InitializeMainContents();
			this.InitializePartnerContents();
			this.toukenAppServerRequest = new ToukenAppServerRequest(this);
			yield return this.StartCoroutine(this.toukenAppServerRequest.api("/composition", null, true));
			var JsonComp = this.toukenAppServerRequest.getReceiveJsonData();
			// CompositionData is built from the converted text, while OriginalJson is then
			// replaced with the unconverted JsonData from the same response.
			var json_text = API.ForgeData.ConvJsonText(this.toukenAppServerRequest.getReceiveJsonText());
			this.OriginalJson = LitJson.JsonMapper.ToObject(json_text);

			API.Composition composition = LitJson.JsonMapper.ToObject<API.Composition>(this.OriginalJson.ToJson());
			this.OriginalJson = JsonComp;
			this.EquipData = this.OriginalJson["equip"];
			this.CompositionData.Composition = composition;

			this._leaveArray = new List<int>();
			this._backArray = new List<int>();
			// "back" is read only when "extreme" has entries and "leave" is non-empty; otherwise
			// both lists stay empty.
			if (this.OriginalJson["extreme"].Count > 0 && this.OriginalJson["extreme"]["leave"].Count > 0)
			{
				var leaveJson = this.OriginalJson["extreme"]["leave"];
				for (var i = 0; i < leaveJson.Count; i++)
				{
					this._leaveArray.Add(int.Parse(leaveJson[i].ToString()));
				}
				var backJson = this.OriginalJson["extreme"]["back"];
				for (var i = 0; i < backJson.Count; i++)
				{
					this._backArray.Add(int.Parse(backJson[i].ToString()));
				}
			}
			// The row callback is set before InitData so every row drawn by it gets party badges
			// and button states.
			this.GetComponent<SwordScrollList>().mSetSwordInfo = this.SetMainListPartyNum;

			// Icons are downloaded before the list is built from the same data.
			yield return this.StartCoroutine(SwordIconDownloadManager.Instance.DownloadSwordIcon(JsonComp));
			this.GetComponent<SwordScrollList>().InitData(this.OriginalJson);
			yield return this.StartCoroutine(this.BundleLoad());
			TutorialManager.Instance.Initialize();
			SoundManager.Instance.PlayBGM(this.BGM);
		}

		/// <summary>
		/// Collects the header, tutorial, BGM and SE paths, loads them in one batch, then takes
		/// each asset out of the result dictionary by the same path.
		/// </summary>
		IEnumerator BundleLoad()
		{
			var BundleList = new List<string>();

			var HeaderPathList = this.GetComponent<HeaderContentsManager>().HeaderBundlePath();

			// チュートリアル中であれば、 canvasオブジェクトをロード
			uint currentTutorial = (uint)ConfManager.Instance.PlayerData.tutorial;
			string tutorialCanvasObjPath= Util.AssetPathUtil.GetTutorialPrefabPath("TutorialNaviCompositionCanvas");
			// This check and the one after the load must agree, because the canvas is read from
			// Assets by a path that is only requested here.
			if (!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_COMPOSITION))
			{
				BundleList.Add(tutorialCanvasObjPath);
			}

			string bgmPath = AssetPathUtil.GetBGMPath(2);
			string sePath1 = AssetPathUtil.GetSEPath(2, true);
			string sePath2 = AssetPathUtil.GetSEPath(3, true);
			string sePath3 = AssetPathUtil.GetSEPath(4, true);

			foreach (var Path in HeaderPathList)
			{
				BundleList.Add(Path);
			}
			BundleList.Add(bgmPath);
			BundleList.Add(sePath1);
			BundleList.Add(sePath2);
            BundleList.Add(sePath3);

			var Assets = new Dictionary<string, UnityEngine.Object>();

			// The progress display is started without waiting, so it runs alongside the batch
			// load.
			StartCoroutine(SceneManager.Instance.ProgressCheck(false));
			// アセットを纏めて読み込み
			yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));

			// チュートリアル用リソースを保持
			if (!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_COMPOSITION))
			{
				TutorialManager.Instance.canvasObject = Assets[tutorialCanvasObjPath] as GameObject;
			}
			// ヘッダー初期化
			this.GetComponent<HeaderContentsManager>().Initialize(Assets);
			this.BGM = Assets[bgmPath] as AudioClip;
			this.swr_se_002 = Assets[sePath1] as AudioClip;
			this.swr_se_003 = Assets[sePath2] as AudioClip;
			this.swr_se_004 = Assets[sePath3] as AudioClip;
			// The SE 3 clip (sePath2) is also handed to the header button and the global menu.
			this.GetComponent<HeaderContentsManager>().headerButton.SE = Assets[sePath2] as AudioClip;
			this.GetComponent<HeaderContentsManager>().globalMenu.SE = Assets[sePath2] as AudioClip;
        }

		/// <summary>
		/// Creates 18 main-board rows, three per pass over six passes; the three rows made in one
		/// pass share the same index.
		/// </summary>
		void InitializeMainContents()
		{
			var count = 0;
			for (int i = 0; i < 6; i++)
			{
				var instanceObject1 = this.InstantiatePrefabToCanvas(this.MainBoardContent, this.MainBoardPlayerContents[0]);
				var instanceObject2 = this.InstantiatePrefabToCanvas(this.MainBoardContent, this.MainBoardPlayerContents[1]);
				var instanceObject3 = this.InstantiatePrefabToCanvas(this.MainBoardContent, this.MainBoardPlayerContents[2]);
				// Copied into a local so each lambda captures its own value; capturing count
				// directly would give every handler the final value 6.
				var assignValue = count;
				// onValueChanged fires on every change in either direction, and the bool is
				// ignored, so each toggle change reopens the panel.
				instanceObject1.GetComponent<NodeContent>().CharaNode.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenToukenSelect(assignValue));
				instanceObject2.GetComponent<NodeContent>().CharaNode.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenToukenSelect(assignValue));
				instanceObject3.GetComponent<NodeContent>().CharaNode.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenToukenSelect(assignValue));
				instanceObject1.GetComponent<NodeContent>().SelectButton.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenToukenSelect(assignValue));
				instanceObject2.GetComponent<NodeContent>().SelectButton.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenToukenSelect(assignValue));
				instanceObject3.GetComponent<NodeContent>().SelectButton.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenToukenSelect(assignValue));
				instanceObject1.GetComponent<NodeContent>().SelectButton2.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenToukenSelect(assignValue));
				instanceObject2.GetComponent<NodeContent>().SelectButton2.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenToukenSelect(assignValue));
				instanceObject3.GetComponent<NodeContent>().SelectButton2.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenToukenSelect(assignValue));
				instanceObject1.GetComponent<NodeContent>().LeaveButton.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenLeaveConfrimPopup(assignValue));
				instanceObject2.GetComponent<NodeContent>().LeaveButton.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenLeaveConfrimPopup(assignValue));
				instanceObject3.GetComponent<NodeContent>().LeaveButton.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenLeaveConfrimPopup(assignValue));
				instanceObject1.GetComponent<NodeContent>().ReturnButton.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenReturnConfrimPopup(assignValue));
				instanceObject2.GetComponent<NodeContent>().ReturnButton.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenReturnConfrimPopup(assignValue));
				instanceObject3.GetComponent<NodeContent>().ReturnButton.GetComponent<Toggle>().onValueChanged.AddListener((a) => this.OpenReturnConfrimPopup(assignValue));
				count++;
			}
			return;
		}

		/// <summary>
		/// ポップアップ表示
		/// </summary>
		void OpenReturnConfrimPopup(int RowNumber)
		{
			this.NowSelectingContentNum = RowNumber;
			this.PlaySE();
			// ポップアップ表示
			var popupManager = this.popup.GetComponent<PopUpManager>();
			// 破片があるか
			if (this.isBackItemCheck()) {
				// 破片があるならば、YesでReturnClickHandler,NoでPopUpを隠す
				popupManager.SetMainText(string.Format("「{0}」を使用し\n修行をすぐ完了させますか？", Master.ConsumableMasterTable.getData(9).Consumable_name));
				// Listeners are added on every open; each handler removes its own, so a leftover
				// one would fire twice on the next popup.
				popupManager.yesBtn.onClick.AddListener(this.ReturnClickHandler);
			} else {
				popupManager.SetMainText(string.Format("万屋を開きます\nよろしいですか？\n修行をすぐ完了させることができる\n「{0}」は万屋で購入できます", Master.ConsumableMasterTable.getData(9).Consumable_name));
				popupManager.yesBtn.onClick.AddListener(this.ShopClickHandler);
			}
			popupManager.noBtn.onClick.AddListener(this.PopupNoBtnClickHandler);
			popupManager.Visible(true, "YES_NO");
			// ハードキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			// Back acts like pressing No.
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.PopupNoBtnClickHandler);
		}

		/// <summary>
		/// クリックハンドラー
		/// </summary>
		void ReturnClickHandler()
		{
			var popupManager = this.popup.GetComponent<PopUpManager>();
			popupManager.yesBtn.onClick.RemoveListener(this.ReturnClickHandler);
			popupManager.noBtn.onClick.RemoveListener(this.PopupNoBtnClickHandler);
			popupManager.Visible(false, "YES_NO");
			SoundManager.Instance.PlaySE(swr_se_002);
			SoundManager.Instance.StopCustomVoice();
			// Back
			this.StartCoroutine(this.SendBackRequest());
		}

		/// <summary>
		/// Back
		/// </summary>
		IEnumerator SendBackRequest()
		{
			var param = new Dictionary<string, string>();
			param["serial_id"] = this.GetComponent<SwordScrollList>().GetSelectSwordSerialId(this.NowSelectingContentNum);
			param["item_id"] = 9.ToString();
			ToukenAppServerRequest req = new ToukenAppServerRequest(this);
			yield return StartCoroutine(req.api("/home/back", param, false));
			LitJson.JsonData receiveData = req.getReceiveJsonData();
			ConfManager.Instance.PlayerData.UpdateItemNum(receiveData, "item");
			// Both ids must be present in the reply's "sword" node; int.Parse throws on a missing
			// or non-numeric value.
			int returnID = int.Parse(receiveData["sword"]["sword_id"].ToString());
			int oldSwordID = int.Parse(receiveData["sword"]["old_sword_id"].ToString());
			SoundManager.Instance.StopBGM();

            var Assets = new Dictionary<string, UnityEngine.Object>();
            var BundleList = new List<string>();
            string ClassMasterEndAnimationPath = AssetPathUtil.GetPrefabPath("Effects/ClassMaster/ClassMasterFinishAnimation");
            BundleList.Add(ClassMasterEndAnimationPath);
            // ロード数初期設定
            AssetBundleManager.Instance.InitCount(BundleList);

            StartCoroutine(SceneManager.Instance.ProgressCheck(false));
            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));

            ClassMasterEndPrefab = Assets[ClassMasterEndAnimationPath] as GameObject;
            ClassMasterEndAnim = Instantiate(ClassMasterEndPrefab);
            ClassMasterEndAnim.transform.SetParent(ScrollPos.transform, false);

            ScrollPos.SetActive(true);
            ClassMasterEndAnim.SetActive(true);

            // The toggle is enabled and forced off so a tap during playback can be detected.
            ScrollPos.GetComponent<Toggle>().enabled = true;
			ScrollPos.GetComponent<Toggle>().isOn = false;
			// Leaves after one full pass of the layer-0 state (normalizedTime 1), or earlier once
			// the toggle turns on.
			while (ClassMasterEndAnim.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
			{
				if(ScrollPos.GetComponent<Toggle>().isOn)
				{
					break;
				}
				yield return null;
			}
			ScrollPos.GetComponent<Toggle>().enabled = false;

			StartCoroutine(SceneManager.Instance.FadeOutStart(null, "FadeFlag"));
			yield return StartCoroutine(AdvManager.Instance.AdvGetSwordStart(oldSwordID, returnID, true, false));

            ScrollPos.SetActive(false);
            ClassMasterEndAnim.SetActive(false);
            Destroy(ClassMasterEndAnim);

            // Reopening the view triggers OnEnable again, which reloads all data.
            SceneManager.Instance.EnableUIView("Composition", false);
		}

		/// <summary>
		/// 万屋に飛ぶ
		/// </summary>
		void ShopClickHandler()
		{
			var popupManager = this.popup.GetComponent<PopUpManager>();
			popupManager.yesBtn.onClick.RemoveListener(this.ShopClickHandler);
			popupManager.noBtn.onClick.RemoveListener(this.PopupNoBtnClickHandler);
			SoundManager.Instance.PlaySE(swr_se_002);
			SoundManager.Instance.StopCustomVoice();
			// 万屋へ
			SceneManager.Instance.EnableUIView("Shop", false);
		}

		/// <summary>
		/// ポップアップ非表示
		/// </summary>
		void PopupNoBtnClickHandler()
		{
			// Clears every listener on both buttons, which removes whichever Yes handler the popup
			// was opened with.
			var popupManager = this.popup.GetComponent<PopUpManager>();
			popupManager.yesBtn.onClick.RemoveAllListeners();
			popupManager.noBtn.onClick.RemoveAllListeners();
			SoundManager.Instance.PlaySE(swr_se_002);
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			popupManager.Visible(false, "YES_NO");
		}

		/// <summary>
		/// Creates 18 material slots, three per pass over six passes; each gets its pass index and
		/// a back-reference to this object so CompoStatus can call back.
		/// </summary>
		void InitializePartnerContents()
		{
			var count = 0;
			for (int i = 0; i < 6; i++)
			{
				var instanceObject1 = this.InstantiatePrefabToCanvas(this.PartnerContent, this.PartnerBoardPlayerContents[0]);
				var instanceObject2 = this.InstantiatePrefabToCanvas(this.PartnerContent, this.PartnerBoardPlayerContents[1]);
				var instanceObject3 = this.InstantiatePrefabToCanvas(this.PartnerContent, this.PartnerBoardPlayerContents[2]);
				var assignValue = count;
				instanceObject1.GetComponent<CompoStatus>().SelectBtnID = assignValue;
				instanceObject1.GetComponent<CompoStatus>().ScriptObj = this.gameObject;
				instanceObject2.GetComponent<CompoStatus>().SelectBtnID = assignValue;
				instanceObject2.GetComponent<CompoStatus>().ScriptObj = this.gameObject;
				instanceObject3.GetComponent<CompoStatus>().SelectBtnID = assignValue;
				instanceObject3.GetComponent<CompoStatus>().ScriptObj = this.gameObject;
				count++;
			}
			return;
		}

		/// <summary>
		/// ModulateIDList returns [all swords, filtered swords]; the main list gets all and the
		/// material list gets the filtered set.
		/// </summary>
		void ResetList()
		{
			this.GetComponent<SwordScrollList>().mSetSwordInfo = this.SetMainListPartyNum;
			var list = this.ModulateIDList();
			this.gameObject.GetComponent<SwordScrollList>().SetIdList(list[0]);
			this.gameObject.GetComponent<SwordScrollList>().SetPageSwordInfo();
			this.PartnerPartyScrollContent.GetComponent<SwordScrollList>().SetIdList(list[1]);
			this.PartnerPartyScrollContent.GetComponent<SwordScrollList>().SetPageSwordInfo();
		}

		//アニメーションイベント系
		void ReSetContentData()
		{
			// On every enable but the first, the panels are closed and the status columns are put
			// back to Status1; the first row stands in for all, since SwitchStatus flips every row
			// together.
			if (!this.FirstFlag)
			{
				this.SetDefaultView();
				if (!this.GetComponent<CompositionScript>().MainBoardPlayerContents[0].transform.GetChild(0).gameObject.GetComponent<NodeContent>().Status1.activeSelf)
				{
					this.SwitchStatus();
				}
			}
			// Forces the next material panel open to rebuild its list from the new data.
			this.FirstFlag = true;
			this.PartnerPartyScrollContent.GetComponent<SwordScrollList>().mSetSwordInfo = this.SetPartnerUpParam;
			SceneManager.Instance.FadeIn(null, "FadeFlag");
			this.GetComponent<Animator>().SetBool("Idle", true);
			return;
		}

		IEnumerator WhitFade()
		{
			yield return StartCoroutine(SceneManager.Instance.FadeOutStart(null, "FadeFlag"));
			this.GetComponent<Animator>().SetBool("Idle", true);
			yield break;
		}

		/// <summary>
		/// Row callback for the main list. It sets the party badge and picks one of three button
		/// layouts: finish training, leave, or normal selection.
		/// </summary>
		public void SetMainListPartyNum(GameObject member, LitJson.JsonData data)
		{
			// The whole last response is parsed again on every row draw.
			var JsonText = API.ForgeData.ConvJsonText(this.toukenAppServerRequest.getReceiveJsonText());
			var originData = LitJson.JsonMapper.ToObject(JsonText);
			if (this.isComposit && this.MyPartnerSerialId == data["serial_id"].ToString())
			{
				data["atk"] = originData["sword"][this.MyPartnerSerialId]["atk"];
				data["mobile"] = originData["sword"][this.MyPartnerSerialId]["mobile"];
				data["def"] = originData["sword"][this.MyPartnerSerialId]["def"];
				data["back"] = originData["sword"][this.MyPartnerSerialId]["back"];
				this.isComposit = false;
			}
			int num = this.ReturnPartyNo(data["serial_id"].ToString());
			// -1 means the sword is in no party; otherwise a party number of 2 selects
			// FormationText[1].
			if (num == -1)
			{
				member.GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus>().mPartyNumObj.SetActive(false);
			}
			else
			{
				member.GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus>().mPartyNum.GetComponent<Image>().sprite= FormationText[num - 1];
				member.GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus>().mPartyNumObj.SetActive(true);
			}
			var state= int.Parse(data["status"].ToString());
			int serialID = int.Parse(data["serial_id"].ToString());
			// Swords in the back list or with status 2 show only the return button, and selection
			// is locked.
			if (isStatusBack(serialID) || state == 2)
			{
			    member.GetComponent<NodeContent>().ReturnButton.SetActive(true);
			    member.GetComponent<NodeContent>().SelectButton.SetActive(false);
			    member.GetComponent<NodeContent>().SelectButton2.SetActive(true);
                member.GetComponent<NodeContent>().SelectButton2.GetComponent<Animator>().SetTrigger("Disabled");
                member.GetComponent<NodeContent>().SelectButton2.GetComponent<Toggle>().interactable = false;
			    member.GetComponent<NodeContent>().LeaveButton.SetActive(false);
                member.GetComponent<NodeContent>().CharaNode.GetComponent<Toggle>().interactable = false;
            }
            else if (isLeave(serialID))
			{
                member.GetComponent<NodeContent>().ReturnButton.SetActive(false);
                member.GetComponent<NodeContent>().SelectButton.SetActive(false);
                member.GetComponent<NodeContent>().SelectButton2.SetActive(true);
                member.GetComponent<NodeContent>().SelectButton2.GetComponent<Animator>().SetTrigger("Pressed");
                member.GetComponent<NodeContent>().SelectButton2.GetComponent<Toggle>().interactable = true;
                member.GetComponent<NodeContent>().LeaveButton.SetActive(true);
                // The leave button is usable only when items 18, 19 and 20 are each above zero.
                member.GetComponent<NodeContent>().LeaveButton.GetComponent<Toggle>().interactable = isLeaveItemCheck();
                // Whatever was set above, selection in this layout ends up usable only when status
                // is "0".
                member.GetComponent<NodeContent>().SelectButton2.GetComponent<Toggle>().interactable = state == 0;
                member.GetComponent<NodeContent>().CharaNode.GetComponent<Toggle>().interactable = state == 0;
            }
			else
			{
                member.GetComponent<NodeContent>().ReturnButton.SetActive(false);
                member.GetComponent<NodeContent>().SelectButton.SetActive(true);
                member.GetComponent<NodeContent>().SelectButton2.SetActive(false);
                member.GetComponent<NodeContent>().LeaveButton.SetActive(false);
                // Normal layout: selection works only for status 0.
                member.GetComponent<NodeContent>().SelectButton.GetComponent<Toggle>().interactable = state == 0;
                member.GetComponent<NodeContent>().CharaNode.GetComponent<Toggle>().interactable = state == 0;
            }
		}

		bool isLeaveItemCheck()
		{
			return ConfManager.Instance.PlayerData.getItemNum(18) > 0 && ConfManager.Instance.PlayerData.getItemNum(19) > 0 && ConfManager.Instance.PlayerData.getItemNum(20) > 0;
		}

		bool isBackItemCheck()
		{
			return ConfManager.Instance.PlayerData.getItemNum(9) > 0;
		}

		bool isStatusBack(int serialID)
		{
			// True when the serial id is in _backArray.
			return this._backArray.IndexOf(serialID) >= 0 ? true : false;
		}

		bool isLeave(int serialID)
		{
			// Leave controls show only while no sword is in the back list; for example, with
			// back=[] and leave=[12], isLeave(12) is true, but with back=[5] it is false for every
			// id.
			return (this._backArray.Count == 0 && this._leaveArray.IndexOf(serialID) >= 0) ? true : false;
		}

		/// <summary>
		/// Row callback for the material list; shows the four increases that the master table gives
		/// for this sword_id.
		/// </summary>
		public void SetPartnerUpParam(GameObject member, LitJson.JsonData data)
		{
			member.GetComponent<CompoStatus>().AtkUp.GetComponent<UnityEngine.UI.Text>().text = "+" + Master.SwordCompositionMasterTable.getData(int.Parse(data["sword_id"].ToString())).Atk_up.ToString();
			member.GetComponent<CompoStatus>().DefUp.GetComponent<UnityEngine.UI.Text>().text = "+" + Master.SwordCompositionMasterTable.getData(int.Parse(data["sword_id"].ToString())).Def_up.ToString();
			member.GetComponent<CompoStatus>().MobileUp.GetComponent<UnityEngine.UI.Text>().text = "+" + Master.SwordCompositionMasterTable.getData(int.Parse(data["sword_id"].ToString())).Mobile_up.ToString();
			member.GetComponent<CompoStatus>().BackUp.GetComponent<UnityEngine.UI.Text>().text = "+" + Master.SwordCompositionMasterTable.getData(int.Parse(data["sword_id"].ToString())).Back_up.ToString();
			return;
		}

		/// <summary>
		/// 開始ボタン
		/// </summary>
		public void StartButtonAction()
		{
			PlaySE();
			SceneManager.Instance.Mask.SetActive(true);
			this.dic = new Dictionary<string, string>();
			this.items = new Dictionary<int, int>();
			this.dic.Add("base_id", this.MyPartnerSerialId);
			string IDs=null;
			this.IDCount = 0;
            bool IsLevel = false;
			foreach (var ID in SelectedPartnerSerialIds)
			{
				if (ID == null)
				{
					continue;
				}
                if (int.Parse(OriginalJson["sword"][ID]["level"].ToString()) >= 2)
                {
                    IsLevel = true;
                }
				// Ids are comma-joined and the trailing comma is trimmed, so "101" and "205"
				// become "101,205".
				IDs+=(ID+",");
				this.IDCount++;
				// Materials without an item_id node add nothing to items.
				if (OriginalJson["sword"][ID]["item_id"] == null)
					continue;
				var item = int.Parse(OriginalJson["sword"][ID]["item_id"].ToString());
				if (item > 0)
				{	
					if (this.items.ContainsKey(item))
					{
						var it=this.items;
						var itKey = item;
						it[itKey] = (it[itKey] + 1);   
					}
					else
					{
						this.items.Add(item,1);
					}
						
				}
			}
			IDs = IDs.Trim(new char[] {','});
			this.dic.Add("material_id", IDs);
            if (IsLevel)
            {
                // The mask is lifted so the popup can be used; dic is kept for ComposeActionStart.
                this.OpenCaveatPopup();
                SceneManager.Instance.Mask.SetActive(false);
                return;
            }
            this.SetDisableStartButton();
			//バックキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			// An empty callback makes back do nothing while the compose runs.
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(delegate(){});

			this.StartCoroutine(this.ComposeAction());
		}

		/// <summary>
		/// Posts the compose and credits items, resets totals, and reloads "/composition". It then
		/// plays the effect, waits for the animation to return to Idle, and redraws the preview
		/// from the new base stats.
		/// </summary>
		IEnumerator ComposeAction()
		{
			SceneManager.Instance.Mask.SetActive(true);

			this.toukenAppServerRequest = new ToukenAppServerRequest(this);

			yield return StartCoroutine(this.toukenAppServerRequest.api("/composition/compose", this.dic, false));
			var JsonCompose = this.toukenAppServerRequest.getReceiveJsonData();
			foreach (var i in items.Keys)
			{
				var item = ConfManager.Instance.PlayerData.item;
				// Each attached item id adds its tally to the player's stock, for example item 7
				// gains 2.
				item[i] = item[i] + items[i];
			}
			//リセット
			this.AttackUp = 0;
			this.DefUp = 0;
			this.MobileUp = 0;
			this.BackUp = 0;

			//アビリティ取得+セットにもってく
			this.toukenAppServerRequest = new ToukenAppServerRequest(this);
			yield return StartCoroutine(this.toukenAppServerRequest.api("/composition", null, true));
			this.OriginalJson = this.toukenAppServerRequest.getReceiveJsonData();
			var json_text = API.ForgeData.ConvJsonText(this.toukenAppServerRequest.getReceiveJsonText());
			// Here OriginalJson ends as the converted parse, the reverse of the order in
			// Initialize.
			this.OriginalJson = LitJson.JsonMapper.ToObject(json_text);

			API.Composition composition = LitJson.JsonMapper.ToObject<API.Composition>(this.OriginalJson.ToJson());
			this.CompositionData.Composition = composition;
			this.EquipData = this.OriginalJson["equip"];

			// The composed sword id picks the character image, prefab and voice used by the
			// effect.
			int sword_id = int.Parse(JsonCompose["sword"]["sword_id"].ToString());
			yield return this.StartCoroutine(this.BundleLoad(sword_id));

			SoundManager.Instance.BGMFadeOut();
			this.Effect.GetComponent<Animator>().SetTrigger("Start"+this.IDCount.ToString());
			this.GetComponent<Animator>().SetBool("Idle", false);
			this.GetComponent<Animator>().SetBool("Effect", true);
			// リストを削除可能に戻す
			for (int i = 0; i < this.SelectedPartnerSerialIds.Length;i++)
			{
				this.DiscardList.Add(this.SelectedPartnerSerialIds[i]);
				this.SelectedPartnerSerialIds[i] = null;
			}
			// Must be set before ResetList redraws rows, so the base row picks up its new stats.
			this.isComposit = true;
			this.ResetList();
			// EffctEnd sets Idle back to true when the effect finishes.
			while (!this.GetComponent<Animator>().GetBool("Idle"))
			{
				yield return 0;
			}

			foreach (var Select in this.SelectContents)
			{
				Select.SetActive(false);
			}

			SoundManager.Instance.BGMFadeIn();
			this.DisableUpParam();
			// Totals are now zero, so the preview shows the base sword's new values with no
			// increase.
			this.UpdatePartnerParameter(this.MyPartnerSerialId);
			SceneManager.Instance.Mask.SetActive(false);
			//バックキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.CloseToukenSelect);
		}

		/// <summary>
		/// Ends the ComposeAction wait loop.
		/// </summary>
		public void EffctEnd()
		{
			this.GetComponent<Animator>().SetBool("Idle", true);
		}

		/// <summary>
		/// Loads the sword's image, prefab and voice, and builds a fresh effect on ScreenCanvas
		/// with the character mounted in mCharObj.
		/// </summary>
		IEnumerator BundleLoad(int swordId)
		{
			string sword_path = AssetPathUtil.GetSwordSpritePath(swordId) + "Talk/" + AssetPathUtil.toPadLeft(swordId) + "_Normal.png";
			string swordPrefabPath = AssetPathUtil.GetSwordPrefabPath(swordId) + "Common/Normal.prefab";
			string swordVoicePath = VoicePathUtil.GetVoicePath("Composition", swordId, 22);
			var BundleList = new List<string>();
			BundleList.Add(sword_path);
			BundleList.Add(swordPrefabPath);
			BundleList.Add(swordVoicePath);

			var Assets = new Dictionary<string, UnityEngine.Object>();
			yield return this.StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));
			var SwordAsset = Assets[sword_path] as Sprite;
			GameObject sword_prefab = Instantiate(Assets[swordPrefabPath] as GameObject) as GameObject;
			
			sword_prefab.gameObject.GetComponent<Image>().sprite = SwordAsset;
			// Kept inactive until it has its sprite and its parent inside the effect.
			sword_prefab.SetActive(false);

			this.Effect = InstantiatePrefabToCanvas(this.EffectComposition, ScreenCanvas);
			this.Effect.GetComponent<CompositionEffect>().ScriptObj = this.gameObject;
			sword_prefab.transform.SetParent(this.Effect.GetComponent<CompositionEffect>().mCharObj.transform, false);
			sword_prefab.SetActive(true);
			this.Effect.GetComponent<CompositionEffect>().voice = Assets[swordVoicePath] as AudioClip;
		}

		/// <summary>
		/// Rebuilds the typed data from OriginalJson and redraws the preview for the given serial
		/// id.
		/// </summary>
		void UpdatePartnerParameter(string sword_serial_id)
		{
			//アビリティ取得+セットにもってく
			var json_text = API.ForgeData.ConvJsonText(this.OriginalJson.ToJson());
			var originData = LitJson.JsonMapper.ToObject(json_text);
			API.Composition composition = LitJson.JsonMapper.ToObject<API.Composition>(originData.ToJson());
			SetUpParam(composition.sword[sword_serial_id]);
		}

		/// <summary>
		/// Keeps the prefab's own scale and anchored position across SetParent, which would
		/// otherwise let the parent alter them.
		/// </summary>
		GameObject InstantiatePrefabToCanvas(GameObject prefab, GameObject Parent)
		{
			GameObject instanceObject = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
			Vector3 scale = instanceObject.transform.localScale;
			Vector2 pos = instanceObject.GetComponent<RectTransform>().anchoredPosition;
			instanceObject.transform.SetParent(Parent.transform, false);
			instanceObject.transform.localScale = scale;
			instanceObject.GetComponent<RectTransform>().anchoredPosition = pos;
			return instanceObject;
		}
		
		/// <summary>
		/// The Toggle, the TabEvent and the Animator state are always switched together so the
		/// button looks the way it acts.
		/// </summary>
		void SetActiveStartButton()
		{
            StartButton.GetComponent<Toggle>().interactable = true;
            StartButton.GetComponent<TabEvent>().interactable = true;
			StartButton.GetComponent<Animator>().SetTrigger("Normal");
		}

		void SetDisableStartButton()
		{
			StartButton.GetComponent<Animator>().SetTrigger("Disabled");
			StartButton.GetComponent<TabEvent>().interactable = false;
            StartButton.GetComponent<Toggle>().interactable = false;
		}

		/// <summary>
		/// Flips every row in all three columns between Status1 and Status2.
		/// </summary>
		public void SwitchStatus()
		{
			PlaySE();
			for (int i = 0; i < 3; i++)
			{
				foreach (Transform child in this.GetComponent<CompositionScript>().MainBoardPlayerContents[i].transform)
				{
					if (child.gameObject.GetComponent<NodeContent>().Status1.activeSelf)
					{
						child.gameObject.GetComponent<NodeContent>().Status1.SetActive(false);
						child.gameObject.GetComponent<NodeContent>().Status2.SetActive(true);
					}
					else
					{
						child.gameObject.GetComponent<NodeContent>().Status1.SetActive(true);
						child.gameObject.GetComponent<NodeContent>().Status2.SetActive(false);
					}
				}
			}
			return;
		}

		/// <summary>
		/// Adds the selection totals to the base stats, writes the current values, then lets
		/// SetParameter choose the max, up or current label for each stat, in the order atk, back,
		/// def, mobile.
		/// </summary>
		void SetUpParam(API.Composition.SwordClass SwordData)
		{
			int atk = int.Parse(SwordData.atk) + AttackUp;
			int back = int.Parse(SwordData.back) + BackUp;
			int def = int.Parse(SwordData.def) + DefUp;
			int mobile = int.Parse(SwordData.mobile) + MobileUp;
			
			//現在値設定							
			PartnerObject.GetComponent<Partner>().NowAttack.GetComponent<UnityEngine.UI.Text>().text = SwordData.atk.ToString();
			PartnerObject.GetComponent<Partner>().NowForce.GetComponent<UnityEngine.UI.Text>().text = SwordData.back.ToString();
			PartnerObject.GetComponent<Partner>().NowLeader.GetComponent<UnityEngine.UI.Text>().text = SwordData.def.ToString();
			PartnerObject.GetComponent<Partner>().NowManeuver.GetComponent<UnityEngine.UI.Text>().text = SwordData.mobile.ToString();
			
			//available値設定
			bool noselect = this.SelectedPartnerSerialIds.All(x => x == null);
			SetParameter(atk, 0, noselect, SwordData);	//攻撃
			SetParameter(back, 1, noselect, SwordData);
			SetParameter(def, 2, noselect, SwordData);	//統率
			SetParameter(mobile, 3, noselect, SwordData);	//機動
			SoundManager.Instance.BGMMute = false;
		}

		/// <summary>
		/// The type must be 0–3; any other value leaves the strings null and int.Parse throws. For
		/// atk "100" with atk_up "20", a sum of 125 is at least 120, so the max label shows "100".
		/// A sum of 110 shows the current label and, when selected, an up label of "110".
		/// </summary>
		void SetParameter(int sum, int type, bool noselect, API.Composition.SwordClass SwordData)
		{
			string _defaultVal = null;
			string _upVal = null;
			GameObject _max = null;
			GameObject _up = null;
			GameObject _noup = null;
			Partner _partner = this.PartnerObject.GetComponent<Partner>();
			switch(type)
			{
				case 0: /*Attack*/
					_defaultVal = SwordData.atk;
					_upVal = SwordData.atk_up;
					_max = _partner.MaxAttack;
					_up = _partner.UpAttack;
					_noup = _partner.NowAttack;
					break;
				case 1:/*Force*/
					_defaultVal = SwordData.back;
					_upVal = SwordData.back_up;
					_max = _partner.MaxForce;
					_up = _partner.UpForce;
					_noup = _partner.NowForce;
					break;
				case 2:/*Leader*/
					_defaultVal = SwordData.def;
					_upVal = SwordData.def_up;
					_max = _partner.MaxLeader;
					_up = _partner.UpLeader;
					_noup = _partner.NowLeader;
					break;
				case 3:/*Maneuver*/
					_defaultVal = SwordData.mobile;
					_upVal = SwordData.mobile_up;
					_max = _partner.MaxManeuver;
					_up = _partner.UpManeuver;
					_noup = _partner.NowManeuver;
					break;
			}
			// With nothing selected and an up value of "0", the sum already meets the cap, so max
			// is shown.
			if (sum >= (int.Parse(_defaultVal) + int.Parse(_upVal)))
			{
				_max.GetComponent<UnityEngine.UI.Text>().text = _defaultVal;
				_max.SetActive(true);
				_up.SetActive(false);
				_noup.SetActive(false);
			}
			else
			{
				_max.SetActive(false);
				_noup.SetActive(true);
				if (noselect)
				{
					_up.SetActive(false);
				}
				else
				{
					_up.SetActive(true);
					_up.GetComponent<UnityEngine.UI.Text>().text = sum.ToString();	
				}
			}
		}

		void ActivateUpParam()
		{
			PartnerObject.GetComponent<Partner>().UpAttack.SetActive(true);
			PartnerObject.GetComponent<Partner>().UpForce.SetActive(true);
			PartnerObject.GetComponent<Partner>().UpLeader.SetActive(true);
			PartnerObject.GetComponent<Partner>().UpManeuver.SetActive(true);
		}

		void DisableUpParam()
		{
			PartnerObject.GetComponent<Partner>().UpAttack.SetActive(false);
			PartnerObject.GetComponent<Partner>().UpForce.SetActive(false);
			PartnerObject.GetComponent<Partner>().UpLeader.SetActive(false);
			PartnerObject.GetComponent<Partner>().UpManeuver.SetActive(false);
		}

		/// <summary>
		/// Clears the base sword and hides the slots, then closes both panels, which also resets
		/// totals and slot ids.
		/// </summary>
		public void SetDefaultView()
		{
			SelectedPartnerSerialIds.Select(x => x = null);
			this.MyPartnerSerialId = null;

			foreach (var SelectObj in this.SelectContents)
			{
				if (SelectObj != null){
					SelectObj.SetActive(false);
				}
			}
			this.CloseToukenSelectPartner();
			this.CloseToukenSelect();
		}

		/// <summary>
		/// 刀剣足切りJson
		/// </summary>
		void RemoveNoNeedItem(API.Composition original, API.Composition composition)
		{
			foreach (var party_key in original.party.Keys)
			{
				foreach (var slot_key in original.party[party_key].slot.Keys)
				{
					if (original.party[party_key].slot[slot_key].serial_id != null)
					{
						PartySerialIds.Add(original.party[party_key].slot[slot_key].serial_id);
					}
				}
			}
			foreach (var key in original.sword.Keys)
			{
				if (PartySerialIds.Contains(original.sword[key].serial_id))
				{
					composition.sword.Remove(key);
				}//合成と付け替えしているものはいかない
				else if (SelectedPartnerSerialIds.Contains(original.sword[key].serial_id))
				{
					composition.sword.Remove(key);
				}//付け替えと合成を選択しているものはいかない
				else if (MyPartnerSerialId == original.sword[key].serial_id)
				{
					composition.sword.Remove(key);
				}//Discardしたものはいかない
				else if (DiscardList.Contains(original.sword[key].serial_id))
				{
					composition.sword.Remove(key);
				}
				//プロテクトしているものはいかない
				else if (original.sword[key].protect == "1")
				{
					composition.sword.Remove(key);
				}
				//削除済み・修行中・演練場中のものはいかない
				else if (original.sword[key].status != "0")
				{
					composition.sword.Remove(key);
				}
				//常設出陣している刀剣はいかない
				else if (this.CheckDutySerialId(original, int.Parse(original.sword[key].serial_id)))
				{
					composition.sword.Remove(key);
				}
			}
			return;
		}

		/// <summary>
		/// Checks all six duty ids; null ids are skipped, and any match returns true.
		/// </summary>
		bool CheckDutySerialId(API.Composition original, int serial_id)
		{
			bool isExist = false;
			if (original.duty.horse_id1 != null && int.Parse(original.duty.horse_id1) == serial_id) {
				isExist = true;
			}
			if (original.duty.horse_id2 != null && int.Parse(original.duty.horse_id2) == serial_id) {
				isExist = true;
			}
			if (original.duty.field_id1 != null && int.Parse(original.duty.field_id1) == serial_id) {
				isExist = true;
			}
			if (original.duty.field_id2 != null && int.Parse(original.duty.field_id2) == serial_id) {
				isExist = true;
			}
			if (original.duty.bout_id1 != null && int.Parse(original.duty.bout_id1) == serial_id) {
				isExist = true;
			}
			if (original.duty.bout_id2 != null && int.Parse(original.duty.bout_id2) == serial_id) {
				isExist = true;
			}
			return isExist;
		}

		/// <summary>
		/// Parses the same text twice so one copy can be pruned while the other is read; the pruned
		/// copy goes back to JsonData for InitData.
		/// </summary>
		LitJson.JsonData ModulateJsonData()
		{
			var json_text = API.ForgeData.ConvJsonText(this.OriginalJson.ToJson());
			var originData = LitJson.JsonMapper.ToObject(json_text);
			API.Composition composition = LitJson.JsonMapper.ToObject<API.Composition>(originData.ToJson());
			API.Composition composition2 = LitJson.JsonMapper.ToObject<API.Composition>(originData.ToJson());
			this.RemoveNoNeedItem(composition, composition2);
			LitJson.JsonData JsonData = LitJson.JsonMapper.ToObject(LitJson.JsonMapper.ToJson(composition2));
			return JsonData;
		}

		/// <summary>
		/// list1 holds every sword's serial id and list2 only the ids that survive
		/// RemoveNoNeedItem; both follow the dictionary's key order.
		/// </summary>
		List<List<string>> ModulateIDList()
		{
			var json_text = API.ForgeData.ConvJsonText(this.OriginalJson.ToJson());
			var originData = LitJson.JsonMapper.ToObject(json_text);
			API.Composition composition = LitJson.JsonMapper.ToObject<API.Composition>(originData.ToJson());
			API.Composition composition2 = LitJson.JsonMapper.ToObject<API.Composition>(originData.ToJson());
			this.RemoveNoNeedItem(composition, composition2);

            var list2 = new List<string>();
            foreach (var key in composition2.sword.Keys)
			{
				list2.Add(composition2.sword[key].serial_id);
			}
            // 足きり前のリスト
			var list1 = new List<string>();
			foreach (var key in composition.sword.Keys)
			{
				list1.Add(composition.sword[key].serial_id);
			}
			var list = new List<List<string>>();
			list.Add(list1);
			list.Add(list2);
			return list;
		}

		/// <summary>
		/// Fades alpha from 1 to 0 over one second; iTween calls the handlers by name, so the
		/// method names must match the strings.
		/// </summary>
		public void WhiteFadeIn()
		{
			iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1,
			                                       "onupdate", "WhiteFadeHandler",
			                                       "oncomplete", "WhiteFadeComplete"));
		}

		void WhiteFadeHandler(float value)
		{
			Color c = WhiteFadeObj.GetComponent<Image>().color;
			c = new Color(c.r, c.g, c.b, value);
			WhiteFadeObj.GetComponent<Image>().color = c;
		}

		void WhiteFadeComplete()
		{
			WhiteFadeObj.SetActive(false);
		}

		/// <summary>
		/// Opens the material panel for slot SelectContentNum, then slides it from x 978 to -79 in
		/// 0.2 s.
		/// </summary>
		public void OpenToukenSelectPartner(int SelectContentNum)
		{
			if(this.isCanceled)
			{
				return;
			}
			this.ToukenSelectPartner.SetActive(true);
			this.PlaySE();
			// Cleared first, because RemoveNoNeedItem appends to it on every rebuild.
			this.PartySerialIds.Clear();
			this.NowSelectingContentNum = SelectContentNum;
			if (this.FirstFlag)
			{
				// The first open builds the list with default level and acquisition sorting; later
				// opens only refresh data and swap in the filtered ids.
				var jsonData = this.ModulateJsonData();
				this.PartnerPartyScrollContent.GetComponent<SwordScrollList>().InitData(jsonData);
				this.PartnerPartyScrollContent.GetComponent<SwordScrollList>().SetSortTypeLvBtn();
				this.PartnerPartyScrollContent.GetComponent<SwordScrollList>().SetSortTypeGetBtn();
				this.PartnerPartyScrollContent.GetComponent<SwordScrollList>().SortBtn();
				this.PartnerPartyScrollContent.GetComponent<SwordScrollList>().SetPageSwordInfo();
			}
			else
			{
                var list = this.ModulateIDList();
                this.PartnerPartyScrollContent.GetComponent<SwordScrollList>().UpdateData(this.OriginalJson);
				this.PartnerPartyScrollContent.GetComponent<SwordScrollList>().SetIdList(list[1]);
				this.PartnerPartyScrollContent.GetComponent<SwordScrollList>().SetPageSwordInfo();
			}
			this.FirstFlag = false;
			this.ToukenSelectBackLayer02.SetActive(true);
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from", 978, 
				"to", -79, 
				"time", 0.2f, 
				"onupdate", "ToukenSelectPartnerUpdateHandler"
			}));

			//バックキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.CloseToukenSelectPartner);
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.PlayCancelSE);
		}

		/// <summary>
		/// ポップアップ表示
		/// </summary>
		public void OpenLeaveConfrimPopup(int RowNumber)
		{
			PlaySE();
			var key1 = this.GetComponent<SwordScrollList>().GetSelectSwordSerialId(RowNumber);
			var composition2 = this.CompositionData.Composition.sword[key1];
			var jsonData3 = LitJson.JsonMapper.ToObject(LitJson.JsonMapper.ToJson(composition2));
			var output = ScriptableObject.CreateInstance<TORVATRA.Game.Touken.Common.LeaveData>();
			output.swordID = int.Parse(jsonData3["sword_id"].ToString());
			output.serialID = int.Parse(key1.ToString());
			ConfUltimateEvolutionManager.Instance.selectLeaveData = output;

			// ポップアップ表示
			var popupManager = this.popup.GetComponent<PopUpManager>();
			popupManager.SetMainText(string.Format("刀剣男士を修行に旅立たせますか？\n※「はい」選択後も修行を中止できます"));
			popupManager.yesBtn.onClick.AddListener(this.LeaveConfrimOK);
			popupManager.noBtn.onClick.AddListener(this.PopupNoBtnClickHandler);
			popupManager.Visible(true, "YES_NO");

			// ハードキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.PopupNoBtnClickHandler);
		}



		/// <summary>
		/// Yes
		/// </summary>
		public void LeaveConfrimOK()
		{
			var popupManager = this.popup.GetComponent<PopUpManager>();
			popupManager.yesBtn.onClick.RemoveListener(this.LeaveConfrimOK);
			popupManager.noBtn.onClick.RemoveListener(this.PopupNoBtnClickHandler);
			PlaySE();
			SceneManager.Instance.Mask.SetActive(false);
			SceneManager.Instance.EnableUIView("LeaveSwordSelect", false);
			//バックキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		/// <summary>
		/// No
		/// </summary>
		public void LeaveConfrimCancel()
		{
			PlaySE();
			SceneManager.Instance.Mask.SetActive(true);
			this.LeavePopup.SetActive(false);
			//バックキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		/// <summary>
		/// Subtracts the slot sword's master-table increases from the totals and empties the slot;
		/// for example, an atk_up of 3 takes AttackUp from 8 to 5. When every slot is empty, the up
		/// labels and start button are turned off.
		/// </summary>
		public void CancelToukenSelectPartner(int SelectContentNum)
		{
			PlaySE();
			var key = SelectedPartnerSerialIds[SelectContentNum];
			var jsonData2 = LitJson.JsonMapper.ToObject(LitJson.JsonMapper.ToJson(this.CompositionData.Composition.sword[key]));
			var composition5 = this.CompositionData.Composition.sword[MyPartnerSerialId];

			TORVATRA.Game.Touken.Composition.SetChar instanceA = this.SelectContents[NowSelectingContentNum].GetComponent<SetChar>();
			int atkup = Master.SwordCompositionMasterTable.getData(int.Parse(jsonData2["sword_id"].ToString())).Atk_up;
			int backup = Master.SwordCompositionMasterTable.getData(int.Parse(jsonData2["sword_id"].ToString())).Back_up;
			int defup = Master.SwordCompositionMasterTable.getData(int.Parse(jsonData2["sword_id"].ToString())).Def_up;
			int mobileup = Master.SwordCompositionMasterTable.getData(int.Parse(jsonData2["sword_id"].ToString())).Mobile_up;
			this.AttackUp -= atkup;
			this.DefUp -= defup;
			this.MobileUp -= mobileup;
			this.BackUp -= backup;
			SelectedPartnerSerialIds[SelectContentNum] = null;
			this.SelectContents[SelectContentNum].SetActive(false);
			//未選択
			if (SelectedPartnerSerialIds.All(x => x == null))
			{
				SetUpParam(composition5);
				DisableUpParam();
				SetDisableStartButton();
			}
			else
			{
				SetUpParam(composition5);
			}
			return;
		}

		/// <summary>
		/// Moves only x; y stays as it is.
		/// </summary>
		void ToukenSelectPartnerUpdateHandler(float value)
		{
			Vector2 pos = this.ToukenSelectPartner.GetComponent<RectTransform>().anchoredPosition;
			pos = new Vector2(value, pos.y);
			this.ToukenSelectPartner.GetComponent<RectTransform>().anchoredPosition = pos;
			return;
		}

		/// <summary>
		/// Slides the material panel back to x 978 and hides it when done; back then closes the
		/// base panel.
		/// </summary>
		public void CloseToukenSelectPartner()
		{
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from", -79, 
				"to", 978, 
				"time", 0.2f, 
				"onupdate", "ToukenSelectPartnerUpdateHandler", 
				"oncomplete", "CloseToukenSelectPartnerCompleteHandler"
			}));

			//バックキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.CloseToukenSelect);
		}

		void CloseToukenSelectPartnerCompleteHandler()
		{
			this.ToukenSelectBackLayer02.SetActive(false);
			this.ToukenSelectPartner.SetActive(false);
			return;
		}

		/// <summary>
		/// Fills slot NowSelectingContentNum with the picked material and adds its increases to the
		/// totals. It then labels the slot, refreshes the preview, enables start and slides the
		/// panel out.
		/// </summary>
		public void DecideToukenSelectPartner(int SelectedPartnerListNum)
		{
			this.SelectContents[NowSelectingContentNum].SetActive(true);
			var key = PartnerPartyScrollContent.GetComponent<SwordScrollList>().GetSelectSwordSerialId(SelectedPartnerListNum);
			this.SelectedPartnerSerialIds[NowSelectingContentNum] = key;
			var composition2 = this.CompositionData.Composition.sword[key];
			LitJson.JsonData jsonData3 = LitJson.JsonMapper.ToObject(LitJson.JsonMapper.ToJson(composition2));
			int num = this.ReturnPartyNo(key);
			// A party member's card gets that party's status in place of the party number; -1
			// passes through unchanged.
			if (num > 0)
			{
				num = int.Parse(this.CompositionData.Composition.party[num.ToString()].status);
			}
			this.GetComponent<SwordScrollList>().mSwordInfo.SetSwordInfo(this.SelectContents[NowSelectingContentNum], num, jsonData3, this.EquipData, true);
			TORVATRA.Game.Touken.Composition.SetChar setChar = this.SelectContents[NowSelectingContentNum].GetComponent<SetChar>();
			int atk = Master.SwordCompositionMasterTable.getData(int.Parse(jsonData3["sword_id"].ToString())).Atk_up;
			int back = Master.SwordCompositionMasterTable.getData(int.Parse(jsonData3["sword_id"].ToString())).Back_up;
			int def = Master.SwordCompositionMasterTable.getData(int.Parse(jsonData3["sword_id"].ToString())).Def_up;
			int mobile = Master.SwordCompositionMasterTable.getData(int.Parse(jsonData3["sword_id"].ToString())).Mobile_up;
			this.AttackUp += atk;
			this.DefUp += def;
			this.MobileUp += mobile;
			this.BackUp += back;
			setChar.AttackUp.GetComponent<UnityEngine.UI.Text>().text = "+" + atk;
			setChar.ForceUp.GetComponent<UnityEngine.UI.Text>().text = "+" + back;
			setChar.LeaderUp.GetComponent<UnityEngine.UI.Text>().text = "+" + def;
			setChar.ManeuverUp.GetComponent<UnityEngine.UI.Text>().text = "+" + mobile;

			API.Composition.SwordClass composition3 = this.CompositionData.Composition.sword[MyPartnerSerialId];
			this.SetUpParam(composition3);
			this.ActivateUpParam();
			this.SetActiveStartButton();
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			                                            {
				"from", -79, 
				"to", 978, 
				"time", 0.2f, 
				"onupdate", "ToukenSelectPartnerUpdateHandler", 
				"oncomplete", "CloseToukenSelectPartnerCompleteHandler"
			}));

			//バックキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.CloseToukenSelect);
		}

		/// <summary>
		/// Makes the row's sword the base, draws its card and preview, and slides the panel from x
		/// 1111 to 49.
		/// </summary>
		public void OpenToukenSelect(int RowNumber)
		{
			this.mainBoard.SetActive(false);
			this.PlaySE();
			this.ToukenSelectBackLayer01.SetActive(true);
			this.ToukenSelect.SetActive(true);
			this.MyPartnerSerialId = this.GetComponent<SwordScrollList>().GetSelectSwordSerialId(RowNumber);
			LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(LitJson.JsonMapper.ToJson(this.CompositionData.Composition.sword[this.MyPartnerSerialId]));
			int num = this.ReturnPartyNo(this.MyPartnerSerialId);
			if (num > 0)
			{
				num = int.Parse(this.CompositionData.Composition.party[num.ToString()].status);
			}
			this.GetComponent<SwordScrollList>().mSwordInfo.SetSwordInfo(this.PartnerObject, num, jsonData, this.EquipData, true);
			API.Composition.SwordClass composition = this.CompositionData.Composition.sword[this.MyPartnerSerialId];
			this.SetUpParam(composition);
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from", 1111, 
				"to", 49, 
				"time", 0.2f, 
				"onupdate", "ToukenSelectUpdateHandler"
			}));
			//バックキー
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.CloseToukenSelect);
		}
		
		void ToukenSelectUpdateHandler(float value)
		{
			Vector2 pos = this.ToukenSelect.GetComponent<RectTransform>().anchoredPosition;
			pos = new Vector2(value, pos.y);
			this.ToukenSelect.GetComponent<RectTransform>().anchoredPosition = pos;
			return;
		}

		/// <summary>
		/// Sets isCanceled, clears totals and slots, and slides the base panel out;
		/// CloseToukenSelectCompleteHandler later hides it and clears the flag.
		/// </summary>
		public void CloseToukenSelect()
		{
            mainBoard.SetActive(true);
            isCanceled = true;
			this.PlayCancelSE();
			this.AttackUp = 0;
			this.DefUp = 0;
			this.MobileUp = 0;
			this.BackUp = 0;
			foreach (var SelectObj in this.SelectContents)
			{
				if (SelectObj != null){
					SelectObj.SetActive(false);
				}
			}
			for(int i=0;i<this.SelectedPartnerSerialIds.Length;i++)
			{
				this.SelectedPartnerSerialIds[i]=null;
			}
			

			//未選択の値をデフォルトに戻していない
			if (this.SelectedPartnerSerialIds.All(x => x==null))
			{
				this.DisableUpParam();
				this.SetDisableStartButton();
			}
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from", 49, 
				"to", 1111, 
				"time", 0.2f, 
				"onupdate", "ToukenSelectUpdateHandler", 
				"oncomplete", "CloseToukenSelectCompleteHandler"
			}));

			//バックキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		void CloseToukenSelectCompleteHandler()
		{
			this.ToukenSelectBackLayer01.SetActive(false);
			this.ToukenSelect.SetActive(false);
		    isCanceled = false;
        }

		/// <summary>
		/// Searches party keys "1" to "4" and slot keys "1" to "6", all of which must exist; an id
		/// in slot "3" of party "2" returns 2, and no match returns -1.
		/// </summary>
		public int ReturnPartyNo(string serial_id)
		{
			int partyNum = 1;
			for (int j = 1; j <= 4; j++)
			{
				for (int n = 1; n <= 6; n++)
				{
					if (CompositionData.Composition.party[partyNum.ToString()].slot[n.ToString()].serial_id == serial_id)
					{
						return partyNum;
					}
				}
				partyNum++;
			}

			return -1;
		}

		public void OpenPartnerSort()
		{
			this.PlaySE();
			this.PartnerSortPopup.SetActive(true);
			//バックキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.ClosePartnerSort);
		}

		/// <summary>
		/// Back then returns to closing the material panel.
		/// </summary>
		public void ClosePartnerSort()
		{
			this.PlaySE();
			this.PartnerSortPopup.SetActive(false);
			//バックキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.CloseToukenSelectPartner);
		}

		public void OpenMainSortPopup()
		{
			this.PlaySE();
			this.MainSortPopup.SetActive(true);
			//バックキー
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.CloseMainSortPopup);
		}
		
		public void CloseMainSortPopup()
		{
			this.PlaySE();
			this.MainSortPopup.SetActive(false);
			//バックキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		/// <summary>
		/// Back closes the caveat popup and also plays the SE.
		/// </summary>
		public void OpenCaveatPopup()
		{
			this.CaveatPopup.SetActive(true);
			//バックキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.CloseCaveatPopup);
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.PlaySE);
		}

		/// <summary>
		/// Yes on the caveat popup; composes with the dic built by StartButtonAction.
		/// </summary>
		public void ComposeActionStart()
		{
            this.SetDisableStartButton();
            SceneManager.Instance.Mask.SetActive(true);
			this.PlaySE();
			this.CaveatPopup.SetActive(false);
			StartCoroutine(this.ComposeAction());
		}
		
		/// <summary>
		/// Back then closes the base panel.
		/// </summary>
		public void CloseCaveatPopup()
		{
			CaveatPopup.SetActive(false);
			//バックキー
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.CloseToukenSelect);
		}

		/// <summary>
		/// These clips come from BundleLoad; until it finishes they hold the inspector values.
		/// </summary>
		public void PlaySE()
		{
			SoundManager.Instance.PlaySE(swr_se_003);
		}
		
		public void PlayCancelSE()
		{
			SoundManager.Instance.PlaySE(swr_se_002);
		}

		public void PlayPagerSE()
		{
			SoundManager.Instance.PlaySE(swr_se_004);
		}
	}
}
