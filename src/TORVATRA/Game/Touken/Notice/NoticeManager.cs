/*
 * Drives the startup notice screen and its background data loading. Initialize stops the BGM, sets
 * the push status, registers the device unless examFlag is set, caches the raycaster and scene
 * manager, initializes AppUpdateManager and starts SesstionDataLoad. That coroutine starts the
 * billing receipt check, loads the masterdata bundle into every master table, picks a sword (the
 * secretary after a return, else a random one), maps it to its Base_id and stores three loading
 * voice clips in LoadingSoundManager. Click blocks input and fades out after half a second; Fade
 * and the purchase callback fade back in and re-enable input. Initialize must run before Click,
 * Fade or the billing callbacks, because they use Ray and SceneMgr.
 */
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Util;
using LitJson;
using NCMB;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace TORVATRA.Game.Touken.Notice
{
	/// <summary>
	/// ゲーム起動時に入るお知らせ画面用のスクリプト
	/// </summary>
	public class NoticeManager : SingletonMonoBehaviour<NoticeManager>
	{
		/// <summary>
		/// Voice numbers 2, 3 and 4 are passed to VoicePathUtil.GetVoicePath to build the three
		/// loading voice paths.
		/// </summary>
		private const int LOADING_VOICE_02 = 2;
		private const int LOADING_VOICE_03 = 3;
		private const int LOADING_VOICE_04 = 4;

		/// <summary>お知らせ画面専用のキャンバス</summary>
		public Canvas NoticeCanvas;

		/// <summary>レイキャスト</summary>
		private GraphicRaycaster Ray;

		/// <summary>クリック前の画像</summary>
		public Image AttentionStartArrow;
		/// <summary>クリック後の画像</summary>
		public Image Background;

		/// <summary>ノーティスの状態を管理しているアニメーター。外部から読み込み</summary>
		public Animator NoticeState;

		/// <summary>アタッチはしていないが、外部から読み込んでいる</summary>
		[HideInInspector]
		public SceneManager SceneMgr;

		/// <summary>プレイヤーデータ</summary>
		[SerializeField]
		PlayerData conf;
		/// <summary>刀剣データ</summary>
		[SerializeField]
		ToukenConf toukenConf;

		/// <summary>お知らせの情報を管理するマネージャー</summary>
		public InformationManager Information;

		/// <summary>デバック用。Informatiomの1の時にオンになってバージョンとビルド番号が見られる</summary>
		public GameObject debugObj;
		private Text debugText;

        /// <summary>Informationが2の時にお知らせの横に出る！マーク。条件はInformationManager参照</summary>
        public GameObject attentionObj;

		private ShopBilling shopBilling;

		/// <summary>
		/// The shared fade image starts black before this screen fades in.
		/// </summary>
		private void Awake()
		{
			(SceneManager.Instance.FadeObj.GetComponent<Image>() as Graphic).color = Color.black;
		}

		/// <summary> 初期化処理を行い、アセットバンドルのロードへと進む </summary>
		public void Initialize()
		{
			SoundManager.Instance.StopBGM();

			// A true PushSound maps to "0" and false maps to "1".
			if (SoundManager.Instance.PushSound)
			{
			    NCMBSettings.Instance.pushStatus = "0";
			}
			else
			{
				NCMBSettings.Instance.pushStatus = "1";
			}

			if (!ToukenAppServerRequest.examFlag)
			{
				//NCMB処理後に行う処理を登録
				NCMBSettings.Instance.DeviceRegistr();
			}

			// Ray stays null until this line, and Click, Fade and IsPurchasedCheck all dereference
			// it.
			Ray = NoticeCanvas.GetComponent<GraphicRaycaster>();

			this.SceneMgr = SceneManager.Instance.Mgr;

			//AppUpdateManager初期化
			GetComponent<AppUpdateManager>().Initialize();


			//データの初期化を行う
			StartCoroutine(SesstionDataLoad());
		}

		private IEnumerator SesstionDataLoad()
		{
            BillingRetry();

			List<string> BundleList = new List<string>();
			BundleList.Add("masterdata");

			Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();

			// Waits for the masterdata bundle, because SetMasterData and SwordMasterTable below
			// read from it.
			yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Load(BundleList, Assets));

			SetMasterData(Assets);

			//ボイスを選出
			int swordId = 0;
			if (SceneManager.Instance.ReturnFlag) //戻るボタンを押していたらプレイヤーの初期刀
            {
				// The secretary id comes from the serialized PlayerData reference on this
				// component.
				swordId = this.conf.secretary;

				//戻るフラグをもどす
				SceneManager.Instance.ReturnFlag = false;
			}
			else
			{
				swordId = SwordMasterTable.getRandomSwordId();
			}

			//初期刀IDだとボイス系のパスが異なるので、初期刀から正規の刀剣IDを取得
			swordId = SwordMasterTable.getData(swordId).Base_id;

			BundleList = new List<string>();
			// The list allocated on the line above is replaced straight away by the returned list.
			BundleList = SetLoadingVoiceData(swordId);

			Assets = new Dictionary<string, UnityEngine.Object>();
			// Started without yield, so the progress check runs alongside the voice download.
			StartCoroutine(SceneManager.Instance.ProgressCheck(false));
			yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

			// Replaces any earlier clip list. An asset that is not an AudioClip is added as null
			// because of the as cast.
			LoadingSoundManager.Instance.Clip = new List<UnityEngine.AudioClip>();

			foreach (KeyValuePair<string, UnityEngine.Object> Asset in Assets)
			{
				AudioClip DownloadAsset = Asset.Value as AudioClip;
				LoadingSoundManager.Instance.Clip.Add(DownloadAsset);
			}

			SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();
		}

        /// <summary>
        /// Every table loads from the same asset dictionary returned for the masterdata bundle.
        /// </summary>
        private void SetMasterData(Dictionary<string, UnityEngine.Object> Assets)
		{
			ConquestFieldMasterTable.Load(Assets);
			ConquestMasterTable.Load(Assets);
			ConquestRewardMasterTable.Load(Assets);
			ConsumableMasterTable.Load(Assets);
			EpisodeMasterTable.Load(Assets);
			EquipMasterTable.Load(Assets);
			EventMasterTable.Load(Assets);
			EventFieldMasterTable.Load(Assets);
			EventLayerMasterTable.Load(Assets);
			EventSquareMasterTable.Load(Assets);
			FieldMasterTable.Load(Assets);
			FieldSquareMasterTable.Load(Assets);
			FormationMasterTable.Load(Assets);
			FurnitureMasterTable.Load(Assets);
			LevelMasterTable.Load(Assets);
			MissionMasterTable.Load(Assets);
			MissionConditionMasterTable.Load(Assets);
			MissionRewardMasterTable.Load(Assets);
			SceneMasterTable.Load(Assets);
			ShopMasterTable.Load(Assets);
			SwordCompositionMasterTable.Load(Assets);
			SwordLevelMasterTable.Load(Assets);
			SwordMasterTable.Load(Assets);
			VoiceMasterTable.Load(Assets);
			ItemImageMasterTable.Load(Assets);
            AnniversaryVoiceMasterTable.Load(Assets);
            AnniversaryVoiceSwordMasterTable.Load(Assets);
		}

		/// <summary>
		/// ロードフェーズで刀剣のボイスをランダムロードするための関数
		/// </summary>
		/// <param name="swordId"></param>
		/// <returns></returns>
		private List<string> SetLoadingVoiceData(int swordId)
		{
			var voices = new List<string>();
			voices.Add(VoicePathUtil.GetVoicePath("Loading", swordId, LOADING_VOICE_02));
			voices.Add(VoicePathUtil.GetVoicePath("Loading", swordId, LOADING_VOICE_03));
			voices.Add(VoicePathUtil.GetVoicePath("Loading", swordId, LOADING_VOICE_04));

			return voices;
		}

		/// <summary>
		/// お知らせ画面をフェードするためのクリック判定
		/// </summary>
		public void Click()
		{
			// Disabling raycasts blocks repeated clicks during the fade until Fade re-enables
			// them.
			this.Ray.enabled = false;
			//画像をクリック前の画像のSpriteをクリック後の画像にもセットする
			AttentionStartArrow.sprite = Background.sprite;
			StartCoroutine(FadeOut());
		}

		private IEnumerator FadeOut()
		{
			// Waits half a second before starting the fade-out animation.
			yield return new WaitForSeconds(0.5f);
			SceneMgr.FadeOut(NoticeState, "FadeFlag");

		}

		/// <summary>
		/// ロードシーンへ移行
		/// </summary>
		public void SceneLoad()
		{
			// Switches to the Loading scene.
			SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("Loading", false);
		}

		/// <summary>
		/// GraphicRaysastをコールバックで呼び出すための処理
		/// </summary>
		/// <returns></returns>
		public GraphicRaycaster getRay()
		{
			return this.Ray;
		}

		/// <summary>もう一度最初に戻って再度やり直す</summary>
		public void Fade(string test)
		{
			// Fades back in and re-arms the notice animator and input so the screen can be clicked
			// again.
			SceneMgr.FadeIn(null, "FadeFlag");
			NoticeState.SetBool("FadeFlag", true);
			Ray.enabled = true;
		}

        /// <summary>
        /// ビリングリトライ
        /// </summary>
        private void BillingRetry()
        {
            var productIdentifier_1001 = "YOUR_PRODUCT_IDENTIFIER_TIER1";

            // Requests a single consumable product, so receipt checks look for that identifier.
            var billingProduct1001 = new VoxelBusters.NativePlugins.BillingProduct();
            billingProduct1001.ProductIdentifier = productIdentifier_1001;
            billingProduct1001.IsConsumable = true;

            List<VoxelBusters.NativePlugins.BillingProduct> reqProductList
            = new List<VoxelBusters.NativePlugins.BillingProduct>();
            reqProductList.Add(billingProduct1001);

            //ビリングオブジェクトの作成
            shopBilling = this.gameObject.AddComponent<ShopBilling>();

            shopBilling.SetRequestProducts(reqProductList);
            // Both handlers are attached before the product request and receipt check start.
            shopBilling.IsPurchasedEvent += IsPurchasedCheck;

            shopBilling.ReceiptSendEvent += ReceiptSendComplete;


            shopBilling.RequestForBillingProducts(reqProductList);

            //レシートのチェック
            StartCoroutine(shopBilling.CheckHasReceipt());
        }

        /// <summary>
        /// 購入済みアイテムのチェック通知
        /// </summary>
        /// <param name="billingProductList"></param>
        private void IsPurchasedCheck(List<VoxelBusters.NativePlugins.BillingProduct> billingProductList)
        {
            // The product list is ignored; this repeats what Fade does.
            SceneMgr.FadeIn(null, "FadeFlag");
            NoticeState.SetBool("FadeFlag", true);
            Ray.enabled = true;
        }

        /// <summary>
        /// レシート送信完了コールバック
        /// </summary>
        private void ReceiptSendComplete(JsonData jsonData)
        {
            // Updates the player's currency from the server reply before recording the purchase
            // through AddAcounting.
            ConfManager.Instance.PlayerData.UpdateCurrencyNum(jsonData);
            shopBilling.AddAcounting();
        }

	}


}
