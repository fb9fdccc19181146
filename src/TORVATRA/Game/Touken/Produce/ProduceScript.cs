/*
 * Runs a forging screen that creates equipment from four material amounts and disposes of selected
 * equipment, refreshing its state from the server after each action. Initialize fetches
 * "/produce", copies the returned resources into the shared PlayerData, builds the disposal grid,
 * loads audio and prefabs from asset bundles and then fades the screen in. A single forge posts
 * "/produce/start" and a ten-forge posts "/produce/continue". Each then refetches "/produce",
 * rebuilds the list and plays effects whose end handlers restore the buttons. Disposal collects
 * chosen slots in SelectList and posts their serial ids to "/equip/destroy", while a chosen
 * consumable is held in mUseSelectPict and sent as consumable_id.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Forge;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Tutorial;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Produce
{
	/// <summary>
	/// Screen component that reads ProduceScrollList, HeaderContentsManager, ToggleGroup and
	/// Animator from its own GameObject through GetComponent, so all four must sit on the same
	/// object. It also reaches the scene, sound, asset bundle and tutorial managers through their
	/// singletons.
	/// </summary>
	public class ProduceScript : TORVATRAMonoBehaviour
	{
		#region 素材

		/// <summary>
		/// Indices into material.mMaterialNum, the per-forge amounts the player has set. Every
		/// request dictionary and affordability check reads the four slots through these constants.
		/// </summary>
		public const int MATERIAL_TYPE_CHAR_   = 0;
		public const int MATERIAL_TYPE_STEEL_  = 1;
		public const int MATERIAL_TYPE_COOL_   = 2;
		public const int MATERIAL_TYPE_FILE_   = 3;
		/// <summary>
		/// Count of material slots, one past the highest index above.
		/// </summary>
		public const int MATERIAL_TYPE_NUM_    = 4;

		#endregion
		/// <summary>
		/// Keys into PlayerData.item for the four consumables. SetEmaByJson and BillPopOpenCheck
		/// map them to columns 0 to 3 of BillNum, BillObj, BillUseText and PopUpBillNum: FujiEmaID
		/// to 0 (Mountain), MatsuEmaID to 1 (Pine), TakeEmaID to 2 (Bamboo), UmeEmaID to 3 (Plum).
		/// </summary>
		private const int FujiEmaID = 4;
		private const int MatsuEmaID = 5;
		private const int TakeEmaID = 6;
		private const int UmeEmaID = 7;
		

		/// <summary>
		/// Replaced with a new instance before every API call, so after a coroutine yields on a
		/// request it reads the response of that same request from this field.
		/// </summary>
		private ToukenAppServerRequest ToukenAppServerRequest;
		[SerializeField] private GameObject  ScreenCanvas;

		/// <summary>
		/// Raw JsonData of the latest "/produce" response. ResetList reads its "sword" array, so
		/// each refetch must store it here before ResetList runs.
		/// </summary>
		private JsonData OriginalJson;
		private JsonData OriginalStart;
		/// <summary>
		/// Holds the latest "/equip/destroy" response as raw JsonData.
		/// </summary>
		private JsonData OriginalDestroy;

		/// <summary>
		/// Typed responses: Produce from "/produce", Start from a single forge, Continue from a
		/// ten-forge and Destroy from disposal. The effect builders read Start and Continue after
		/// the requests fill them.
		/// </summary>
		public ProduceData ProduceData;
		public PlayerData  PlayerData;

		[SerializeField] GameObject FujiEmaNum;
		[SerializeField] GameObject MatsuEmaNum;
		[SerializeField] GameObject TakeEmaNum;
		[SerializeField] GameObject UmeEmaNum;

		public GameObject CreateTab;
		public GameObject DestroyTab;
		[SerializeField] GameObject EffectPrefab;
		[SerializeField] GameObject Effect;	
		[SerializeField] Animator EffectAnimator;
		[SerializeField] GameObject CreateEquipmentContent;
		public GameObject ParticleContent;
		[SerializeField] Sprite[] EquipmentImages;
		[SerializeField] Sprite[] CubeImages;
		[SerializeField] Sprite[] TextImages;

		[SerializeField] public GameObject DisStartBtn;
		[SerializeField] GameObject BillPopOpenBtn;
		[SerializeField] GameObject BillPopObj;
		[SerializeField] GameObject TenEquipEffectPrefab;
        /// <summary>
        /// Ten effect instances for a ten-forge. Initialize allocates the array,
        /// StarTenCreateEffect fills it and TenCreateProduceFixEnd destroys its contents.
        /// </summary>
        [SerializeField] GameObject[] TenEquipEffect;
        [SerializeField] Animator[] TenEquipEffectAnimator;
        [SerializeField] GameObject CreateFrontEquipContent;
		[SerializeField] GameObject CreateBackEquipContent;
		public GameObject SuccessTextContent;
		public GameObject FailureTextContent;
		public GameObject ProduceVoiceObject;
		public GameObject ProduceEqContent;
		public GameObject EquipLabel;
		public Text EquipNameText;
		public AudioClip Voice;
		public AudioClip BGM;
		public AudioClip SelectSE;
		public AudioClip PagerSE;
		public AudioClip CreateSE;
		public AudioClip TenCreateSE;
		public GameObject tenCteateContent;
		public Toggle PlumBtnObj;
		public GameObject CreateSkipToggle;
		public Toggle PineBtnObj;
		public Toggle BambooBtnObj;
		public Toggle MountainBtnObj;
		public Toggle BillOutBtnObj;
		public Toggle PlumBuyBtnObj;
		public Toggle PineBuyBtnObj;
		public Toggle BambooBuyBtnObj;
		public Toggle MountainBuyBtnObj;
		/// <summary>
		/// Four entries each, indexed by consumable column 0 to 3. BillNum text shows the displayed
		/// count, and a BillNum with color 56,210,239 marks the column currently reserved for use.
		/// </summary>
		public GameObject[] BillObj = new GameObject[4];
		public Text[] BillNum = new Text[4];
		public Image BillUseBtnTextObj;
		public Sprite[] BillUseText = new Sprite[4];
		/// <summary>
		/// Item key of the chosen consumable as a string, or string.Empty when none is chosen. It
		/// is sent as consumable_id, and when it is not empty a single forge opens CheckBillPopup
		/// instead of starting the request.
		/// </summary>
		public string mUseSelectPict;

		public Sprite NotUseTextImage;
		public Text[] PopUpBillNum = new Text[4];

		public Text SuccessText;

		public GameObject ShopPopObj;
		public Toggle ShopPopCloseBtn;
		public Toggle ShopPopCloseLayer;

		/// <summary>
		/// EquipStatus objects chosen for disposal, in the order they were picked. ExecuteDestroy
		/// sends their serial ids, DestroyEquip waits on the first entry's animation, and ResetList
		/// clears the list.
		/// </summary>
		public List<GameObject> SelectList = new List<GameObject>();
		/// <summary>
		/// Slot position of the last disposal pick. SelectCreateTab cancels that one slot when
		/// leaving the disposal tab.
		/// </summary>
		private int SelectedEqPosNum;

		/// <summary>
		/// Each array lists the three equip ids of one equipment family in rank order. The effect
		/// builders test equip_id against each family's first id from GunSoldier down to
		/// StoneSoldier, then use the id's index in the triple (0 to 2) as the rank sprite index.
		/// </summary>
		private int[] StoneSoldier  = new int[3] { 1, 2, 3 };
		private int[] LanceSoldier  = new int[3] { 4, 5, 6 };
		private int[] LightSoldier  = new int[3] { 7, 8, 9 };
		private int[] HeavySoldier  = new int[3] { 10, 11, 12 };
		private int[] ShieldSoldier = new int[3] { 13, 14, 15 };
		private int[] LightRider    = new int[3] { 16, 17, 18 };
		private int[] HeavyRider    = new int[3] { 19, 20, 21 };
		private int[] EliteSoldier  = new int[3] { 22, 23, 24 };
		private int[] BowSoldier    = new int[3] { 25, 26, 27 };
		private int[] GunSoldier    = new int[3] { 28, 29, 30 };

		public GameObject FirstContent;
		public GameObject NodeContent1;
		public GameObject NodeContent2;
		public GameObject NodeContent3;

		private int charcoal = 50;
		private int steel    = 50;
		private int coolant  = 50;
		private int file     = 50;

		public TORVATRA.Game.Touken.Forge.ForgeMaterialFlick materialFlick;
		public TORVATRA.Game.Touken.Forge.ForgeMaterial material;
		public GameObject Panel;
		public GameObject AnimFixBtn;
		public GameObject TenCreateAnimFixBtn;
		public GameObject ProduceTutorialManager;

		public GameObject CheckPopup;
		public GameObject ShopButton;
		public GameObject CheckBillPopup;
		
		public CheckTutorial tutorial;

		public GameObject CreateStartButton;

		/// <summary>
		/// Static, so the value is not tied to this component instance. OnShopOpenBtn sets it to
		/// true just before it switches to the Shop UI view.
		/// </summary>
		public static bool convenientTool;
		/// <summary>
		/// Last seen page count of the scroll list. FixedUpdate compares against it to spot a
		/// change in the list.
		/// </summary>
		private int oldNodeCount;

		public GameObject tenEquipCreateBtn;
		public GameObject billContents;
		public GameObject TenCreatePopup;
		/// <summary>
		/// Set by CreateSkip. StarTenCreateEffect reads it for each item and clears it at the end
		/// of any item during which it was set.
		/// </summary>
		public bool skipFlag = false;

		bool isOneAct = false;
		/// <summary>
		/// True from the moment a ten-forge is requested until TenCreateProduceFixCheck or
		/// CloseCheckPopup clears it. While it is true, both ten-forge checks return false and
		/// FixedUpdate keeps the back key disabled.
		/// </summary>
		bool isTenAct = false;

		public GameObject ResultEqContent;
		/// <summary>
		/// Raised after the ten result panel closes; equipSortEndFlag follows once every "jump"
		/// trigger has fired and the final second has passed, and CreateEndFlash acts only then.
		/// </summary>
		public bool equipSortFlag;
		public bool equipSortEndFlag;
		
		void Awake()
		{
			// PlayerData is the shared ConfManager object, so the resource and item changes this
			// screen makes are seen by other screens.
			this.PlayerData = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
			this.GetComponent<ProduceScrollList>().mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;

			// StartCoroutine runs Initialize at once up to its first yield. By the next statement
			// the grid is built, the start buttons are checked against the cached resources and
			// the request object exists.
			StartCoroutine(this.Initialize());

			// In exam mode the ten-forge button and the consumable panel are hidden.
			if (ToukenAppServerRequest.examFlag) {
				tenEquipCreateBtn.SetActive(false);
				billContents.SetActive(false);
			}
	    }

		/// <summary>
		/// Runs every physics step and re-derives the button state there, so any interactable value
		/// set elsewhere for the ten-forge button lasts at most one step.
		/// </summary>
		void FixedUpdate() {
		   
			// During a ten-forge an empty back-key callback is installed again on every step, so
			// pressing back does nothing until isTenAct clears.
			if (isTenAct) {
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(() => {
					
				});
			}
			// A page-count change means the list was rebuilt. The disposal button is disabled and
			// the select toggles of the active page are re-enabled, and storing the new count
			// makes this run once per change.
			if (oldNodeCount != GetComponent<ProduceScrollList>().mScrollObject.NodeCount) {
				DisStartBtn.GetComponent<Toggle>().interactable = false;
				oldNodeCount = GetComponent<ProduceScrollList>().mScrollObject.NodeCount;
				this.ActiveSelectButton();
			}

			// Uses the chosen per-forge amounts times ten. For amounts of 100 charcoal and 50 of
			// each other material, at least 1000 charcoal and 500 of each other material are
			// required.
			if (this.canTenEquipCreate() == false) {
				tenEquipCreateBtn.GetComponent<Button>().interactable = false;
			} else {
				tenEquipCreateBtn.GetComponent<Button>().interactable = true;
			}
		}


		/// <summary>
		/// Builds five rows in each of the three page containers, each row holding a left and a
		/// right slot. Row r gets slot ids 2r and 2r+1, so every page uses ids 0 to 9, and the same
		/// id on the three pages refers to the same position.
		/// </summary>
		private void SetSelectEquipList()
		{
			int index = 0;
			// If the first container already has rows, the grid exists and nothing is added, so a
			// second call creates no duplicate rows.
			if (NodeContent1.transform.childCount != 0)
			{
				return;
			}
			for (int i = 0; i < 5; i++)
			{
				GameObject Node1 = this.InstantiatePrefabToCanvas(this.FirstContent, this.NodeContent1);
				GameObject Node2 = this.InstantiatePrefabToCanvas(this.FirstContent, this.NodeContent2);
				GameObject Node3 = this.InstantiatePrefabToCanvas(this.FirstContent, this.NodeContent3);

				var LeftIndex = index;
				this.SetLeftButtonEvent(Node1, LeftIndex);
				this.SetLeftButtonEvent(Node2, LeftIndex);
				this.SetLeftButtonEvent(Node3, LeftIndex);
				++index;

				var RightIndex = index;
				this.SetRightButtonEvent(Node1, RightIndex);
				this.SetRightButtonEvent(Node2, RightIndex);
				this.SetRightButtonEvent(Node3, RightIndex);
				++index;
				
			}
		}

		/// <summary>
		/// Wires one left slot to its id. The cancel toggle's onValueChanged ignores isOn, so
		/// switching it either way cancels the pick. The PointerClick trigger plays the select
		/// sound, which requires an EventTrigger component on the cancel button.
		/// </summary>
		private void SetLeftButtonEvent(GameObject Obj, int ButtonID)
		{
			Obj.GetComponent<Content>().LeftCancelBtn.onValueChanged.AddListener((bool isOn) => this.CancelSelectDestroy(ButtonID));
		 	UnityEngine.EventSystems.EventTrigger.Entry entry1 = new UnityEngine.EventSystems.EventTrigger.Entry();					// 新しく EventTrigger.Entry を作る	
			entry1.eventID = UnityEngine.EventSystems.EventTriggerType.PointerClick;											// トリガーを設定
			entry1.callback.AddListener((eventData) => { material.PlaySeSelect();});	// イベントトリガーが反応したときに実行するメソッドを登録
			Obj.GetComponent<Content>().LeftCancelBtn.GetComponent<UnityEngine.EventSystems.EventTrigger>().triggers.Add(entry1);

			// Placing every select toggle in this object's ToggleGroup lets at most one slot
			// across all pages be on. ReturnActiveNodeTagNum relies on that to find the active
			// page.
			Obj.GetComponent<Content>().LeftSelectBtn.group = this.GetComponent<ToggleGroup>();
			Obj.GetComponent<Content>().LeftSelectBtn.gameObject.GetComponent<SelectToggle>().ButtonId = ButtonID;
			Obj.GetComponent<Content>().LeftSelectBtn.gameObject.GetComponent<SelectToggle>().ProduceObject = this.gameObject;

			Obj.GetComponent<Content>().LeftEqPos.GetComponent<EquipStatus>().EqContent.GetComponent<EqContent>().ScriptObj = this.gameObject;
			Obj.GetComponent<Content>().LeftEqPos.GetComponent<EquipStatus>().EqPosNum = ButtonID;

		}

		/// <summary>
		/// Same wiring as SetLeftButtonEvent, applied to the right slot of a row.
		/// </summary>
		private void SetRightButtonEvent(GameObject Obj, int ButtonID)
		{
			Obj.GetComponent<Content>().RightCancelBtn.onValueChanged.AddListener((bool isOn) => this.CancelSelectDestroy(ButtonID));
			
			 UnityEngine.EventSystems.EventTrigger.Entry entry1 = new UnityEngine.EventSystems.EventTrigger.Entry();					// 新しく EventTrigger.Entry を作る	
			entry1.eventID = UnityEngine.EventSystems.EventTriggerType.PointerClick;											// トリガーを設定
			entry1.callback.AddListener((eventData) => { material.PlaySeSelect();});	// イベントトリガーが反応したときに実行するメソッドを登録
			Obj.GetComponent<Content>().RightCancelBtn.GetComponent<UnityEngine.EventSystems.EventTrigger>().triggers.Add(entry1);

			Obj.GetComponent<Content>().RightSelectBtn.group = this.GetComponent<ToggleGroup>();
			Obj.GetComponent<Content>().RightSelectBtn.gameObject.GetComponent<SelectToggle>().ButtonId = ButtonID;
			Obj.GetComponent<Content>().RightSelectBtn.gameObject.GetComponent<SelectToggle>().ProduceObject = this.gameObject;

			Obj.GetComponent<Content>().RightEqPos.GetComponent<EquipStatus>().EqContent.GetComponent<EqContent>().ScriptObj = this.gameObject;
			Obj.GetComponent<Content>().RightEqPos.GetComponent<EquipStatus>().EqPosNum = ButtonID;
		}
		
		/// <summary>
		/// Startup sequence. Each step depends on the one before it: the server data must be parsed
		/// before the resources, list and consumables are shown, and BundleLoad must finish before
		/// ReSetContentData plays the BGM clip it loads.
		/// </summary>
		IEnumerator Initialize()
		{
			this.SetSelectEquipList();
			// Both checks use PlayerData as it stood before this screen's request. They can only
			// disable the buttons; CheckCreateButtonInteractable sets the final state once fresh
			// resources arrive.
			this.DisableStartBtnByResources();
			this.DisableTenStartBtnByResources();

			// Created here and not in the inspector, so StarTenCreateEffect can fill ten slots.
			TenEquipEffect = new GameObject[10];

			this.ToukenAppServerRequest = new ToukenAppServerRequest(this);
			yield return StartCoroutine(ToukenAppServerRequest.api("/produce", null, true));

			this.OriginalJson = this.ToukenAppServerRequest.getReceiveJsonData();
			// The response text passes through ForgeData.ConvJsonText and is parsed again before
			// it is mapped to the typed Produce. The untouched JsonData is kept separately in
			// OriginalJson for the list.
			var json_text = ForgeData.ConvJsonText(this.ToukenAppServerRequest.getReceiveJsonText());
			var json_test = JsonMapper.ToObject(json_text);

			this.ProduceData.Produce = JsonMapper.ToObject<API.Produce>(json_test.ToJson());

			//ConfのResorceに反映
			this.PlayerData.charcoal = int.Parse(ProduceData.Produce.resource.charcoal);
			this.PlayerData.steel    = int.Parse(ProduceData.Produce.resource.steel);
			this.PlayerData.file     = int.Parse(ProduceData.Produce.resource.file);
			this.PlayerData.coolant  = int.Parse(ProduceData.Produce.resource.coolant);

			this.CheckCreateButtonInteractable();

			// Called with null here, while after a forge or disposal it receives the current
			// amounts.
			this.material.CheckMaterialNum(null);
			this.GetComponent<ProduceScrollList>().InitData(this.OriginalJson);
			this.GetComponent<ProduceScrollList>().mScrollObject.GetComponent<ListScroll>().UseBtUnLock();
			// Consumable toggles and counts come from PlayerData.item, which this file does not
			// refresh from the "/produce" response.
			this.SetEmaByJson();
			yield return StartCoroutine (this.BundleLoad());

			this.ReSetContentData();
		}

		/// <summary>
		/// Shows a use toggle or a buy toggle for each of the four consumable keys present in
		/// PlayerData.item, and adds up their counts. Only a total of zero changes the outer
		/// buttons: with counts {4: 2, 6: 0} the total is 2 and nothing changes, while with all
		/// counts zero the shop button appears and the popup button is hidden.
		/// </summary>
		private void SetEmaByJson()
		{
			var ColumnNum = 0;
			// Other item keys are ignored. Counts are read through ToString and int.Parse, so each
			// value must print as an integer.
			foreach(int key in PlayerData.item.Keys)
			{
				switch(key)
				{
					case FujiEmaID:
						SetEmaInfo(MountainBtnObj, MountainBuyBtnObj,key, 0);
						ColumnNum = ColumnNum + int.Parse(PlayerData.item[key].ToString());
						break;
					case MatsuEmaID:
						SetEmaInfo(PineBtnObj, PineBuyBtnObj,key, 1);
						ColumnNum = ColumnNum + int.Parse(PlayerData.item[key].ToString());
						break;
					case TakeEmaID:
						SetEmaInfo(BambooBtnObj, BambooBuyBtnObj,key, 2);
						ColumnNum = ColumnNum + int.Parse(PlayerData.item[key].ToString());
						break;
					case UmeEmaID:
						SetEmaInfo(PlumBtnObj, PlumBuyBtnObj,key, 3);
						ColumnNum = ColumnNum + int.Parse(PlayerData.item[key].ToString());
						break;
				}
			}
			
			if(ColumnNum == 0)
			{
				ShopButton.SetActive(true);	
				BillPopOpenBtn.SetActive(false);						
			}
		}

		/// <summary>
		/// A nonzero count shows the use toggle and writes the count into BillNum[num]. A zero
		/// count shows the buy toggle instead and leaves BillNum[num] text as it was.
		/// </summary>
		private void SetEmaInfo(Toggle BtnObj, Toggle BuyBtnObj,int key,int num)
		{
			var itemCount = PlayerData.item[key];
			if(int.Parse(itemCount.ToString()) != 0)
			{
				BtnObj.gameObject.SetActive(true);
				BuyBtnObj.gameObject.SetActive(false);
				BillNum[num].text = PlayerData.item[key].ToString();						
			}
			else
			{
				BtnObj.gameObject.SetActive(false);
				BuyBtnObj.gameObject.SetActive(true);
			}
		}

		// バンドルからアセット情報をロードする
		IEnumerator BundleLoad()
		{
			// Every path added here becomes a key in the Assets dictionary below, and the lookups
			// use the same string variables, so a path left out of the list fails its lookup with
			// KeyNotFoundException.
			List<string> BundleList = new List<string>();
			var swordVoicePath = VoicePathUtil.GetVoicePath("Produce", PlayerData.secretary, 14);
			var bgmPath = AssetPathUtil.GetBGMPath(2);
			var sePath1 = AssetPathUtil.GetSEPath(3, true);
			var sePath2 = AssetPathUtil.GetSEPath(4, true);
			var sePath3 = "Touken/Effects/Produce/ProduceSounds/ProduceSound.mp3";
			var sePath4 = "Touken/Effects/Produce/ProduceSounds/ContinuityCreate.mp3";

			List<string> HeaderPathList = this.GetComponent<HeaderContentsManager>().HeaderBundlePath();
			foreach(string Path in HeaderPathList)
			{
				BundleList.Add(Path);
			}

			var ProduceSelectTutorialPath = AssetPathUtil.GetTutorialPrefabPath("TutorialNaviProduceNewCanvas");
			// The tutorial canvas is loaded only while either the forge or the party tutorial is
			// incomplete. The same condition guards its lookup further down.
			if(!Tutorial.Tutorial.isCompelte((uint)PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_EQUIP_FORGE) || !Tutorial.Tutorial.isCompelte((uint)PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_PARTY))
			{
				BundleList.Add(ProduceSelectTutorialPath);
			}

			BundleList.Add("Touken/Prefabs/Effects/Forge/TouchAndFlickCircleL.prefab"); 

			BundleList.Add(swordVoicePath);
			BundleList.Add(bgmPath);
			BundleList.Add(sePath1);
			BundleList.Add(sePath2);
			BundleList.Add(sePath3);
			BundleList.Add(sePath4);

			//ロード丸を出す
			StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));

			var Assets = new Dictionary<string, UnityEngine.Object>();
			yield return StartCoroutine(
			SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

			// The as casts give null for an asset of another type, and a null clip then reaches
			// SoundManager when played.
			this.Voice   = Assets[swordVoicePath] as AudioClip;
			this.BGM     = Assets[bgmPath] as AudioClip;
			this.SelectSE = Assets[sePath1] as AudioClip;
			this.PagerSE = Assets[sePath2] as AudioClip;
			this.CreateSE = Assets[sePath3] as AudioClip;
			this.TenCreateSE = Assets[sePath4] as AudioClip;

			material.mSelectSe = SelectSE;

			var header = this.GetComponent<HeaderContentsManager>();
			header.Initialize(Assets);
			header.headerButton.SE = Assets[sePath1] as AudioClip;
			header.globalMenu.SE = Assets[sePath1] as AudioClip;

			this.material.mTouchAndFlickCirclePrefab = Assets["Touken/Prefabs/Effects/Forge/TouchAndFlickCircleL.prefab"] as GameObject;
			 
			// The flick circle is instanced under its anchor with worldPositionStays false, then
			// given the list's canvas camera and this material. It is handed to materialFlick,
			// which reaches it through mForgeFlick.
			this.material.mTouchAndFlickCircle = Instantiate(
				material.mTouchAndFlickCirclePrefab);
			material.mTouchAndFlickCircle.transform.SetParent(
				material.mTouchAndFlickCirclePos.transform, false);
			material.mTouchAndFlickCircle.GetComponent<ForgeTouchAndFlickCircle>().mCameraSpaceCanvasCamera = 
			GetComponent<ProduceScrollList>().mScrollObject.CanvasCamera;  
			material.mTouchAndFlickCircle.GetComponent<ForgeTouchAndFlickCircle>().mForgeMaterial = 
			material;
			materialFlick.mForgeFlick = 
			material.mTouchAndFlickCircle.GetComponent<ForgeTouchAndFlickCircle>();

			if(!Tutorial.Tutorial.isCompelte((uint)PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_EQUIP_FORGE) || !Tutorial.Tutorial.isCompelte((uint)PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_PARTY))
			{
				// A canvas already held by TutorialManager is kept, and Initialize is not called a
				// second time.
				if(SingletonMonoBehaviour<TutorialManager>.Instance.canvasObject == null)
				{
					SingletonMonoBehaviour<TutorialManager>.Instance.canvasObject = Assets[ProduceSelectTutorialPath] as GameObject;
					SingletonMonoBehaviour<TutorialManager>.Instance.Initialize();					
				}
			}
		}

		/// <summary>
		/// Last startup step: clears the loading logo, starts the loaded BGM, initialises the
		/// material panel, refreshes the header, re-evaluates the buttons, fades in and sets the
		/// Idle trigger.
		/// </summary>
		private void ReSetContentData()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogoFlag = false;
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(this.BGM);
			this.material.Initialize();
			this.GetComponent<HeaderContentsManager>().UpdateContents();
			this.CheckCreateButtonInteractable();
			SingletonMonoBehaviour<SceneManager>.Instance.FadeIn(null, "FadeFlag");
			this.GetComponent<Animator>().SetTrigger("Idle");
		}

		/// <summary>
		/// Sets both forge buttons from PlayerData. When a single forge is not affordable it also
		/// installs an empty back-key callback, so back does nothing in that state.
		/// </summary>
		private void CheckCreateButtonInteractable()
		{
			if(this.CanCreate() == false)
			{
				this.CreateStartButton.GetComponent<Button>().interactable = false;
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(() => {

				});
				
			}
			else
			{
				this.CreateStartButton.GetComponent<Button>().interactable = true;
			}

			if(this.CanCreateTen() == false)
			{
				this.tenEquipCreateBtn.GetComponent<Button>().interactable = false;
			}
			else
			{
				this.tenEquipCreateBtn.GetComponent<Button>().interactable = true;
			}
		}

		/// <summary>
		/// A single forge needs at least 50 of each resource. The amounts actually chosen do not
		/// enter this check.
		/// </summary>
		private bool CanCreate()
		{
			var ret = true;
			if(this.PlayerData.charcoal < 50){ret = false;}
			if(this.PlayerData.steel < 50){ret = false;}
			if(this.PlayerData.coolant < 50){ret = false;}
			if(this.PlayerData.file < 50){ret = false;}
			
			return ret;
		}

		/// <summary>
		/// Returns false during a ten-forge, otherwise requires at least 500 of each resource.
		/// FixedUpdate overrides this result on its next step with canTenEquipCreate.
		/// </summary>
		private bool CanCreateTen()
		{
			if (isTenAct) { return false;}

			if(this.PlayerData.charcoal < 500){return false;}
			if(this.PlayerData.steel < 500){return false;}
			if(this.PlayerData.coolant < 500){return false;}
			if(this.PlayerData.file < 500){return false;}

			return true;
		}

		/// <summary>
		/// Builds each required total as chosen amount times ten, going through string and back.
		/// Amounts of 60, 50, 50 and 50 need 600 charcoal and 500 of each other resource.
		/// </summary>
		private bool canTenEquipCreate()
		{
			if (isTenAct) { return false;}

			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("charcoal", material.mMaterialNum[MATERIAL_TYPE_CHAR_].ToString() );
			dic.Add("steel", material.mMaterialNum[MATERIAL_TYPE_STEEL_].ToString() );
			dic.Add("coolant", material.mMaterialNum[MATERIAL_TYPE_COOL_].ToString() );
			dic.Add("file", material.mMaterialNum[MATERIAL_TYPE_FILE_].ToString() );

			if(this.PlayerData.charcoal < int.Parse(dic["charcoal"])*10){return false;}
			if(this.PlayerData.steel < int.Parse(dic["steel"]) * 10){return false;}
			if(this.PlayerData.coolant < int.Parse(dic["coolant"]) * 10){return false;}
			if(this.PlayerData.file < int.Parse(dic["file"]) * 10){return false;}

			return true;
		}

		/// <summary>
		/// Parses four amount strings and requires each to be at least 50. The bill argument takes
		/// no part, and a non-numeric string makes int.Parse throw.
		/// </summary>
		private bool _canCreate(string bill, string charcoal, string steel, string coolant, string file)
		{
			bool ret = true;
			if(int.Parse(charcoal) < 50){ret = false;}
			if(int.Parse(steel) < 50){ret = false;}
			if(int.Parse(coolant) < 50){ret = false;}
			if(int.Parse(file) < 50){ret = false;}
			return ret;
		}

		/// <summary>
		/// Multiplies each parsed amount by ten before comparing with 500, which gives the same
		/// threshold as parsing and comparing with 50: "49" gives 490 and fails, "50" gives 500 and
		/// passes.
		/// </summary>
		private bool _canTenCreate(string bill, string charcoal, string steel, string coolant, string file)
		{
			bool ret = true;
			if(int.Parse(charcoal) * 10 < 500){ret = false;}
			if(int.Parse(steel) * 10 < 500){ret = false;}
			if(int.Parse(coolant) * 10 < 500){ret = false;}
			if(int.Parse(file) * 10 < 500){ret = false;}
			return ret;
		}

		/// <summary>
		/// Leaving the disposal tab cancels the pick at SelectedEqPosNum only, then re-enables the
		/// select toggles of the active page.
		/// </summary>
		public void SelectCreateTab()
		{
			this.CreateTab.SetActive(true);
			this.DestroyTab.SetActive(false);
			this.CancelSelectDestroy(this.SelectedEqPosNum);
			this.ActiveSelectButton();
			this.PlaySelectionSE();
		}

		public void SelectDestroyTab()
		{
			// Storing the current page count first keeps FixedUpdate from treating the tab switch
			// as a list change.
			oldNodeCount = GetComponent<ProduceScrollList>().mScrollObject.NodeCount;
			
			this.DestroyTab.SetActive(true);
			this.CreateTab.SetActive(false);
			this.ResetSelectEquip();
			this.DisStartBtn.GetComponent<Toggle>().interactable = false;
			this.PlaySelectionSE();
		}
		
		/// <summary>
		/// Returns at once when the start button is not interactable. The back key is disabled
		/// before the count check, and OpenCheckPopup then replaces that callback.
		/// </summary>
		public void CreateEquipmentAction()
		{
			if (!CreateStartButton.GetComponent<Button>().interactable) { return; }

			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(() => {

			});
			int i = 0;
			// Counts owned equipment whose master Type is not 100 and compares it with max_equip.
			// With max_equip 100, 99 counted items let the forge go ahead, while 100 opens the
			// limit popup.
			foreach(string key in this.ProduceData.Produce.equip.Keys){
				if (EquipMasterTable.getData(int.Parse(this.ProduceData.Produce.equip[key].equip_id)).Type != 100) {
					i += 1;
				}
			}
			if(this.PlayerData.max_equip > i){
				this.PlaySelectionSE();
				StartCoroutine(_CreateEquipmentCoroutine());
			} else {
				OpenCheckPopup();
			}
		}

		public void CreateTenEquipmentAction()
		{
			// isTenAct is set before the capacity check. On the popup path it stays set until
			// CloseCheckPopup clears it.
			if (!tenEquipCreateBtn.GetComponent<Button>().interactable) { return; }

			int i = 0;
			isTenAct = true;

			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(() => {
				
			});

			foreach(string key in this.ProduceData.Produce.equip.Keys){
				if (EquipMasterTable.getData(int.Parse(this.ProduceData.Produce.equip[key].equip_id)).Type != 100) {
					i += 1;
				}
			}
			// Ten new items must fit. With max_equip 100, a count of 90 proceeds and 91 opens the
			// popup.
			if(this.PlayerData.max_equip >= i + 10){
				StartCoroutine(_CreateTenEquipmentCoroutine());
			} else {
				OpenCheckPopup();
			}
		}

		private void OpenCheckPopup()
		{
			this.PlaySelectionSE();
			CheckPopup.SetActive(true);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			// Back key now closes the popup instead of doing nothing.
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(this.CloseCheckPopup);
		}

		public void CloseCheckPopup()
		{
			this.PlaySelectionSE();
			CheckPopup.SetActive(false);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			// Clears the ten-forge flag set by CreateTenEquipmentAction, so FixedUpdate can
			// re-enable the ten-forge button.
			isTenAct = false;
		}

		public void OpenTenCreateCheckPopup()
		{
			this.PlaySelectionSE();
			TenCreatePopup.SetActive(true);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(this.CloseTenCreateCheckPopup);
		}

		public void CloseTenCreateCheckPopup()
		{
			this.PlaySelectionSE();
			TenCreatePopup.SetActive(false);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		private void OpenCheckBillPopup()
		{
			this.PlaySelectionSE();
			CheckBillPopup.SetActive(true);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(this.CloseCheckBillPopup);
		}

		/// <summary>
		/// Besides the popup, this hides Panel and AnimFixBtn, which _CreateEquipmentCoroutine
		/// turned on before it opened the popup.
		/// </summary>
		public void CloseCheckBillPopup()
		{
			this.PlaySelectionSE();
			CheckBillPopup.SetActive(false);
            Panel.SetActive(false);
			this.AnimFixBtn.SetActive(false);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		//一振鍛刀メソッド
		IEnumerator _CreateEquipmentCoroutine()
		{
            // The panel and fix button are shown before any branch, so every branch must hide them
            // again: ProduceFixEnd for a forge, CloseCheckBillPopup for the consumable popup.
            this.Panel.SetActive(true);
			this.AnimFixBtn.SetActive(true);

			//初の鍛刀チュートリアルフラグを取る
			uint currentTutorial = (uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial;
			
			//チュートリアルの「逃がさないぞー」を読むかどうかを判断する
			if(!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_EQUIP_FORGE))
			{
				//初の鍛刀チュートリアル
				this.StartCreateEquipmentInTutorial();
				
				//エフェクト終了確認コルーチン呼び出し
				StartCoroutine(this.ProduceFixCheckInTutorial());
				
				// The tutorial branch makes no server request and plays a fixed successful result,
				// then advances the tutorial step.
				SingletonMonoBehaviour<TutorialManager>.Instance.UpdateTutorial();
			}
			else
			{
				// Only with no consumable chosen does this path start the request. A chosen
				// consumable leads to CheckBillPopup, and this method does not forge in that case.
				if(this.mUseSelectPict == string.Empty)
				{
					//通常の鍛刀
					yield return StartCoroutine(this.StartCreateEquipment());

					//エフェクト終了確認コルーチン呼び出し
					StartCoroutine(this.ProduceFixCheck());
				}
				else
				{
					this.OpenCheckBillPopup();
				}
			}
		}
		
		//十振鍛刀メソッド
		IEnumerator _CreateTenEquipmentCoroutine()
		{
            this.Panel.SetActive(true);
			this.TenCreateAnimFixBtn.SetActive(true);

			// StartTenCreateEquipment returns only after the requests, the whole ten-item effect
			// and CreateEndFlash have finished, so the closing step below sees the finished
			// effects.
			yield return StartCoroutine(this.StartTenCreateEquipment());

			this.TenCreateProduceFixCheck();
		}

		/// <summary>
		/// Keeps the fix toggle disabled until the effect's ProduceAnimScript reports animFlag,
		/// checking once per frame, then clears the back-key callback installed for the forge.
		/// </summary>
		IEnumerator ProduceFixCheck()
		{
			this.Effect.GetComponent<ProduceAnimScript>().ProduceStartCheck();
			this.AnimFixBtn.GetComponent<Toggle>().enabled = false;
			while(this.Effect.GetComponent<ProduceAnimScript>().animFlag == false){ yield return null;}
			this.AnimFixBtn.GetComponent<Toggle>().enabled = true;
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		/// <summary>
		/// Runs after the ten-item effect ends. CheckCreateButtonInteractable is called while
		/// isTenAct is still true, so the ten-forge button stays off here and is re-enabled by
		/// FixedUpdate after isTenAct clears.
		/// </summary>
		private void TenCreateProduceFixCheck()
		{
			for (int i = 0; i < 10; i++) {
				TenEquipEffect[i].GetComponent<ProduceAnimScript>().ProduceStartCheck();
			}
			
			this.TenCreateAnimFixBtn.GetComponent<Toggle>().enabled = true;
			this.CheckCreateButtonInteractable();
			this.CreateSkipToggle.GetComponent<Toggle>().enabled = false;
            CreateSkipToggle.SetActive(false);
			isTenAct = false;
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}


		/// <summary>
		/// Only raises the flag; StarTenCreateEffect reads it between items and at each item's end.
		/// </summary>
		public void CreateSkip()
		{
			skipFlag = true;
		}
		
		/// <summary>
		/// Same wait as ProduceFixCheck, but it re-enables the start button when the animation ends
		/// and leaves the back-key callback alone.
		/// </summary>
		IEnumerator ProduceFixCheckInTutorial()
		{
			this.Effect.GetComponent<ProduceAnimScript>().ProduceStartCheck();
			this.AnimFixBtn.GetComponent<Toggle>().enabled = false;
			while(this.Effect.GetComponent<ProduceAnimScript>().animFlag == false){ yield return null;}
			this.AnimFixBtn.GetComponent<Toggle>().enabled = true;
			this.CreateStartButton.GetComponent<Button>().interactable = true;
		}

		/// <summary>
		/// Ends a single forge. It restores the BGM, removes the effect and overlay, then
		/// re-evaluates the materials and buttons. CheckCreateButtonInteractable can turn the start
		/// button off again just after it was set interactable.
		/// </summary>
		public void ProduceFixEnd()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.BGMFadeIn();
			this.Effect.SetActive(false);
			this.Panel.SetActive(false);
			this.AnimFixBtn.GetComponent<Toggle>().enabled = false;
			this.AnimFixBtn.SetActive(false);
			this.CreateStartButton.GetComponent<Button>().interactable = true;
			this.ParticleContent.SetActive(false);
			Destroy(this.Effect);

			// Passes the current chosen amounts so the material panel can check them against the
			// updated resources.
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("charcoal",this.material.mMaterialNum[MATERIAL_TYPE_CHAR_].ToString()); 
			dic.Add("steel",this.material.mMaterialNum[MATERIAL_TYPE_STEEL_].ToString()); 
			dic.Add("coolant",this.material.mMaterialNum[MATERIAL_TYPE_COOL_].ToString()); 
			dic.Add("file",this.material.mMaterialNum[MATERIAL_TYPE_FILE_].ToString());
			this.material.CheckMaterialNum(dic);
			this.CheckCreateButtonInteractable();
		}
		
		/// <summary>
		/// Ends a ten-forge. Unlike the single path, this also refreshes the consumable display and
		/// clears the consumable choice.
		/// </summary>
		public void TenCreateProduceFixEnd()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.BGMFadeIn();
			this.Panel.SetActive(false);
			this.TenCreateAnimFixBtn.GetComponent<Toggle>().enabled = false;
			this.TenCreateAnimFixBtn.SetActive(false);
			this.ParticleContent.SetActive(false);

			// All ten slots are dereferenced, so this must run only after StarTenCreateEffect has
			// filled the whole array.
			for(int i = 0; i < 10; i++)
			{
				this.TenEquipEffect[i].SetActive(false);
				Destroy(this.TenEquipEffect[i]);
			}

			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("charcoal",this.material.mMaterialNum[MATERIAL_TYPE_CHAR_].ToString()); 
			dic.Add("steel",this.material.mMaterialNum[MATERIAL_TYPE_STEEL_].ToString()); 
			dic.Add("coolant",this.material.mMaterialNum[MATERIAL_TYPE_COOL_].ToString()); 
			dic.Add("file",this.material.mMaterialNum[MATERIAL_TYPE_FILE_].ToString());
			this.material.CheckMaterialNum(dic);
			this.CheckCreateButtonInteractable();
			// SetEmaByJson first rewrites the counts from PlayerData.item, which the request
			// already decremented. ResetBillBtn then clears the highlight without adding the
			// reserved unit back.
			this.SetEmaByJson();
			this.ResetBillBtn();
			this.ResetUseBillNum();
			this.tenCteateContent.SetActive(false);
		}


		/// <summary>
		/// Builds the single-forge effect from ProduceData.Start, so it must run after that
		/// response is parsed. The family test walks from the highest first id downward.
		/// </summary>
		public void StartCreateEffect()
		{
			Effect = Instantiate(this.EffectPrefab) as GameObject;
			Effect.transform.SetParent(this.CreateEquipmentContent.transform, false);
			Effect.GetComponent<ProduceAnimScript>().ScriptObj = this.gameObject;
			Effect.GetComponent<ProduceAnimScript>().BillList = this.BillObj;
			Effect.GetComponent<ProduceEffect>().SuccessText.text = EquipMasterTable.getData(int.Parse(this.ProduceData.Start.equip_id)).Name;
			Effect.GetComponent<ProduceEffect>().ParticleContent = this.ParticleContent;
			EffectAnimator = Effect.GetComponent<Animator>();
			
			var equip_id = int.Parse(this.ProduceData.Start.equip_id);
			
			// With equip_id 20: 20 is below 28, 25 and 22 but at least 19, so the HeavyRider
			// branch applies. The family image is EquipmentImages[6], and IndexOf({19,20,21}, 20)
			// = 1 picks CubeImages[1] and TextImages[1]. An id outside its triple makes IndexOf
			// return -1, which is no valid sprite index.
			if(equip_id >= GunSoldier[0])
			{
				Effect.GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[9];
				Effect.GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, GunSoldier)];
				Effect.GetComponent<ProduceEffect>().EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, GunSoldier)];
			}
			else if(equip_id >= BowSoldier[0])
			{
				Effect.GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[8];
				Effect.GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, BowSoldier)];
				Effect.GetComponent<ProduceEffect>().EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, BowSoldier)];
			}
			else if(equip_id >= EliteSoldier[0])
			{
				Effect.GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[7];
				Effect.GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, EliteSoldier)];
				Effect.GetComponent<ProduceEffect>().EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, EliteSoldier)];
			}
			else if(equip_id >= HeavyRider[0])
			{
				Effect.GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[6];
				Effect.GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, HeavyRider)];
				Effect.GetComponent<ProduceEffect>().EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, HeavyRider)];
			}
			else if(equip_id >= LightRider[0])
			{
				Effect.GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[5];
				Effect.GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, LightRider)];
				Effect.GetComponent<ProduceEffect>().EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, LightRider)];
			}
			else if(equip_id >= ShieldSoldier[0])
			{
				Effect.GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[4];
				Effect.GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, ShieldSoldier)];
				Effect.GetComponent<ProduceEffect>().EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, ShieldSoldier)];
			}
			else if(equip_id >= HeavySoldier[0])
			{
				Effect.GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[3];
				Effect.GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, HeavySoldier)];
				Effect.GetComponent<ProduceEffect>().EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, HeavySoldier)];
			}
			else if(equip_id >= LightSoldier[0])
			{
				Effect.GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[2];
				Effect.GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, LightSoldier)];
				Effect.GetComponent<ProduceEffect>().EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, LightSoldier)];
			}
			else if(equip_id >= LanceSoldier[0])
			{
				Effect.GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[1];
				Effect.GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, LanceSoldier)];
				Effect.GetComponent<ProduceEffect>().EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, LanceSoldier)];
			}
			else
			{
				Effect.GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[0];
				Effect.GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, StoneSoldier)];
				Effect.GetComponent<ProduceEffect>().EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, StoneSoldier)];
			}			
			Effect.SetActive(true);

			// The success field arrives as a string; "1" selects the success animation and assigns
			// the voice clip, while any other number selects failure.
			if(int.Parse(this.ProduceData.Start.success) == 1)
			{
				Effect.GetComponent<ProduceEffect>().voiceObj.clip = this.Voice;
				EffectAnimator.SetTrigger("SuccessFlg"); 
			}
			else
			{
				EffectAnimator.SetTrigger("FailureFlg"); 
			}

			SingletonMonoBehaviour<SoundManager>.Instance.BGMFadeOut();
		}


		/// <summary>
		/// Plays ten results one after another from ProduceData.Continue.equip, which needs at
		/// least ten entries. ResultEqContent, EquipNameText, ProduceEqContent and EquipLabel form
		/// one shared panel that each item overwrites, while each item also gets its own effect
		/// instance.
		/// </summary>
		public IEnumerator StarTenCreateEffect()
		{
            bool firstSuccesFlag = true;
			SingletonMonoBehaviour<SoundManager>.Instance.BGMFadeOut();

			ProduceVoiceObject.SetActive(false);
			ResultEqContent.SetActive(true);
			tenCteateContent.SetActive(true);
			CreateSkipToggle.SetActive(true);
			CreateSkipToggle.GetComponent<Toggle>().enabled = true;

			TenEquipEffectAnimator = new Animator[10];


			equipSortFlag = false;
			equipSortEndFlag = false;
			// Clears a skip left over from an earlier run.
			skipFlag = false;

			for(int EquipNo = 0; EquipNo < 10; EquipNo ++)
			{
				TenEquipEffect[EquipNo] = Instantiate(this.TenEquipEffectPrefab) as GameObject;
				
				// Layout: items 0 to 2 sit at x = -81, -54, -27 and items 3 to 5 at 27, 54, 81
				// (the +1 leaves a gap at 0), all at y = -102 behind. Items 6 to 9 sit at x = -41,
				// -14, 13, 40 at y = -124 in front.
				float posX  = -81f;
				float posY  = -102f;

				if (EquipNo < 6) {

					if (EquipNo < 3) {
						posX += 27 * EquipNo;
                    }
                    else {
						posX += 27 * (EquipNo + 1);
                    }

					// The anchored position is set before parenting. SetParent with false keeps
					// local values, so the position survives the move.
					TenEquipEffect[EquipNo].GetComponent<RectTransform>().anchoredPosition = new Vector3(posX, posY, 0);
					TenEquipEffect[EquipNo].transform.SetParent(this.CreateBackEquipContent.transform, false);
				}
				else {
					posX  = -41f;
					posY  = -124f;

					posX += 27 * (EquipNo - 6);
					TenEquipEffect[EquipNo].GetComponent<RectTransform>().anchoredPosition = new Vector3(posX, posY, 0);
					TenEquipEffect[EquipNo].transform.SetParent(this.CreateFrontEquipContent.transform, false);
				}
			}

			for(int EquipNo = 0; EquipNo < 10; EquipNo ++)
			{
				TenEquipEffect[EquipNo].GetComponent<ProduceAnimScript>().ScriptObj = this.gameObject;
				TenEquipEffect[EquipNo].GetComponent<ProduceAnimScript>().BillList = this.BillObj;
				EquipNameText.text = EquipMasterTable.getData(int.Parse(this.ProduceData.Continue.equip[EquipNo].equip_id)).Name;
				TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().ParticleContent = this.ParticleContent;
				TenEquipEffectAnimator[EquipNo] = TenEquipEffect[EquipNo].GetComponent<Animator>();
				ResultEqContent.GetComponent<Animator>().SetBool("Success0", false);
				ResultEqContent.GetComponent<Animator>().SetBool("Failure0", false);
				TenEquipEffectAnimator[EquipNo].SetBool("IsClick", false);

				// 高速
				if (skipFlag) {
					ResultEqContent.GetComponent<Animator>().speed = 2f;
					TenEquipEffectAnimator[EquipNo].speed = 2f;
				}
				else {
					ResultEqContent.GetComponent<Animator>().speed = 1f;
					TenEquipEffectAnimator[EquipNo].speed = 1.1f;
				}				

				// The last item plays CreateSE and the other nine play TenCreateSE.
				if(EquipNo == 9){
					this.PlayCreateSE();
				} else {
					this.PlayTenCreateSE();
				}

				var equip_id = int.Parse(this.ProduceData.Continue.equip[EquipNo].equip_id);

				if(equip_id >= GunSoldier[0])
				{
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[9];
					ProduceEqContent.GetComponent<Image>().sprite = EquipmentImages[9];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, GunSoldier)];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().SuccessCube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, GunSoldier)];
					EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, GunSoldier)];
				}
				else if(equip_id >= BowSoldier[0])
				{
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[8];
					ProduceEqContent.GetComponent<Image>().sprite = EquipmentImages[8];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, BowSoldier)];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().SuccessCube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, BowSoldier)];
					EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, BowSoldier)];
				}
				else if(equip_id >= EliteSoldier[0])
				{
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[7];
					ProduceEqContent.GetComponent<Image>().sprite = EquipmentImages[7];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, EliteSoldier)];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().SuccessCube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, EliteSoldier)];
					EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, EliteSoldier)];
				}
				else if(equip_id >= HeavyRider[0])
				{
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[6];
					ProduceEqContent.GetComponent<Image>().sprite = EquipmentImages[6];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, HeavyRider)];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().SuccessCube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, HeavyRider)];
					EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, HeavyRider)];
				}
				else if(equip_id >= LightRider[0])
				{
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[5];
					ProduceEqContent.GetComponent<Image>().sprite = EquipmentImages[5];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, LightRider)];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().SuccessCube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, LightRider)];
					EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, LightRider)];
				}
				else if(equip_id >= ShieldSoldier[0])
				{
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[4];
					ProduceEqContent.GetComponent<Image>().sprite = EquipmentImages[4];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, ShieldSoldier)];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().SuccessCube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, ShieldSoldier)];
					EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, ShieldSoldier)];
				}
				else if(equip_id >= HeavySoldier[0])
				{
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[3];
					ProduceEqContent.GetComponent<Image>().sprite = EquipmentImages[3];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, HeavySoldier)];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().SuccessCube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, HeavySoldier)];
					EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, HeavySoldier)];
				}
				else if(equip_id >= LightSoldier[0])
				{
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[2];
					ProduceEqContent.GetComponent<Image>().sprite = EquipmentImages[2];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, LightSoldier)];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().SuccessCube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, LightSoldier)];
					EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, LightSoldier)];
				}
				else if(equip_id >= LanceSoldier[0])
				{
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[1];
					ProduceEqContent.GetComponent<Image>().sprite = EquipmentImages[1];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, LanceSoldier)];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().SuccessCube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, LanceSoldier)];
					EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, LanceSoldier)];
				}
				else
				{
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[0];
					ProduceEqContent.GetComponent<Image>().sprite = EquipmentImages[0];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, StoneSoldier)];
					TenEquipEffect[EquipNo].GetComponent<ProduceEffect>().SuccessCube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, StoneSoldier)];
					EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, StoneSoldier)];
				}

				FailureTextContent.SetActive(false);
				SuccessTextContent.SetActive(false);
				ProduceEqContent.SetActive(false);
				EquipLabel.SetActive(false);

				if (!skipFlag) {
					yield return new WaitForSeconds(0.1f);
				}

				// A nonzero serial_id counts as a successful forge, and "0" as a failure.
				if(int.Parse(ProduceData.Continue.equip[EquipNo].serial_id) != 0)
				{
                    // firstSuccesFlag is true at the start and after every failure, so the "Frist"
                    // and "first" triggers fire on the first success of each run of successes. For
                    // results S, S, F, S they fire on items 0 and 3. Both trigger names must match
                    // the animator controllers as written.
                    if (firstSuccesFlag) {
						ResultEqContent.GetComponent<Animator>().SetTrigger("Frist");
                    }

					ResultEqContent.GetComponent<Animator>().SetBool("Success0", true);
				}
				else
				{
					ResultEqContent.GetComponent<Animator>().SetBool("Failure0", true);
				}

				if(int.Parse(ProduceData.Continue.equip[EquipNo].serial_id) != 0)
				{
                    if (firstSuccesFlag) {
                        TenEquipEffectAnimator[EquipNo].SetTrigger("first");
                        firstSuccesFlag = false;
                    }

					this.ProduceVoiceObject.GetComponent<AnimationSound>().clip = Voice;	

					yield return new WaitForSeconds(0.1f);
					TenEquipEffectAnimator[EquipNo].SetTrigger("Success"); 
					SuccessTextContent.SetActive(true);
					EquipLabel.SetActive(true);
					ProduceEqContent.SetActive(true);
				}
				else
				{
					yield return new WaitForSeconds(0.1f);
					TenEquipEffectAnimator[EquipNo].SetTrigger("Failure"); 
					FailureTextContent.SetActive(true);
                    firstSuccesFlag = true;
				}

				TenEquipEffectAnimator[EquipNo].SetBool("IsClick", false);
				ResultEqContent.GetComponent<Animator>().SetTrigger("end");

				// 通常
				if (!skipFlag) {
					yield return new WaitForSeconds(0.727f);
				}
				else {
					skipFlag = false;
					yield return new WaitForSeconds(0.5f);
				}
			}
			// After all ten results, the panel closes and each effect gets its own "jump0" to
			// "jump9" trigger 0.1 s apart. One more second later equipSortEndFlag marks the sort
			// as finished.
			ResultEqContent.SetActive(false);
			equipSortFlag = true;
			ResultEqContent.GetComponent<Animator>().speed = 1f;
			if(equipSortFlag)
			{
				for(int EquipNo = 0; EquipNo < 10; EquipNo ++)
				{
					TenEquipEffectAnimator[EquipNo].speed = 1f;

					yield return new WaitForSeconds(0.1f);
					TenEquipEffectAnimator[EquipNo].SetTrigger("jump" + EquipNo.ToString());
				}
				yield return new WaitForSeconds(1.0f);
				equipSortEndFlag = true;
			}
		}

		/// <summary>
		/// Sets CreateEnd on all ten animators only after the sort has finished, and turns the
		/// voice object back on in every case.
		/// </summary>
		public void CreateEndFlash()
		{
			if(equipSortEndFlag)
			{
				for (int i = 0; i < 10; i++) {
					this.TenEquipEffectAnimator[i].SetBool("CreateEnd", true);
				}
			}

			ProduceVoiceObject.SetActive(true);
		}

		/// <summary>
		/// Tutorial forge with a fixed equip_id 7, which is LightSoldier[0]. That gives the same
		/// choice StartCreateEffect would make, family image 2 and rank 0, and the result is always
		/// played as a success.
		/// </summary>
		private void StartCreateEffectInTutorial()
		{
			var equip_id = 7;
			Effect = Instantiate(this.EffectPrefab) as GameObject;
			Effect.transform.SetParent(this.CreateEquipmentContent.transform, false);
			Effect.GetComponent<ProduceAnimScript>().ScriptObj = this.gameObject;
			Effect.GetComponent<ProduceAnimScript>().BillList = this.BillObj;
            Effect.GetComponent<ProduceEffect>().SuccessText.text = EquipMasterTable.getData(equip_id).Name;
			EffectAnimator = Effect.GetComponent<Animator>();
			
			Effect.GetComponent<ProduceEffect>().EquipImage.GetComponent<Image>().sprite = EquipmentImages[2];
			Effect.GetComponent<ProduceEffect>().Cube.GetComponent<Image>().sprite = CubeImages[CheckEquipRank(equip_id, LightSoldier)];
			Effect.GetComponent<ProduceEffect>().EquipLabel.GetComponent<Image>().sprite = TextImages[CheckEquipRank(equip_id, LightSoldier)];
			Effect.SetActive(true);

			Effect.GetComponent<ProduceEffect>().voiceObj.clip = this.Voice;
			EffectAnimator.SetTrigger("SuccessFlg"); 

			SingletonMonoBehaviour<SoundManager>.Instance.BGMFadeOut();
		}

		/// <summary>
		/// Returns the position of EquipId in the triple, 0 to 2, or -1 when it is absent. Callers
		/// use the value directly as a sprite index.
		/// </summary>
		private int CheckEquipRank(int EquipId, int[] SoldierIDs)
		{
			int RankId = System.Array.IndexOf(SoldierIDs, EquipId) ;
			return 	RankId;
		}

		/// <summary>
		/// Single forge: disables back and the start button, posts the amounts and consumable_id,
		/// then refetches "/produce". The list, consumables and effect are built from both
		/// responses, so the effect comes last.
		/// </summary>
		IEnumerator StartCreateEquipment()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(() => {
				
			});
			CreateStartButton.gameObject.GetComponent<Button>().interactable = false;
			
			this.ToukenAppServerRequest = new ToukenAppServerRequest(this);
			var dic = new Dictionary<string, string>();
			dic.Add("charcoal", material.mMaterialNum[MATERIAL_TYPE_CHAR_].ToString());
			dic.Add("steel" , material.mMaterialNum[MATERIAL_TYPE_STEEL_].ToString());
			dic.Add("coolant", material.mMaterialNum[MATERIAL_TYPE_COOL_].ToString());
			dic.Add("file" , material.mMaterialNum[MATERIAL_TYPE_FILE_].ToString());
			// mUseSelectPict is sent as it is, so no consumable goes out as an empty
			// consumable_id.
			dic.Add("consumable_id" , mUseSelectPict);
			yield return StartCoroutine(ToukenAppServerRequest.api("/produce/start", dic, false));

			var JsonProduce = this.ToukenAppServerRequest.getReceiveJsonData();
			var json_text 	= ForgeData.ConvJsonText(this.ToukenAppServerRequest.getReceiveJsonText());
			var json_test 	= JsonMapper.ToObject(json_text);
			this.ProduceData.Start = JsonMapper.ToObject<ProduceStart>(json_test.ToJson()); 
			
					
			
			//繰り越しアイテムの個数をデクリメント
			if(this.mUseSelectPict != string.Empty)
			{
				//Confの値を更新
				this.PlayerData.item[int.Parse(mUseSelectPict)] -= 1;
			}

			// A second request for "/produce" supplies the new resources and equipment list that
			// the header, ResetList and the capacity count read.
			this.ToukenAppServerRequest = new ToukenAppServerRequest(this);
			yield return StartCoroutine(ToukenAppServerRequest.api("/produce", null, true));

			this.OriginalJson = this.ToukenAppServerRequest.getReceiveJsonData();
			var json_text1 = ForgeData.ConvJsonText(this.ToukenAppServerRequest.getReceiveJsonText());
			var json_test1 = JsonMapper.ToObject(json_text1);
			this.ProduceData.Produce = JsonMapper.ToObject<API.Produce>(json_test1.ToJson());
			
			//ConfのResorceに反映
			this.PlayerData.charcoal = int.Parse(ProduceData.Produce.resource.charcoal);
			this.PlayerData.steel    = int.Parse(ProduceData.Produce.resource.steel);
			this.PlayerData.file     = int.Parse(ProduceData.Produce.resource.file);
			this.PlayerData.coolant  = int.Parse(ProduceData.Produce.resource.coolant);

 
			this.GetComponent<HeaderContentsManager>().UpdateContents();

			this.DisableStartBtnByResources();

			this.ResetList(true);
			this.SetEmaByJson();
			this.StartCreateEffect();
		}


		/// <summary>
		/// Ten-forge: posts "/produce/continue", updates the header and resources from its
		/// response, then refetches "/produce" and plays the ten-item effect. It returns only after
		/// CreateEndFlash.
		/// </summary>
		IEnumerator StartTenCreateEquipment()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(() => {
				
			});

			tenEquipCreateBtn.gameObject.GetComponent<Button>().interactable = false;
			
			isTenAct = true;
			this.ToukenAppServerRequest = new ToukenAppServerRequest(this);
			var dic = new Dictionary<string, string>();
			dic.Add("charcoal", material.mMaterialNum[MATERIAL_TYPE_CHAR_].ToString());
			dic.Add("steel" , material.mMaterialNum[MATERIAL_TYPE_STEEL_].ToString());
			dic.Add("coolant", material.mMaterialNum[MATERIAL_TYPE_COOL_].ToString());
			dic.Add("file" , material.mMaterialNum[MATERIAL_TYPE_FILE_].ToString());
			dic.Add("consumable_id" , mUseSelectPict);
			yield return StartCoroutine(ToukenAppServerRequest.api("/produce/continue", dic, false));

			var JsonProduce = this.ToukenAppServerRequest.getReceiveJsonData();
			var json_text 	= ForgeData.ConvJsonText(this.ToukenAppServerRequest.getReceiveJsonText());
			// This response is mapped from the raw JsonData, while the other requests map the
			// ConvJsonText output.
			var json_test 	= JsonProduce;
			this.ProduceData.Continue = JsonMapper.ToObject<ProduceContinue>(json_test.ToJson()); 
			
			if(this.mUseSelectPict != string.Empty)
			{
				//Confの値を更新
				this.PlayerData.item[int.Parse(mUseSelectPict)] -= 1;
			}

			// The header is written straight from the continue response, while PlayerData is
			// overwritten again from "/produce" further down.
			this.GetComponent<HeaderContentsManager>().Header.GetComponent<HeaderScript>().CharcoalObj.GetComponent<Text>().text = ProduceData.Continue.resource.charcoal.ToString();
			this.GetComponent<HeaderContentsManager>().Header.GetComponent<HeaderScript>().SteelObj.GetComponent<Text>().text = ProduceData.Continue.resource.steel.ToString();
			this.GetComponent<HeaderContentsManager>().Header.GetComponent<HeaderScript>().FileObj.GetComponent<Text>().text = ProduceData.Continue.resource.file.ToString();
			this.GetComponent<HeaderContentsManager>().Header.GetComponent<HeaderScript>().CoolantObj.GetComponent<Text>().text = ProduceData.Continue.resource.coolant.ToString();


			this.PlayerData.charcoal = int.Parse(ProduceData.Continue.resource.charcoal);
			this.PlayerData.steel    = int.Parse(ProduceData.Continue.resource.steel);
			this.PlayerData.file     = int.Parse(ProduceData.Continue.resource.file);
			this.PlayerData.coolant  = int.Parse(ProduceData.Continue.resource.coolant);

			// Receives the amounts dictionary that was just sent, checked against the updated
			// resources.
			material.CheckMaterialNum(dic);

			this.DisableTenStartBtnByResources();

			this.ToukenAppServerRequest = new ToukenAppServerRequest(this);
			yield return StartCoroutine(ToukenAppServerRequest.api("/produce", null, true));

			this.OriginalJson = this.ToukenAppServerRequest.getReceiveJsonData();
			var json_text1 = ForgeData.ConvJsonText(this.ToukenAppServerRequest.getReceiveJsonText());
			var json_test1 = JsonMapper.ToObject(json_text1);
			this.ProduceData.Produce = JsonMapper.ToObject<API.Produce>(json_test1.ToJson());

			this.PlayerData.charcoal = int.Parse(ProduceData.Produce.resource.charcoal);
			this.PlayerData.steel    = int.Parse(ProduceData.Produce.resource.steel);
			this.PlayerData.file     = int.Parse(ProduceData.Produce.resource.file);
			this.PlayerData.coolant  = int.Parse(ProduceData.Produce.resource.coolant);

			this.ResetList(true);
			this.SetEmaByJson();
			
			yield return StartCoroutine(this.StarTenCreateEffect ());
            this.CreateEndFlash();
		}

		/// <summary>
		/// Tutorial forge: no request. It checks the start button, rebuilds the list and plays the
		/// fixed effect.
		/// </summary>
		private void StartCreateEquipmentInTutorial()
		{
			DisableStartBtnByResources();
			ResetList();
			StartCreateEffectInTutorial();
		}

		/// <summary>
		/// Can only turn the button off; turning it back on is left to
		/// CheckCreateButtonInteractable or the forge end handlers.
		/// </summary>
		private void DisableStartBtnByResources()
		{
			if(this.PlayerData.charcoal < 50 ||
				this.PlayerData.steel < 50 ||
				this.PlayerData.file < 50 ||
				this.PlayerData.coolant < 50)
			{
				this.CreateStartButton.GetComponent<Button>().interactable = false;
			}
		}

		private void DisableTenStartBtnByResources()
		{
			if(this.PlayerData.charcoal < 500 ||
				this.PlayerData.steel < 500 ||
				this.PlayerData.file < 500 ||
				this.PlayerData.coolant < 500)
			{
				this.tenEquipCreateBtn.GetComponent<Button>().interactable = false;
			}
		}

		/// <summary>
		/// Rebuilds the disposal list from OriginalJson and ProduceData.Produce, so both must be
		/// current. With init_flg false it returns to the page shown before; with true it resets
		/// page info.
		/// </summary>
		public void ResetList(bool init_flg = true)
		{
			// Read before the data is replaced, so the page can be restored after disposal.
			var nowPage = this.GetComponent<ProduceScrollList>().mScrollObject.NodeCount;

			this.SelectList.Clear();
			var swords = new Dictionary<string, JsonData>();
			// Swords are keyed by serial_id; if an id appears twice, the later entry wins.
			if(this.OriginalJson.Contains("sword"))
			{
				for(int i = 0; i < this.OriginalJson["sword"].Count; i++)
				{
					swords[this.OriginalJson["sword"][i]["serial_id"].ToString()] = this.OriginalJson["sword"][i];
				}
			}

			var OriNotEqJson = new List<string>();
			foreach(string key in swords.Keys)
			{
				OriNotEqJson.Add(key);
			}

			var notEqJson = new List<string>();
			// Collects serial ids of equipment whose master Type is not 100, the same rule the
			// capacity counts use.
			foreach(string key in this.ProduceData.Produce.equip.Keys)
			{
				if (EquipMasterTable.getData(
						int.Parse(this.ProduceData.Produce.equip[key].equip_id)).Type != 100) {
					notEqJson.Add(this.ProduceData.Produce.equip[key].serial_id);
				}					
			}

			this.GetComponent<ProduceScrollList>().UpdateData(this.OriginalJson);
			this.GetComponent<ProduceScrollList>().SetIdList(notEqJson, OriNotEqJson);
			
			if(init_flg == false)
			{
				this.GetComponent<ProduceScrollList>().SetPageNo(nowPage);
			}
			else
			{
				this.GetComponent<ProduceScrollList>().SetPageSwordInfo();
			}
			//リストをアクティブにして触れるようにする
			this.GetComponent<ProduceScrollList>().mScrollObject.GetComponent<ListScroll>().UseBtUnLock();
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
			this.GetComponent<ProduceScrollList>().mScrollObject.GetComponent<ListScroll>().enabled = true;
		}

		public void SetEffectParam(int equip_id)
		{
		}

		/// <summary>
		/// Keeps the scale and anchored position of the new instance across SetParent, so it keeps
		/// the prefab's layout under the new parent.
		/// </summary>
		private GameObject InstantiatePrefabToCanvas(GameObject prefab,GameObject Parent)
		{
			var obj = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
			var pos   = obj.transform.localScale;
			var crec = obj.GetComponent<RectTransform>().anchoredPosition;
			obj.transform.SetParent(Parent.transform, false);
			obj.transform.localScale = pos;
			obj.GetComponent<RectTransform>().anchoredPosition = crec;
			return obj;
		}

		public void ResetSelectEquip()
		{
		}

		/// <summary>
		/// Finds the page of the slot whose select toggle is on: each row holds left (child 0) and
		/// right (child 1) EquipStatus, and the page comes from the numeric tag two levels up. The
		/// last match wins, and the result is 0 when nothing is on. A tag that is not numeric makes
		/// int.Parse throw.
		/// </summary>
		private int ReturnActiveNodeTagNum()
		{
			int ActiveNodeTagNum = 0;
			foreach(GameObject node in this.GetComponent<ProduceScrollList>().mListParent)
			{
				foreach(Transform Outline in node.transform)
				{
					if (Outline.GetChild(0).GetComponent<EquipStatus>().SelectButton.GetComponent<Toggle>().isOn == true)
					{
						ActiveNodeTagNum = int.Parse(Outline.transform.parent.parent.tag);
					}

					if (Outline.GetChild(1).GetComponent<EquipStatus>().SelectButton.GetComponent<Toggle>().isOn == true)
					{
						ActiveNodeTagNum = int.Parse(Outline.transform.parent.parent.tag);
					}
				}
			}
			return ActiveNodeTagNum;
		}

		/// <summary>
		/// Marks a slot on the active page for disposal. The page comes from ReturnActiveNodeTagNum
		/// and the position from the button id, giving an entry of mSwordListObj[page, position].
		/// </summary>
		public void SelectDestroyButton(int EqPosNum)
		{
			this.PlaySelectionSE();
			int ActiveNodeTagNum = this.ReturnActiveNodeTagNum();

			var selectEquipStatus = this.GetComponent<ProduceScrollList>().mSwordListObj[ActiveNodeTagNum, EqPosNum].gameObject;
			var EqPos = selectEquipStatus.GetComponent<EquipStatus>().EqPosNum;
			this.SelectedEqPosNum = EqPosNum;

			// Shows what disposal returns from the master table; the Stone field receives
			// DisposeSteel.
			selectEquipStatus.GetComponent<EquipStatus>().Charcoal.text = EquipMasterTable.getData(selectEquipStatus.GetComponent<EquipStatus>().Equip_ID).DisposeCharcoal.ToString();
			selectEquipStatus.GetComponent<EquipStatus>().Stone.text    = EquipMasterTable.getData(selectEquipStatus.GetComponent<EquipStatus>().Equip_ID).DisposeSteel.ToString();
			selectEquipStatus.GetComponent<EquipStatus>().File.text     = EquipMasterTable.getData(selectEquipStatus.GetComponent<EquipStatus>().Equip_ID).DisposeFile.ToString();
			selectEquipStatus.GetComponent<EquipStatus>().Coolant.text  = EquipMasterTable.getData(selectEquipStatus.GetComponent<EquipStatus>().Equip_ID).DisposeCoolant.ToString();
			selectEquipStatus.GetComponent<EquipStatus>().DisMoveContent.SetActive(true);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();

			// The pick is added to SelectList and the disposal button becomes usable;
			// CancelSelectDestroy turns it off again once the list is empty.
			SelectList.Add(selectEquipStatus.gameObject);
			selectEquipStatus.GetComponent<EquipStatus>().EqContent.GetComponent<Animator>().SetTrigger("Select");
			this.DisStartBtn.GetComponent<Toggle>().interactable = true;
			this.GetComponent<ProduceScrollList>().mSwordListObj[
						this.ReturnActiveNodeTagNum(), 
						EqPosNum
					].GetComponent<EquipStatus>().CancelButton.GetComponent<Toggle>().interactable = true;
		}

		/// <summary>
		/// Removes the slot at EqPosNum on the active page from SelectList, which drops its first
		/// matching entry, and re-enables its select toggle. The Cancel animation is played at that
		/// position on all three pages.
		/// </summary>
		public void CancelSelectDestroy(int EqPosNum)
		{
			this.SelectedEqPosNum = 0;
			
			this.SelectList.Remove(this.GetComponent<ProduceScrollList>().mSwordListObj[
					this.ReturnActiveNodeTagNum(), 
					EqPosNum
				].gameObject);
			
			this.GetComponent<ProduceScrollList>().mSwordListObj[this.ReturnActiveNodeTagNum(),EqPosNum].GetComponent<EquipStatus>().SelectButton.GetComponent<SelectToggle>().enabled = true;
			this.GetComponent<ProduceScrollList>().mSwordListObj[this.ReturnActiveNodeTagNum(),EqPosNum].GetComponent<EquipStatus>().CancelButton.GetComponent<Toggle>().interactable = false;
			// Three pages, matching the three containers that SetSelectEquipList fills.
			for(int i = 0;i < 3;i++){
				this.GetComponent<ProduceScrollList>().mSwordListObj[i, EqPosNum].GetComponent<EquipStatus>().EqContent.GetComponent<Animator>().SetTrigger("Cancel");
			}

			if(this.SelectList.Count == 0)
			{
				this.DisStartBtn.GetComponent<Toggle>().interactable = false;
			}
			
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		/// <summary>
		/// Re-enables the select toggles for positions 0 to 9, the ten slots each page holds.
		/// </summary>
		private void ActiveSelectButton()
		{
			for(int i = 0; i < 10; i ++){
				this.GetComponent<ProduceScrollList>().mSwordListObj[this.ReturnActiveNodeTagNum(),i].GetComponent<EquipStatus>().SelectButton.GetComponent<SelectToggle>().enabled = true;
			}
		}

		//刀解メソッド
		public void ExecuteDestroy()
		{
			//リストロックへ
			//一旦無効にする
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
			// The list is locked with the mask and a disabled ListScroll; ResetList undoes this
			// when DestroyEquip finishes.
			this.GetComponent<ProduceScrollList>().mScrollObject.GetComponent<ListScroll>().enabled = false;

			this.PlaySelectionSE();
			this.DisStartBtn.GetComponent<Toggle>().interactable = false;

			// SelectList must have at least one entry. Serial ids are joined with commas in pick
			// order, so three picks send "id0,id1,id2".
			string sendId = this.GetComponent<ProduceScrollList>().GetSelectSwordSerialId(this.SelectList[0].gameObject.GetComponent<EquipStatus>().EqPosNum);
			this.ActiveSelectButton();

			for(int i = 1; i < this.SelectList.Count; i ++){
				sendId = sendId + "," + this.GetComponent<ProduceScrollList>().GetSelectSwordSerialId(this.SelectList[i].gameObject.GetComponent<EquipStatus>().EqPosNum);
			}
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("serial_ids", sendId);
			StartCoroutine(DestroyEquip(dic));
		}
		
		/// <summary>
		/// Posts the disposal, updates the header from its response, refetches "/produce" for
		/// resources and the list, then animates and hides the disposed slots. SelectList must stay
		/// unchanged until ResetList clears it at the end.
		/// </summary>
		private IEnumerator DestroyEquip(Dictionary<string, string> dic)
		{
			this.ToukenAppServerRequest = new ToukenAppServerRequest(this);
			yield return StartCoroutine(ToukenAppServerRequest.api("/equip/destroy", dic, false));
			
			this.OriginalDestroy = this.ToukenAppServerRequest.getReceiveJsonData();
			var json_text = ForgeData.ConvJsonText(this.ToukenAppServerRequest.getReceiveJsonText());
			var json_test = JsonMapper.ToObject(json_text);
			this.ProduceData.Destroy = JsonMapper.ToObject<ProduceDestroy>(json_test.ToJson());
			
			this.GetComponent<HeaderContentsManager>().Header.GetComponent<HeaderScript>().CharcoalObj.GetComponent<Text>().text = ProduceData.Destroy.resource.charcoal.ToString();
			this.GetComponent<HeaderContentsManager>().Header.GetComponent<HeaderScript>().SteelObj.GetComponent<Text>().text = ProduceData.Destroy.resource.steel.ToString();
			this.GetComponent<HeaderContentsManager>().Header.GetComponent<HeaderScript>().FileObj.GetComponent<Text>().text = ProduceData.Destroy.resource.file.ToString();
			this.GetComponent<HeaderContentsManager>().Header.GetComponent<HeaderScript>().CoolantObj.GetComponent<Text>().text = ProduceData.Destroy.resource.coolant.ToString();

			this.ToukenAppServerRequest = new ToukenAppServerRequest(this);
			yield return StartCoroutine(ToukenAppServerRequest.api("/produce", null, true));

			this.OriginalJson = this.ToukenAppServerRequest.getReceiveJsonData();
			var json_text1 = ForgeData.ConvJsonText(this.ToukenAppServerRequest.getReceiveJsonText());
			var json_test1 = JsonMapper.ToObject(json_text1);
			this.ProduceData.Produce = JsonMapper.ToObject<API.Produce>(json_test1.ToJson());
			
			//ConfのResorceに反映
			this.PlayerData.charcoal = int.Parse(ProduceData.Produce.resource.charcoal);
			this.PlayerData.steel    = int.Parse(ProduceData.Produce.resource.steel);
			this.PlayerData.file     = int.Parse(ProduceData.Produce.resource.file);
			this.PlayerData.coolant  = int.Parse(ProduceData.Produce.resource.coolant);
			
			this.CheckCreateButtonInteractable();

			for(int i = 0; i < this.SelectList.Count; i++)
			{
				// Restarts DisAnim from its first frame on every disposed slot.
				this.SelectList[i].GetComponent<EquipStatus>().EqContent.GetComponent<Animator>().Play("Base Layer.DisAnim", 0, 0f);
			}

			Dictionary<string, string> materialDictionary = new Dictionary<string, string>();
			
			materialDictionary.Add("charcoal",this.material.mMaterialNum[MATERIAL_TYPE_CHAR_].ToString()); 
			materialDictionary.Add("steel",this.material.mMaterialNum[MATERIAL_TYPE_STEEL_].ToString()); 
			materialDictionary.Add("coolant",this.material.mMaterialNum[MATERIAL_TYPE_COOL_].ToString()); 
			materialDictionary.Add("file",this.material.mMaterialNum[MATERIAL_TYPE_FILE_].ToString()); 
			this.material.CheckMaterialNum(materialDictionary);
			// Waits one frame so the animator reports the DisAnim state before its progress is
			// read.
			yield return null;

			// Only the first pick is timed; all the animations started together, so waiting for it
			// to reach 95% covers the rest.
			while(SelectList[0].GetComponent<EquipStatus>().EqContent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 0.95f) { 
				yield return null;
			}
			
			for(int i = 0; i < this.SelectList.Count; i++)
			{
				this.SelectList[i].GetComponent<EquipStatus>().EqContent.SetActive(false);
			}
			
			// False keeps the current page and clears SelectList.
			this.ResetList(false);
		}
		
		/// <summary>
		/// Copies the displayed counts into the popup for each consumable key the player holds,
		/// then makes back close the popup.
		/// </summary>
		public void BillPopOpenCheck()
		{
			this.PlaySelectionSE();

			foreach(int key in PlayerData.item.Keys)
			{
				switch(key)
				{
					case FujiEmaID:
						PopUpBillNum[0].text = this.BillNum[0].text;
						break;
					case MatsuEmaID:
						PopUpBillNum[1].text = this.BillNum[1].text;
						break;
					case TakeEmaID:
						PopUpBillNum[2].text = this.BillNum[2].text;
						break;
					case UmeEmaID:
						PopUpBillNum[3].text = this.BillNum[3].text;
						break;
				}
			}
			
			BillPopObj.SetActive(true);
			
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(this.BillPopCloseCheck);
		}
		
		/// <summary>
		/// White marks no column as reserved.
		/// </summary>
		public void ResetUseBillNum()
		{
			for(int i = 0; i < 4; i++)
			{
				this.BillNum[i].color = new Color32(255, 255, 255, 255);
			}
		}
		
		public void BillPopCloseCheck()
		{
			this.PlaySelectionSE();
			BillPopObj.SetActive(false);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}
		
		/// <summary>
		/// Reserves the Mountain consumable. Acts only while its toggle is on, so a call with the
		/// toggle off does nothing. Any highlighted column first gets its unit back, then column 0
		/// is highlighted, its displayed count drops by one and its key becomes the selection.
		/// </summary>
		public void UseBillMountainCheck()
		{
			if(this.MountainBtnObj.isOn)
			{
				for(int i = 0; i < 4; i ++)
				{
					// With Pine reserved and showing 2, choosing this gives Pine 3 again and
					// white. Choosing the already reserved column adds one and then takes one,
					// leaving its count unchanged.
					if(this.BillNum[i].color == new Color32(56, 210, 239, 255))
					{
						this.BillNum[i].text = System.Convert.ToString(int.Parse(this.BillNum[i].text) + 1);
					}
					
					if(i == 0)
					{
						this.BillObj[i].SetActive(true);
						this.BillNum[i].color = new Color32(56, 210, 239, 255);
						this.BillNum[i].text = System.Convert.ToString(int.Parse(this.BillNum[i].text) - 1);
						this.BillUseBtnTextObj.sprite = this.BillUseText[0];
					}
					else
					{
						this.BillObj[i].SetActive(false);
						this.BillNum[i].color = new Color32(255, 255, 255, 255);
					}
				}
				this.mUseSelectPict = FujiEmaID.ToString();
				// Resetting isOn turns the toggle off for the next choice; the guard above makes
				// any call with the toggle off a no-op.
				this.MountainBtnObj.isOn = false;
				BillPopObj.SetActive(false);
			}
		}
		
		/// <summary>
		/// Same steps as UseBillMountainCheck for column 1 and MatsuEmaID.
		/// </summary>
		public void UseBillPineCheck()
		{
			if(this.PineBtnObj.isOn)
			{
				for(int i = 0; i < 4; i ++)
				{
					if(this.BillNum[i].color == new Color32(56, 210, 239, 255))
					{
						this.BillNum[i].text = System.Convert.ToString(int.Parse(this.BillNum[i].text) + 1);
					}
					
					if(i == 1)
					{
						this.BillObj[i].SetActive(true);
						this.BillNum[i].color = new Color32(56, 210, 239, 255);
						this.BillNum[i].text = System.Convert.ToString(int.Parse(this.BillNum[i].text) - 1);
						this.BillUseBtnTextObj.sprite = this.BillUseText[1];
					}
					else
					{
						this.BillObj[i].SetActive(false);
						this.BillNum[i].color = new Color32(255, 255, 255, 255);
					}
				}
				this.mUseSelectPict = MatsuEmaID.ToString();
				this.PineBtnObj.isOn = false;
				BillPopObj.SetActive(false);
			}
		}
		
		/// <summary>
		/// Same steps as UseBillMountainCheck for column 2 and TakeEmaID.
		/// </summary>
		public void UseBillBambooCheck()
		{
			if(this.BambooBtnObj.isOn)
			{
				for(int i = 0; i < 4; i ++)
				{
					if(this.BillNum[i].color == new Color32(56, 210, 239, 255))
					{
						this.BillNum[i].text = System.Convert.ToString(int.Parse(this.BillNum[i].text) + 1);
					}
					
					if(i == 2)
					{
						this.BillObj[i].SetActive(true);
						this.BillNum[i].color = new Color32(56, 210, 239, 255);
						this.BillNum[i].text = System.Convert.ToString(int.Parse(this.BillNum[i].text) - 1);
						this.BillUseBtnTextObj.sprite = this.BillUseText[2];
					}
					else
					{
						this.BillObj[i].SetActive(false);
						this.BillNum[i].color = new Color32(255, 255, 255, 255);
					}
				}
				this.mUseSelectPict = TakeEmaID.ToString();
				this.BambooBtnObj.isOn = false;
				BillPopObj.SetActive(false);
			}
		}
		
		/// <summary>
		/// Same steps as UseBillMountainCheck for column 3 and UmeEmaID.
		/// </summary>
		public void UseBillPlumCheck()
		{
			if(this.PlumBtnObj.isOn)
			{
				for(int i = 0; i < 4; i ++)
				{
					if(this.BillNum[i].color == new Color32(56, 210, 239, 255))
					{
						this.BillNum[i].text = System.Convert.ToString(int.Parse(this.BillNum[i].text) + 1);
					}
					
					if(i == 3)
					{
						this.BillObj[i].SetActive(true);
						this.BillNum[i].color = new Color32(56, 210, 239, 255);
						this.BillNum[i].text = System.Convert.ToString(int.Parse(this.BillNum[i].text) - 1);
						this.BillUseBtnTextObj.sprite = this.BillUseText[3];
					}
					else
					{
						this.BillObj[i].SetActive(false);
						this.BillNum[i].color = new Color32(255, 255, 255, 255);
					}
				}
				this.mUseSelectPict = UmeEmaID.ToString();
				this.PlumBtnObj.isOn = false;
				BillPopObj.SetActive(false);
			}
		}
		
		/// <summary>
		/// Returns the unit of any reserved column, clears every highlight and selects no
		/// consumable.
		/// </summary>
		public void NoUseBillCheck()
		{
			if(this.BillOutBtnObj.isOn)
			{
				for(int i = 0; i < 4; i ++)
				{
					if(this.BillNum[i].color == new Color32(56, 210, 239, 255))
					{
						this.BillNum[i].text = System.Convert.ToString(int.Parse(this.BillNum[i].text) + 1);
					}
					
					this.BillUseBtnTextObj.sprite = this.NotUseTextImage;
					this.BillObj[i].SetActive(false);
					this.BillNum[i].color = new Color32(255, 255, 255, 255);
				}
				this.mUseSelectPict = string.Empty;
				this.BillOutBtnObj.isOn = false;
				BillPopObj.SetActive(false);
			}
		}
		
		/// <summary>
		/// Clears the toggles, highlights and selection without touching the displayed counts, so
		/// callers must rewrite the counts first, as TenCreateProduceFixEnd does with SetEmaByJson.
		/// </summary>
		public void ResetBillBtn()
		{
			this.MountainBtnObj.isOn = false;
			this.PineBtnObj.isOn     = false;
			this.BambooBtnObj.isOn   = false;
			this.PlumBtnObj.isOn     = false;
			
			for(int i = 0; i < 4; i ++)
			{
				this.BillUseBtnTextObj.sprite = this.NotUseTextImage;
				this.BillObj[i].SetActive(false);
				this.BillNum[i].color = new Color32(255, 255, 255, 255);
			}
			this.mUseSelectPict = string.Empty;
			this.BillOutBtnObj.isOn = false;
			BillPopObj.SetActive(false);
		}
		
		public void ShopPopOpenCheck()
		{
			this.PlaySelectionSE();
			ShopPopObj.SetActive(true);
			// Switches from the consumable popup to the shop popup, and back now closes the shop
			// popup.
			BillPopObj.SetActive(false);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(this.ShopPopCloseCheck);
		}
		
		public void ShopPopCloseCheck()
		{
			this.PlaySelectionSE();
			ShopPopObj.SetActive(false);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}
		
		public void OnShopOpenBtn()
		{
			this.PlaySelectionSE();
			// Set before the Shop view is enabled.
			ProduceScript.convenientTool = true;
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("Shop", false);
		}

		public void PlaySelectionSE()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SelectSE);
		}

		public void PlayCreateSE()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(CreateSE);
		}

		public void PlayTenCreateSE()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(TenCreateSE);
		}

		public void StopCreateSE()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.StopSE();
		}

		/// <summary>
		/// Hides the shop popup without playing a sound or resetting the back-key callback.
		/// </summary>
		public void ChangeShopView()
		{
			ShopPopObj.SetActive(false);
		}
	}
}
