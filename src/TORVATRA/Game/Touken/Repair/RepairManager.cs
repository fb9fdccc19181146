/*
 * Runs the repair screen. On enable it asks the server's "/repair" endpoint for the current state
 * and stores the resources, sword stats, party membership and active repair slots. It then loads
 * the audio, header and tutorial asset bundles and refreshes each repair slot. The four slot
 * objects are found by reflection on the field names "slot1" to "slot4", so those names must match
 * the slot numbers passed in. DisplayRepairInfo and ActiveHelpBtn read data and repairData, so
 * they run only at the end of BundleLoad, after GetRepairInfo has filled both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.ViewHelper;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Repair
{
    /// <summary>
    /// 修復管理クラス
    /// </summary>
    public class RepairManager : TORVATRAMonoBehaviour
    {

		//　スロット毎の修復データ
		public JsonData data;
		/// <summary>
		/// Per-slot repair state, indexed by slot number minus one. A null entry in slots means
		/// that slot has no repair running.
		/// </summary>
		public RepairData repairData;

		//　プレイヤーデータ
		public PlayerData playerData;

		//　刀剣stateデータ
		public static Dictionary<string, SwordInfo> swordData;
		public SwordInfo swordInfo;

		//	刀剣スロットデータ
		public GameObject slot1;
		/// <summary>
		/// slot1 to slot4 are read by reflection as "slot" + number, so renaming or removing one
		/// makes GetField return null and the cast fail.
		/// </summary>
		public GameObject slot2;
		public GameObject slot3;
		public GameObject slot4;

        /// <summary>Canvas</summary>
        [SerializeField] private GameObject ScreenCanvas = null;

        private GameObject MenuButton = null;
        private GameObject MenuContent = null;
		/// <summary>ボイス再生</summary>
		[SerializeField]
		private GameObject VoiceManager = null;

        // 獲得物用
        [SerializeField] private PlayerData conf;
        /// <summary>
        /// Reassigned to a new SwordInfo for every sword key in GetSwordDatas, so each dictionary
        /// entry is a separate object.
        /// </summary>
        private SwordInfo sInfo;

		/// <summary>刀剣選択用ポップアップ</summary>
		public GameObject ToukenSelect;

		///　修復ショップンポップアップ
		public GameObject ShopPopup;

		///　他ポップアップ有り
		public static bool extension;

		/// <summary>
		/// Holds data["sword"] as an IDictionary so its keys (serial ids) can be iterated.
		/// </summary>
		private IDictionary test;

        /// <summary>
        /// mLockBtnIcon and mLockBtnBack are indexed by the sword's "protect" value; mPartyNum is
        /// indexed by party number minus one (0 to 3).
        /// </summary>
        public Sprite[] mLockBtnIcon;
        public Sprite[] mLockBtnBack;
        public Sprite[] mPartyNum;

        /// <summary>BGM</summary>
        public AudioClip BGM;
        /// <summary>
        /// These sound effect clips are overwritten from the loaded bundles in BundleLoad.
        /// </summary>
        public AudioClip mSelectSe;
        public AudioClip mCancelSe;
        public AudioClip mPagerSe;
		public AudioClip mStartSe;

		// 編成時に選択された刀剣情報格納用
        public static Dictionary<int, string>[] mJsonParty= new Dictionary<int, string>[]
        {
            new Dictionary<int, string>(),
            new Dictionary<int, string>(),
            new Dictionary<int, string>(),
            new Dictionary<int, string>()
        };
        // 修復できない一覧情報格納用
        public static List<string> mNotRepairList = new List<string>();

		/// <summary>
		/// Stays false unless the server reply contains a "campaign" field.
		/// </summary>
		private bool isCampaign = false;
		public bool IsCampaign
		{
			get { return isCampaign; }
		}
        // Use this for initialization
        void OnEnable()
        {
            // conf must be set before DisplayRepairSlots, which reads conf.repair_slot.
            this.conf = TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.ConfManager>.Instance.PlayerData;
			// StartCoroutine returns at the coroutine's first yield, so the lines below run before
			// the server reply arrives.
			StartCoroutine (GetRepairInfo());
			// 各スロットに時間表示するための定型処理
			DisplayRepairSlots();
			// 選択ウィンドウは起動時非表示
			ToukenSelect.SetActive(false);
			RepairManager.extension = false;
        }

		/// <summary>
		/// 刀剣のステータス情報格納
		/// </summary>
		void GetSwordDatas()
		{
			// swordData is rebuilt from scratch only when the reply has a "sword" object;
			// otherwise the previous static contents remain.
			if (data["sword"] != null) {
				test = data ["sword"];
				var dictionary = test;
				var keys = dictionary.Keys;

				// Iterate the Keys collection.
				RepairManager.swordData = new Dictionary<string, SwordInfo>();
				foreach (string key in keys) {
					sInfo =new SwordInfo();
					// Copies every public SwordInfo field whose name appears in the sword's JSON,
					// except "now" and "t", as a string. SetValue throws if a matched field is not
					// string-typed.
					foreach (FieldInfo subField in typeof(SwordInfo).GetFields()) {
						if (!string.IsNullOrEmpty (subField.Name)
							&& (subField.Name != "now")
							&& (subField.Name != "t")
							&& (data ["sword"] [key] [subField.Name] != null)) {
							sInfo.GetType ().GetField (subField.Name).SetValue (sInfo, data ["sword"] [key] [subField.Name].ToString ());
						}
					}
					// Add throws on a duplicate key, but keys come from a single JSON object, so
					// each serial id appears once.
					swordData.Add (key, sInfo);

                    // 修復不可リスト格納（HPがMAXの刀剣／疲労状態・重症状態の刀剣）
                    if (int.Parse(sInfo.hp) < int.Parse(sInfo.hp_max))
                    {
                        if (sInfo.status != ((int)SwordStatusType.Fatigue).ToString()
                         && sInfo.status != ((int)SwordStatusType.Wound).ToString())
                        {
                            continue;
                        }
                    }
				    mNotRepairList.Add(sInfo.serial_id);
				}
			}
		}

		/// <summary>
		/// 修復ヘルプ商店ポップアップを表示する
		/// </summary>
		public void OpenShopPopup()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(mSelectSe);
			ShopPopup.SetActive (true);

			// Replaces any registered back-key handler so the back key closes this popup.
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(this.CloseShopPopup);
		}

		/// <summary>
		/// 修復ヘルプショップを遷移する
		/// </summary>
		public void GoToShop()
		{
			// Sets the static flag before switching to the Shop view; OnEnable resets it to false.
			RepairManager.extension = true;
			SceneManager.Instance.EnableUIView ("Shop", false);
			ShopPopup.SetActive (false);

		}

		/// <summary>
		/// 修復ヘルプポップアップを閉じる
		/// </summary>
		public void CloseShopPopup()
		{
			ShopPopup.SetActive (false);

			// Clears the back-key handler set by OpenShopPopup.
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

        /// <summary>
        /// コルーチンに入れて、
        /// 通信を実現するクラス
        /// </summary>
        public IEnumerator GetRepairInfo()
        {
			// 取得状態を初期化
			int status = -1;

			// The using block disposes the request once parsing finishes, even if parsing throws.
			using (var req = new ToukenAppServerRequest (this)) {
				yield return StartCoroutine(req.api ("/repair"));

				data = req.getReceiveJsonData ();
				var exception = req.getExceptionData ();

				// All parsing happens only when there is no exception, data exists and status is
				// 0. Otherwise the code skips straight to the bundle load, BGM and fade-in,
				// leaving the previous static data in place.
				if ((exception == null) && (data != null)) {
					status = (int)data ["status"];

					// ステータスが正常なら
					if (status == 0) {

                        // 修復できない一覧情報リセット
                        mNotRepairList.Clear();

                        // 資源情報の初期化処理
                        Initialize();

						// 刀剣ステ格納処理
						GetSwordDatas();

                        // 部隊編成情報の刀剣単位の行動状態を取得
                        for (var i = 0; i < 4; i++)
                        {
                            for (var j = 0; j < 6; j++)
                            {
                                // Each party slot is reset to empty first, so ids from an earlier
                                // fetch cannot linger when the slot is now vacant.
                                mJsonParty[i][j] = string.Empty;

                                // Server keys are 1-based strings ("1" to "4" for parties, "1" to
                                // "6" for slots), mapped here to 0-based indexes i and j.
                                if (data["party"][(i+1).ToString()]["slot"][(j+1).ToString()]["serial_id"] == null) {
                                    continue;
                                }

                                mJsonParty[i][j] = data["party"][(i + 1).ToString()]["slot"][(j + 1).ToString()]["serial_id"].ToString();

                                // 遠征
                                if ((data["party"][(i + 1).ToString()]["status"].ToString() == ((int)PARTY_STATUS.expedition).ToString()))
                                {
                                    // Every member of a party whose status is expedition becomes
                                    // unrepairable, whatever its hp.
                                    mNotRepairList.Add(mJsonParty[i][j]);
                                }
                            }
                        }

                        // 所有刀剣の取得
						if (data ["sword"] != null) {
							// Icons are downloaded before the scroll list is built from the same
							// data.
							yield return StartCoroutine (SingletonMonoBehaviour<SwordIconDownloadManager>.Instance.DownloadSwordIcon(data));
							// SetSwordDisp is registered as the per-entry callback before
							// InitData, so entries built during InitData can use it.
							ToukenSelect.GetComponent<SwordScrollList> ().mSetSwordInfo = SetSwordDisp;
							ToukenSelect.GetComponent<SwordScrollList> ().InitData (data);
                            ToukenSelect.GetComponent<SwordScrollList>().SetSortTypeDamageBtn();
							ToukenSelect.GetComponent<SwordScrollList> ().SortBtn();

                            // 秘書婚情報の取得
                            PlayerData conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
                            // The secretary's hp is refreshed only if that serial id is among the
                            // returned swords.
                            var secretaryData = data["sword"][(conf.secretary_serial_id).ToString()];
                            if (secretaryData != null)
                            {
                                conf.secretary_hp = int.Parse(secretaryData["hp"].ToString());
                            }
						}

						// 修復中のスロットがあるか
						// データから存在有無を確認
						if (data ["repair"].Count != 0) {
							// スロット4枠分回して存在しているか確認する
							for (int slot_no = 1; slot_no <= 4; ++slot_no) {
								if (data ["repair"].Contains (slot_no.ToString())) {
									RepairInfo info = ScriptableObject.CreateInstance<RepairInfo> () as RepairInfo;
									info.slot_no = slot_no.ToString ();
									info.sword_serial_id = data ["repair"] [slot_no.ToString ()] ["sword_serial_id"].ToString ();
									info.finished_at = data ["repair"] [slot_no.ToString ()] ["finished_at"].ToString ();
									info.now = data ["now"].ToString ();
									info.t = data ["t"].ToString ();
									// Stores the device's local clock time, not the server time
									// kept in info.now.
									repairData.date_now [slot_no - 1] = System.DateTime.Now.ToString ();

									repairData.slots [slot_no - 1] = info;
								} else {
									repairData.slots [slot_no - 1] = null;
								}
							}
						} else {
							for (int slot_no = 1; slot_no <= 4; ++slot_no) {
								repairData.slots [slot_no - 1] = null;
							}
						}

                        if (data["campaign"] != null)
                        {
                            // Convert.ToBoolean parses the string form, for example "True" or
                            // "False".
                            this.isCampaign = System.Convert.ToBoolean(data["campaign"].ToString());
                        }
					}
				}
			}

            // BGMを鳴らす
            yield return StartCoroutine(BundleLoad());

			// Played after BundleLoad, which assigns BGM from the loaded bundle.
			SoundManager.Instance.PlayBGM(BGM);

		
			// These steps run whether or not the request succeeded.
			SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogoFlag = false;

            // tutorial
            SingletonMonoBehaviour<TutorialManager>.Instance.Initialize();

			SingletonMonoBehaviour<SceneManager>.Instance.FadeIn(null, "FadeFlag");
        }

        /// <summary>
        /// アセットバンドルのロードとセットアップ
        /// </summary>
        private IEnumerator BundleLoad()
        {
            // Collects every bundle path and loads them in one LoadAssets call; the loaded objects
            // are then looked up by the same path strings.
            List<string> BundleList = new List<string>();

            // BGM Path
            string bgmPath = AssetPathUtil.GetBGMPath(2);

            // headerBundlePath
            string sePath1 = AssetPathUtil.GetSEPath(3);
            // Bundles required by HeaderContentsManager are loaded alongside this screen's own.
            List<string> HeaderPathList = base.GetComponent<HeaderContentsManager>().HeaderBundlePath();
            foreach (var Path in HeaderPathList) BundleList.Add(Path);
            BundleList.Add(bgmPath);
            BundleList.Add(sePath1);
            BundleList.Add(AssetPathUtil.GetSEPath(2));
            BundleList.Add(AssetPathUtil.GetSEPath(25));
            BundleList.Add(AssetPathUtil.GetSEPath(4));

            string repairTutorial = AssetPathUtil.GetTutorialPrefabPath("TutorialNaviRepairNewCanvas");
            // The tutorial prefab is loaded only while the TUTORIAL_FORGE_START flag is not
            // complete in conf.tutorial; the same test later decides whether it is handed to
            // TutorialManager.
            if (!TORVATRA.Game.Touken.Tutorial.Tutorial.isCompelte((uint)conf.tutorial, TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_FORGE_START))
            {
                BundleList.Add(repairTutorial);
            }

            // Started without waiting, so it runs alongside the asset load.
            StartCoroutine(SceneManager.Instance.ProgressCheck(false));

            // Asset Setting
            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

            // Each lookup throws KeyNotFoundException if LoadAssets did not store that path.
            this.BGM = Assets[bgmPath] as AudioClip;
            this.mCancelSe = Assets[AssetPathUtil.GetSEPath(2)] as AudioClip;
            this.mSelectSe = Assets[AssetPathUtil.GetSEPath(3)] as AudioClip;
            this.mPagerSe = Assets[AssetPathUtil.GetSEPath(4)] as AudioClip;
			this.mStartSe = Assets[AssetPathUtil.GetSEPath(25)] as AudioClip;

            // HeaderContentsManagerへ必要アセットの注入
            var header = base.GetComponent<HeaderContentsManager>();
            // Header setup needs the full asset dictionary before its button sound effects are
            // assigned.
            header.Initialize(Assets);

            header.headerButton.SE = Assets[sePath1] as AudioClip;
            header.globalMenu.SE = Assets[sePath1] as AudioClip;


            // チュートリアルに必要な素材のセット
            if (!TORVATRA.Game.Touken.Tutorial.Tutorial.isCompelte((uint)conf.tutorial, TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_FORGE_START))
            {
                // Tutorial
                SingletonMonoBehaviour<TutorialManager>.Instance.canvasObject =
                   Assets[repairTutorial] as GameObject;
            }

			// 全てのスロットを表示する
			for (int i = 1; i <= conf.repair_slot; ++i) {
				// Slots 1 to conf.repair_slot are refreshed here because repairData and data are
				// filled by this point.
				DisplayRepairInfo (i);
				ActiveHelpBtn (i);
			}
        }

        /// <summary>
        /// ボイスの読込
        /// </summary>
        public void VoiceLoad(String mSwordSerialId)
        {
			StartCoroutine(voiceLoad(mSwordSerialId));
        }

        /// <summary>
        /// Loads and plays a repair voice for the given sword, chosen by its current injury level.
        /// </summary>
        private IEnumerator voiceLoad(String mSwordSerialId)
        {
            List<string> BundleList = new List<string>();

            // The serial id must be in swordData, or the lookup throws.
            int swordHp = int.Parse(swordData[mSwordSerialId].hp);
            int swordHpMax = int.Parse(swordData[mSwordSerialId].hp_max);

            string voice_path = "";
            // Voice number 21 is chosen when the injury level is Burned or worse; otherwise number
            // 20.
            if (PartyHelper.getInjury(swordHp, swordHpMax) >= ((int)PartyInjury.Burned))
            {
                int swordId = int.Parse(swordData[mSwordSerialId].sword_id);
                voice_path = VoicePathUtil.GetVoicePath("Repair", swordId, 21);
                BundleList.Add(voice_path);
            }
            else
            {
                int swordId = int.Parse(swordData[mSwordSerialId].sword_id);
                voice_path = VoicePathUtil.GetVoicePath("Repair", swordId, 20);
                BundleList.Add(voice_path);
            }

            StartCoroutine(SceneManager.Instance.ProgressCheck(false));

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

			// Started without waiting; the voice is played immediately after.
			StartCoroutine(SingletonMonoBehaviour<SoundManager>.Instance.SoundRefresh());

            AudioClip voice = Assets[voice_path] as AudioClip;
            // ボイス再生
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(voice, "VOICE");
        }

		/// <summary>
		/// 刀剣リストを表示させるボタン(各スロットに紐づくスクリプト)から呼び出される
		/// </summary>
		/// <param name="slotNo">Slot no.</param>
		public void DisplaySwordLists(int slotNo)
		{
			// The list opens only when the slot's openNode is active.
			GameObject slotObject = (GameObject)typeof (RepairManager).GetField ("slot" + slotNo).GetValue (this);
			if (slotObject.GetComponent<RepairSlotManager> ().openNode.activeSelf) {
				ToukenSelect.SetActive(true);
				ToukenSelect.GetComponent<RepairSelectManager>().SelectedSlotNo = slotNo;

				ToukenSelect.GetComponent<RepairSelectManager>().SetSwordInfos1();
				ToukenSelect.GetComponent<RepairSelectManager>().SetSwordInfos2();
				// 起動時に修復ボタンの使える数を表示させておく
				ToukenSelect.GetComponent<SwordStatus>().billCount = conf.item[8];
                // 選択音
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(mSelectSe);

				// hideback
				TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(ToukenSelect.GetComponent<RepairSelectManager>().BackToRepairScene);

                // cansel音
                TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(PlaySeCancel);

			}
		}

		/// <summary>
		/// Activates slots 3 through conf.repair_slot. For example, a repair_slot of 4 activates
		/// slots 3 and 4, and a value of 2 activates none.
		/// </summary>
		public void DisplayRepairSlots()
		{
			for (int i = 3; i <= conf.repair_slot; ++i) {
				var slot = (GameObject)typeof (RepairManager).GetField ("slot" + i).GetValue (this);
				slot.GetComponent<RepairSlotManager> ().ActivateRepairSlot (true);
			}
		}

		public void DisplayRepairInfo(int slotNo)
		{
			// An occupied slot gets its timer data and a non-interactable toggle; a free slot only
			// has its toggle re-enabled.
			var slot = (GameObject)typeof (RepairManager).GetField ("slot" + slotNo).GetValue (this);
			if (repairData.slots [slotNo - 1] != null) {
				slot.GetComponent<RepairSlotManager> ().ActivateRepairTime (true);
				// Dashes become slashes in both the finish time and the server's now string before
				// they are handed to the slot.
				String t = repairData.slots [slotNo - 1].finished_at.Replace ("-", "/");
				String now = data ["now"].ToString().Replace("-", "/");

				int billCount = conf.item[8];
				slot.GetComponent<RepairSlotManager> ().BillCount = billCount;
				slot.GetComponent<RepairSlotManager> ().repairTime = t;
				slot.GetComponent<RepairSlotManager> ().nowTime = now;

				slot.GetComponent<Toggle> ().interactable = false;
			} else {
				slot.GetComponent<Toggle> ().interactable = true;
			}
		}

		/// <summary>
		/// If any of the first playerData.repair_slot slots is occupied, the help button of slotNum
		/// is set from that slot's BillCount (enabled when above 0). If none are occupied, the
		/// buttons are left unchanged.
		/// </summary>
		public void ActiveHelpBtn(int slotNum)
		{
			var slot = (GameObject)typeof (RepairManager).GetField ("slot" + slotNum).GetValue (this);
			for (int i = 0; i < playerData.repair_slot; ++i) {
				if (repairData.slots [i] != null) {
					if (slot.GetComponent<RepairSlotManager> ().BillCount > 0) {
						ChangeHelpBtn (true, slotNum);
					} else {
						ChangeHelpBtn (false, slotNum);
					}
				}
			}
		}

		/// <summary>
		/// HelpBtn and HelpOffBtn are always set opposite to each other, in both interactability
		/// and visibility.
		/// </summary>
		public void ChangeHelpBtn(bool active, int slotNum)
		{
			var slot = (GameObject)typeof (RepairManager).GetField ("slot" + slotNum).GetValue (this);
			slot.GetComponent<RepairSlotManager> ().HelpBtn.GetComponent<Toggle> ().interactable = active;
			slot.GetComponent<RepairSlotManager> ().HelpOffBtn.GetComponent<Toggle> ().interactable = !active;
			slot.GetComponent<RepairSlotManager> ().HelpBtn.SetActive (active);
			slot.GetComponent<RepairSlotManager> ().HelpOffBtn.SetActive (!active);
		}

		/// <summary>
		/// 資源情報を格納する
		/// </summary>
		private void Initialize()
		{
			// Each resource value must exist and parse as an integer, or int.Parse throws and
			// parsing stops.
			conf.charcoal = int.Parse (data ["resource"]["charcoal"].ToString());
			conf.steel = int.Parse (data ["resource"]["steel"].ToString());
			conf.coolant = int.Parse (data ["resource"]["coolant"].ToString());
			conf.file = int.Parse (data ["resource"]["file"].ToString());
		}

        /// <summary>
        /// Prefab から Canvas に Prefab を Instantiate して返す
        /// </summary>
        private GameObject InstantiatePrefabToCanvas(GameObject prefab)
        {
            // Prefab を Instantiate
            GameObject node = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;

            // The scale and anchored position are saved before SetParent and restored afterwards,
            // so the node keeps the prefab's layout under the canvas.
            Vector3 localScale = node.transform.localScale;
            Vector2 anchoredPosition = node.GetComponent<RectTransform>().anchoredPosition;
            node.transform.SetParent(ScreenCanvas.transform, false);
            node.transform.localScale = localScale;
            node.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;

            return node;
        }


        /// <summary>
        /// メニュー表示
        /// </summary>
        /// <param name="value">表示/非表示</param>
        private void ShowMenu(bool value)
        {
            // メニュー画面表示
            MenuContent.SetActive(true);
        }

        /// <summary>
        /// メニュー非表示
        /// </summary>
        /// <param name="value">表示/非表示</param>
        private void CloseMenu(bool value)
        {
            // メニュー画面非表示
            MenuContent.SetActive(false);
        }

        /// <summary>
        /// Callback for each sword entry in the selection list: sets the lock sprites and the
        /// party-number badge.
        /// </summary>
        public void SetSwordDisp(GameObject member, JsonData json)
        {
            // The "protect" value is used directly as an index into mLockBtnIcon and mLockBtnBack,
            // so it must lie within both arrays.
            member.GetComponent<Formation.FormationStatus>().mPartyStatus01.GetComponent<Image>().sprite = mLockBtnIcon[int.Parse(json["protect"].ToString())];
            member.GetComponent<Formation.FormationStatus>().mPartyStatus02.GetComponent<Image>().sprite = mLockBtnBack[int.Parse(json["protect"].ToString())];

            // The badge is hidden first and shown only if the serial id appears in a party. If it
            // matched several parties, the last one found would set the sprite.
            member.GetComponent<Formation.FormationStatus>().mPartyNumObj.SetActive(false);
            for (int i = 0; i < 4; ++i)
            {
                for (int s = 0; s < 6; ++s)
                {
                    if (json["serial_id"].ToString() == mJsonParty[i][s])
                    {
                        member.GetComponent<Formation.FormationStatus>().mPartyNum.sprite = mPartyNum[i];
                        member.GetComponent<Formation.FormationStatus>().mPartyNumObj.SetActive(true);
                    }
                }
            }
        }

        #region 音

        /// <summary>
        /// 決定音
        /// </summary>
        public void PlaySeSelect()
        {
            // Plays the select sound, which BundleLoad loads from its bundle.
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(mSelectSe);
        }

        /// <summary>
        /// キャンセル音
        /// </summary>
        public void PlaySeCancel()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(mCancelSe);
        }

        /// <summary>
        /// ページ遷移音
        /// </summary>
        public void PlaySePager()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(mPagerSe);
        }

		/// <summary>
		/// 開始音
		/// </summary>
		public void PlaySeDis()
		{
			// Plays the start sound loaded into mStartSe.
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(mStartSe);
		}
        #endregion
    }
}
