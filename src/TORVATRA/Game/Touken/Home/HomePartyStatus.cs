/*
 * Drives the home screen's party status labels and the one-time event sequence that runs when the
 * home screen becomes ready. Update calls one routine per frame, picked by mRNo: stage 0 waits,
 * stage 1 runs UpdateCheck, and stage 2 refreshes the four party labels through Set. UpdateCheck
 * waits until a caller has armed mCheckFlg and the Animator is in its Default state. It then moves
 * to stage 2 and starts the first matching event in priority order: a finished expedition, a
 * finished duty, a leave, a return, a letter, or else plain button enabling. Each event coroutine
 * loads asset bundles, may call the server, plays prefabs on the canvas and waits for them or for
 * the mDutySkip toggle, then restores the buttons and touch voice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Util;
using LitJson;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Expedition;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Duty;
using TORVATRA.Game.Touken.Tutorial;

namespace TORVATRA.Game.Touken.Home
{
	/// <summary>
	/// Calls GetComponent for ShortCut, Animator, HeaderContentsManager and HomeContentsManager
	/// with no null checks, so those components must sit on the same GameObject.
	/// </summary>
	public class HomePartyStatus : TORVATRAMonoBehaviour 
    {
        // 状態 IDx
        public enum STATUS_ID : int
        {
            /// <summary>
            /// Values are used as indexes into partyStatusName, so each one must match the position
            /// of its label there.
            /// </summary>
            NOT_ = 0,               // 未
            STAY_ = 1,              // 待機
            QUEST_ = 2,             // 遠征
        };

		/// <summary>
		/// The three UPDATE_ values are indexes into the func_tbl built in Update and must stay 0,
		/// 1 and 2 in that order.
		/// </summary>
		public const int UPDATE_RNO_STAY_  = 0;
		public const int UPDATE_RNO_CHECK_ = 1;
        public const int UPDATE_TIME_SET   = 2;
        /// <summary>
        /// Passed to VoicePathUtil.GetVoicePath together with the secretary to pick the
        /// expedition-result voice clip.
        /// </summary>
        private const int SWORD_EXPEDITION_VOICE_ID = 5;
		public TORVATRA.Game.Touken.Conf.PlayerData mConfPlayer;
		public Text[] partyText;
		private LitJson.JsonData json;
		private GameObject PartyScroll;
		public GameObject PartyScrollPrefab;
		public GameObject ScrollPos;
		public GameObject NewsManager;
		public GameObject mDutySkip;
        //アニメーション
        public GameObject mDutyEndAnimePrefab;
        public GameObject mDutyParameterPrefab;
        public GameObject mDutyParameterPos;
        public GameObject ClassMasterContent;
        public GameObject ReturnSword;
        private GameObject mDutyEndAnime;
        private GameObject mDutyParameter;
        public GameObject ClassMasterEndPrefab;
        public GameObject ClassMasterEndAnim;
        /// <summary>
        /// Signature shared by UpdateStay, UpdateCheck and UpdateTimeSet so they can sit in one
        /// dispatch table.
        /// </summary>
        private delegate void VOID_FUNC();
        /// <summary>
        /// Current stage index into func_tbl; any value outside 0..2 makes Update throw
        /// IndexOutOfRangeException every frame.
        /// </summary>
        public int mRNo;
        /// <summary>
        /// Arms UpdateCheck; set by StartUpadateCheck and cleared again in OnEnable.
        /// </summary>
        private bool mCheckFlg;
        public ConquestFinishedData finishedData;
        public GameObject ClassMasterPrefab;
        public GameObject ClassMaster;
        private bool mFastFlg;

        public GameObject LetterViewPos;
        public GameObject LetterViewObj;

        /// <summary>
        /// Index 3 has no STATUS_ID member and is chosen only by Set, when the home JSON flags a
        /// party for repair.
        /// </summary>
        public static string[] partyStatusName = { "未開放", "待機中", "遠征中", "手入れが必要です" };

		/// <summary>
		/// Each enable resets the stage to waiting and disarms the check, so a caller must call
		/// StartUpadateCheck or StartUpdateWithoutNewsCheck again before events run.
		/// </summary>
		void OnEnable()
		{
            mRNo = 0;
            mFastFlg = true;
            mConfPlayer = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
            finishedData = SingletonMonoBehaviour<ConfConquestManager>.Instance.FinishData;

            InitPartyStatusText();
            mCheckFlg = false;
            // Pre-instantiates the duty animations only when both prefabs are already assigned;
            // DutyEnd replaces these fields with freshly loaded prefabs and instances.
            if ( (this.mDutyEndAnimePrefab != null) && (this.mDutyParameterPrefab != null) )
            {
                this.mDutyEndAnime = this.InstantiatePrefabToCanvas( this.ScrollPos , this.mDutyEndAnimePrefab );
                this.mDutyParameter = this.InstantiatePrefabToCanvas(this.mDutyParameterPos, this.mDutyParameterPrefab);
            }
            json = null;

        }

        /**
         * 待機状態にした後 
         */
		public void StartUpadateCheck()
        {
            if ( mRNo == UPDATE_RNO_CHECK_ )
            {
                setBottonOff();
            }
            mCheckFlg = true;
        }

        /// <summary>
        /// Moves straight to the check stage and arms it, so the event sequence can start on the
        /// next frame.
        /// </summary>
        public void StartUpdateWithoutNewsCheck()
        {
            // 制限解除
            mRNo = UPDATE_RNO_CHECK_;
            // StartUpadateCheck turns the buttons off again because mRNo is now 1; the second call
            // sets the same values.
            setBottonOff();
            // コールする
            StartUpadateCheck();
        }

        void Update()
        {
			// The array order must match the UPDATE_ constants, because mRNo picks the entry by
			// position.
			VOID_FUNC[] func_tbl = {
				this.UpdateStay ,
				this.UpdateCheck,
                this.UpdateTimeSet,
			};
            func_tbl[mRNo]();
        }

        /**
         * 時間の更新だけ行う
         */
        private void UpdateTimeSet()
        {
            this.Set();
        }

        private void UpdateStay()
        {
            // 0では何もせず待つ
        }

		/// <summary>
		/// Runs the priority checks at most once per arming, because it sets mRNo to
		/// UPDATE_TIME_SET before branching; each guard below returns early and retries on the next
		/// frame.
		/// </summary>
		private void UpdateCheck()
		{
            if (mCheckFlg == false)
            {
                return;
            }
            // Waits while the ShortCut component is enabled and reports that it can close.
            if ((GetComponent<ShortCut>().enabled) && (GetComponent<ShortCut>().CanClose))
            {
                return;
            }
            // not Default animation
            if (GetComponent<Animator>().GetBool("Default") == false)
            {
                return;
            }
            // Switched before any coroutine starts, so later frames only refresh the labels and
            // never start a second event.
            this.mRNo = UPDATE_TIME_SET;

            // A completed expedition takes priority over every other event; its coroutine ends by
            // opening the ExpeditionResult view instead of returning here.
            int completePartyNo = this.getConquestCompletePartyNo();
            if (completePartyNo > 0)
            {
                // 遠征完了したパーティを検出
                SetPlayBefore();
                base.StartCoroutine(this.sendConquestCompleteRequest(completePartyNo));
                return;
            }
                // Reached only when no party has a finished expedition; DutyEnd calls UpdateCheck
                // again when it ends, so the later branches still get their turn.
                if (DutyEndCheck() == true)
                {
                    SetPlayBefore();
                    base.StartCoroutine(DutyEnd());
                }
                else
                {
			
                    // The header button stays disabled for every remaining branch, including the
                    // plain case.
                    GetComponent<HeaderContentsManager>().headerButton.enabled = false;
                    // The leave, return and letter checks are each skipped once
                    // alreadyHomeOpenFast is true, so they can fire only before the first plain
                    // home opening.
                    if (isLeaveStart())
                    {
                        base.GetComponent<HomeContentsManager>().StopTouchVoice();
                        base.StartCoroutine(LeaveStart());
                    }
                    else if (!SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.alreadyHomeOpenFast && SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.isReturn())
                    {
                        base.GetComponent<HomeContentsManager>().StopTouchVoice();
                        base.StartCoroutine(SendBackRequest());
                    }
                    else if (!SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.alreadyHomeOpenFast && SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.isLetter())
                    {
                        base.StartCoroutine(LetterView());
                    }
                    else
                    {
                        GetComponent<ShortCut>().CanOpen = true;
                        // Marks the first plain opening as done, which turns off the leave, return
                        // and letter branches from then on.
                        SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.alreadyHomeOpenFast = true;
                        setBottonOn();
                    }
                }
        }

        /// <summary>
        /// True only when the home screen has not yet had its first plain opening and the evolution
        /// manager reports a pending leave.
        /// </summary>
        public Boolean isLeaveStart()
        {
            Boolean ret = false;

            if (SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.alreadyHomeOpenFast) {
                return ret;
            }
            if (SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.isLeave()) {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Shows the letter for the current LetterData: it blocks input, loads the LetterView
        /// prefab and the letter text, and passes both to LetterContensManager.
        /// </summary>
        IEnumerator LetterView()
        {
            this.mDutySkip.GetComponent<RawImage>().enabled = true;
            this.GetComponent<HeaderContentsManager>().globalMenu.gameObject.SetActive( false );
            GetComponent<ShortCut>().CanOpen = false;

            GetComponent<Animator>().SetBool("LETTER_VIEW", true);

            // 資産群
            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            List<string> BundleList = new List<string>();

            LetterData letterData = SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.getLetterData();
            string letterViewPath = AssetPathUtil.GetPrefabPath("Effects/ClassMaster/LetterView");
            string textPath = AssetPathUtil.GetLetterFileName(letterData.swordID, letterData.letterID);

            BundleList.Add(letterViewPath);
            BundleList.Add(textPath);

            // Registers the bundle list with the loader before LoadAssets runs.
            SingletonMonoBehaviour<AssetBundleManager>.Instance.InitCount(BundleList);

            // The progress display is started without being awaited, so it runs alongside the load
            // below.
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
            yield return base.StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
            // The letter text asset is read with ToString and passed on as InputText.
            GameObject LetterPrefab = Assets[letterViewPath] as GameObject;

            SingletonMonoBehaviour<HomeContentsManager>.Instance.HeaderContentsManager.OpenOrCloseFlag = true;

            this.LetterViewObj = this.InstantiatePrefabToCanvas(this.LetterViewPos, LetterPrefab);
            this.LetterViewObj.GetComponent<LetterContensManager>().swordID = letterData.swordID;
            this.LetterViewObj.GetComponent<LetterContensManager>().InputText = Assets[textPath].ToString();
            // The letter component receives this Animator and the state name "LETTER_COMPLETE".
            this.LetterViewObj.GetComponent<LetterContensManager>().State = base.GetComponent<Animator>();
            this.LetterViewObj.GetComponent<LetterContensManager>().CompleteState = "LETTER_COMPLETE";
            this.LetterViewObj.SetActive(true);
            this.LetterViewPos.SetActive(true);
            this.mDutySkip.GetComponent<RawImage>().enabled = false;
            this.GetComponent<ShortCut>().CanOpen = true;
        }

        /// <summary>
        /// Waits for any voice to finish before switching to the LeaveSwordSelect view with a
        /// one-second fade.
        /// </summary>
        IEnumerator LeaveStart()
        {
            while (false != SingletonMonoBehaviour<SoundManager>.Instance.isPlayingVoice)
            {
                yield return null;
            }
            SingletonMonoBehaviour<SceneManager>.Instance.FadeTime = 1f;
            SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.selectLeaveData = SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.getLeaveData();
            SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("LeaveSwordSelect", false);
            setBottonOn();
        }

        /// <summary>
        /// Sends the return request for the pending BackData, then plays the finish animation and
        /// the get-sword ADV between fades, with BGM muted throughout.
        /// </summary>
        IEnumerator SendBackRequest()
        {
            while (false != SingletonMonoBehaviour<SoundManager>.Instance.isPlayingVoice)
            {
                yield return null;
            }
            Dictionary<string, string> param = new Dictionary<string, string>();
            BackData returnData = SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.getReturnData();
            param["serial_id"] = returnData.serialID.ToString();
            param["item_id"] = "0";
            ToukenAppServerRequest req = new ToukenAppServerRequest(this);
            yield return base.StartCoroutine(req.api("/home/back", param, false));
            LitJson.JsonData receiveData = req.getReceiveJsonData();

            // The back entry is removed locally right after the request returns, before the
            // response is parsed.
            SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.removeBackData(returnData);
            // int.Parse throws if the response lacks sword.sword_id or sword.old_sword_id or holds
            // a non-numeric value.
            int returnID = int.Parse(receiveData["sword"]["sword_id"].ToString());
            int oldSwordID = int.Parse(receiveData["sword"]["old_sword_id"].ToString());

            // BGM ミュート
            SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = true;

            // 資産群
            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            List<string> BundleList = new List<string>();

            string ClassMasterEndAnimationPath = AssetPathUtil.GetPrefabPath("Effects/ClassMaster/ClassMasterFinishAnimation");

            BundleList.Add(ClassMasterEndAnimationPath);

            SingletonMonoBehaviour<AssetBundleManager>.Instance.InitCount(BundleList);

            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
            yield return base.StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

            this.ClassMasterEndPrefab = Assets[ClassMasterEndAnimationPath] as GameObject;
            this.ClassMasterEndAnim = this.InstantiatePrefabToCanvas(this.ScrollPos, ClassMasterEndPrefab);

            yield return base.StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeOutStart(1f, null, "FadeFlag"));
            // Waits an extra second after the fade-out finishes, before the fade-in starts without
            // being awaited.
            yield return new WaitForSeconds (1f);
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeInStart(1f, null, "FadeFlag"));


            this.ScrollPos.SetActive(true);
            this.ClassMasterEndAnim.SetActive(true);
            this.mDutySkip.GetComponent<RawImage>().enabled = true;
            // With the Toggle disabled and isOn cleared, the loop below normally ends when the
            // animation reaches normalizedTime 1.
            this.mDutySkip.GetComponent<Toggle>().enabled = false;
            this.mDutySkip.GetComponent<Toggle>().isOn = false;
            // normalizedTime reaches 1 at the end of the first play of the current state on layer
            // 0.
            while (this.ClassMasterEndAnim.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1f && this.mDutySkip.GetComponent<Toggle>().isOn == false)
            {
                yield return null;
            }
            this.mDutySkip.GetComponent<Toggle>().enabled = false;

            // The fade-out is started without being awaited, so the ADV starts while it runs.
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeOutStart(1f, null, "FadeFlag"));

            this.mDutySkip.GetComponent<RawImage>().enabled = false;
            GetComponent<HomeContentsManager>().StopTouchVoice();
            yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvGetSwordStart(oldSwordID, returnID, true, false));

            this.ClassMasterEndAnim.SetActive(false);
            this.ScrollPos.SetActive(false);
            // The instance is destroyed after the ADV, so each return loads and creates a new one.
            UnityEngine.Object.Destroy(this.ClassMasterEndAnim);

            // BGM ミュート解除
            SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = false;
            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeInStart(1f, null, "FadeFlag"));

            setBottonOn();

            GetComponent<HomeContentsManager>().StartTouchVoice();
        }


        /**
         * 遠征完了リクエスト
         */
        IEnumerator sendConquestCompleteRequest(int completePartyNo)
        {
            // The using block disposes the request once the response has been stored in the two
            // managers.
            using (ToukenAppServerRequest req = new ToukenAppServerRequest(this))
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("party_no", completePartyNo.ToString());
                yield return base.StartCoroutine(req.api("/conquest/complete", param, false));

                // responseで来たデータを変数に格納。
                LitJson.JsonData receiveData = req.getReceiveJsonData();
				
				//inner-conf Update Conquest
				SingletonMonoBehaviour<ConfConquestManager>.Instance.conquestCompleteReceiveData = receiveData;
				SingletonMonoBehaviour<ConfPartyDataManager>.Instance.SetInfo(receiveData);
            }
            // Reads the response back from ConfConquestManager, where it was stored above, to
            // drive the result scroll.
            yield return base.StartCoroutine(this.WaitStartConquestScroll(completePartyNo, SingletonMonoBehaviour<ConfConquestManager>.Instance.conquestCompleteReceiveData));
        }

        /// <summary>
        /// Sets up event playback: shows the mDutySkip overlay, hides the global menu, stops touch
        /// voice and blocks the shortcut from opening.
        /// </summary>
        private void SetPlayBefore()
        {
            this.mFastFlg = true;
            SingletonMonoBehaviour<HomeContentsManager>.Instance.StopTouchVoice();
            this.mDutySkip.GetComponent<RawImage>().enabled = true;
            this.GetComponent<HeaderContentsManager>().globalMenu.gameObject.SetActive( false );
            GetComponent<ShortCut>().CanOpen = false;        
        }

        /// <summary>
        /// Reverses every change made by SetPlayBefore.
        /// </summary>
        private void SetPlayAfter()
        {
            this.mFastFlg = false;
            SingletonMonoBehaviour<HomeContentsManager>.Instance.StartTouchVoice();
            this.mDutySkip.GetComponent<RawImage>().enabled = false;
            this.GetComponent<HeaderContentsManager>().globalMenu.gameObject.SetActive(true);
            GetComponent<ShortCut>().CanOpen = true;
        }

        /**
         * 遠征完了したパーティを検出 
         */
        public int getConquestCompletePartyNo()
        {
            for (int index = 1; index <= SingletonMonoBehaviour<ConfPartyDataManager>.Instance.party.Count; ++ index)
            {
                PartyStatusData party = SingletonMonoBehaviour<ConfPartyDataManager>.Instance.getPartyData(index);
                if (party.isNotOpen())
                {
                    // パーティ解放されていない
                    break;
                }
                if ( (party.isConquest()) && (party.isStatusComplete(TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.ApptimeManager>.Instance.now)))
                {
                    return party.partyNo;
                }
            }
            return 0;
        }

        /**
         * 遠征演出終了までまつ 
         */
        public IEnumerator WaitStartConquestScroll(int partyNo, LitJson.JsonData receiveData)
        {
            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();          
            List<string> BundleList = new List<string>();      
            string ExpeditionEndAnimationPath = AssetPathUtil.GetPrefabPath("Effects/Expedition/ExpeditionEndAnimation");
            string voicePath = VoicePathUtil.GetVoicePath("ExpenditionResult", mConfPlayer.secretary, SWORD_EXPEDITION_VOICE_ID);
            
            BundleList.Add(ExpeditionEndAnimationPath);
            BundleList.Add(voicePath);
            
            base.StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));

            yield return base.StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
            PartyScrollPrefab = Assets[ExpeditionEndAnimationPath] as GameObject;
            
            // BGM is stopped, not muted, before the voice plays.
            SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();
            SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(Assets[voicePath] as AudioClip);
            
            PartyScroll = InstantiatePrefabToCanvas(ScrollPos, PartyScrollPrefab);
            PartyScroll.GetComponent<PartySwordManager>().party_no = partyNo;
            // The response is passed to PartySwordManager as a JSON string, not as the object.
            PartyScroll.GetComponent<PartySwordManager>().JsonDataString = receiveData.ToJson();
            PartyScroll.GetComponent<PartySwordManager>().expedetion = true;

            // 入っている刀のアイコンのダウンロードを行う
            yield return StartCoroutine(SingletonMonoBehaviour<SwordIconDownloadManager>.Instance.DownloadSwordIcon(receiveData));
            //遠征結果表示
            PartyScroll.GetComponent<PartySwordManager>().setExpeditionScroll();
            
            PartyScroll.SetActive(true);
            ScrollPos.SetActive(true);
            this.ScrollPos.GetComponent<Toggle>().enabled = true;
            this.ScrollPos.GetComponent<Toggle>().isOn = false;

            // The scroll stays up for 5 seconds and is then hidden; if the toggle was not turned
            // on, another second passes before ScrollPos hides, so an untouched scroll takes 6
            // seconds in total.
            yield return new WaitForSeconds(5f);
            
             PartyScroll.SetActive(false);
            
            if (this.ScrollPos.GetComponent<Toggle>().isOn == false)
            {
                yield return new WaitForSeconds(1f);
            }
            
            ScrollPos.SetActive(false);
            this.ScrollPos.GetComponent<Toggle>().enabled = false;

            SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("ExpeditionResult", false);

        }

        /// <summary>
        /// An empty duty_end_time means no duty is running. Otherwise the string is parsed with
        /// DateTime.Parse, which throws on a bad format, and the result is true once the end time
        /// is at or before ApptimeManager.now.
        /// </summary>
        public Boolean DutyEndCheck()
        {
            if (mConfPlayer.duty_end_time != String.Empty)
            {
                DateTime endTime = System.DateTime.Parse(mConfPlayer.duty_end_time);
                if ((endTime - SingletonMonoBehaviour<ApptimeManager>.Instance.now).TotalSeconds <= 0)
                {
                    //終了
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finishes a duty in this order: load the animations, post /duty/complete, play the end
        /// animation until it ends or is skipped, run the duty ADV, show the parameter panel until
        /// tapped, then tear everything down and rerun UpdateCheck.
        /// </summary>
        IEnumerator DutyEnd()
        {
            //資産群
            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            
            List<string> BundleList = new List<string>();
            
            string DutyFinishAnimationPath = AssetPathUtil.GetPrefabPath("Effects/Duty/DutyFinishAnimation");
            string DutyFinishPanelAnimationPath = AssetPathUtil.GetPrefabPath("Effects/Duty/DutyFinishPanelAnimation");
            
            BundleList.Add(DutyFinishAnimationPath);
            BundleList.Add(DutyFinishPanelAnimationPath);
            
            SingletonMonoBehaviour<AssetBundleManager>.Instance.InitCount(BundleList);     
            base.StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
            yield return base.StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
            
            mDutyEndAnimePrefab = Assets[DutyFinishAnimationPath] as GameObject;
            mDutyParameterPrefab = Assets[DutyFinishPanelAnimationPath] as GameObject;
            
            mDutyEndAnime = InstantiatePrefabToCanvas(ScrollPos, mDutyEndAnimePrefab);
            mDutyParameter = InstantiatePrefabToCanvas(mDutyParameterPos, mDutyParameterPrefab);            
            ScrollPos.SetActive(true);
            ToukenAppServerRequest req = new ToukenAppServerRequest(this);
            // Called with no parameters and true as the third argument, unlike the other requests
            // here.
            yield return StartCoroutine(req.api("/duty/complete", null, true));
            LitJson.JsonData json = req.getReceiveJsonData();
            // Cleared as soon as the response arrives, so DutyEndCheck returns false on the rerun
            // at the end.
            mConfPlayer.duty_end_time = String.Empty;

            mDutyParameter.GetComponent<DutyStatusUpPanelManager>().SetDispInfo(json);
            
            mDutyEndAnime.SetActive(true);
            
            mDutySkip.GetComponent<RawImage>().enabled = true;
            mDutySkip.GetComponent<Toggle>().enabled = true;            
            mDutySkip.GetComponent<Toggle>().isOn = false;

            while ((mDutyEndAnime.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1f) && (mDutySkip.GetComponent<Toggle>().isOn == false))
            {
                yield return null;
            }
            
            mDutySkip.GetComponent<RawImage>().enabled = false;
            mDutySkip.GetComponent<Toggle>().enabled = false;
            
            // ADV会話
            List<Dictionary<string, string>> talk = new List<Dictionary<string, string>>();
            // Each key of json["talk"] other than conversation_id yields one dictionary holding
            // that entry's sword_id, or null when it is absent, in the order the keys are
            // enumerated.
            foreach (string key in ((IDictionary)json["talk"]).Keys)
            {
                if (key == "conversation_id")
                {
                    continue;
                }

                string[] talk_para_tbl = { "sword_id" };
                Dictionary<string, string> talk_para = new Dictionary<string, string>();
                for (int para = 0; para < talk_para_tbl.Length; para++)
                {
                    if (json["talk"][key][talk_para_tbl[para]] != null)
                    {
                        talk_para.Add(talk_para_tbl[para], json["talk"][key][talk_para_tbl[para]].ToString());
                    }
                    else
                    {
                        talk_para.Add(talk_para_tbl[para], null);
                    }
                }

                talk.Add(talk_para);

            }
            // int.Parse throws if talk.conversation_id or type is missing or not numeric.
            int conversation_id = int.Parse(json["talk"]["conversation_id"].ToString());
            yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvDutyStart(int.Parse(json["type"].ToString()), conversation_id, talk, mConfPlayer.furniture_id, false));
            
            mDutyParameter.SetActive(true);
            // Waits for the parameter panel's first play to end before the skip toggle is offered.
            while (mDutyParameter.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            {
                yield return null;
            }
            
            mDutySkip.GetComponent<RawImage>().enabled = true;    
            mDutySkip.GetComponent<Toggle>().enabled = true;         
            mDutySkip.GetComponent<Toggle>().isOn = false;
            
            // No timeout: the sequence stays here until the toggle is turned on.
            while (mDutySkip.GetComponent<Toggle>().isOn == false)
            {
                yield return null;
            }

            
            mDutySkip.GetComponent<RawImage>().enabled = false;
            mDutySkip.GetComponent<Toggle>().enabled = false;
            
            yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.advEffect.FadeOutStart());
            
            mDutyParameter.SetActive(false);
            mDutyEndAnime.SetActive(false);
            SingletonMonoBehaviour<AdvManager>.Instance.DestroyAdv();

            ScrollPos.SetActive(false);

            UnityEngine.Object.Destroy(mDutyEndAnime);
            UnityEngine.Object.Destroy(mDutyParameter);
            
            SingletonMonoBehaviour<HomeContentsManager>.Instance.StartTouchVoice();
            // UpdateCheck does not look at mRNo, so calling it here goes through the priority
            // checks again with mCheckFlg still set; the duty branch is now skipped because
            // duty_end_time was cleared.
            UpdateCheck();
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.IsEnable = true;
        }
		
		
		/// <summary>
		/// Refreshes exactly four labels from ConfPartyDataManager, so getPartyData must serve
		/// parties 1 to 4 and partyText must hold at least four entries.
		/// </summary>
		public void Set()
        {
			PartyStatusData party;
            string text;
            string text2;
			int status;
			for (int i = 1; i <= 4; i++)
            {
				party = TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.ConfPartyDataManager>.Instance.getPartyData(i);
				text = String.Empty;
				text2 = String.Empty;
				status = party.status;
				// The repair label (index 3) replaces the party's own status only when the home
				// JSON has a "party" entry keyed by this party number whose repair value is 1.
				if ( (SingletonMonoBehaviour<HomeContentsManager>.Instance.json["party"].Count > 0 ) &&
					(((IDictionary)SingletonMonoBehaviour<HomeContentsManager>.Instance.json["party"]).Contains(i.ToString())) &&
					(int.Parse(SingletonMonoBehaviour<HomeContentsManager>.Instance.json["party"][i.ToString()]["repair"].ToString()) == 1)	)
				{					
					status = 3;
				}
				if (party.isConquest())
				{
	                // Remaining time is shown as hh:mm:ss using TimeSpan.Hours, so whole days are
	                // dropped. Example: 3725 seconds gives (01:02:05), while 1 day 2 hours gives
	                // (02:00:00).
	                TimeSpan remain = party.remainingTime(SingletonMonoBehaviour<ApptimeManager>.Instance.now);
					if (remain.TotalSeconds > 0)
					{
						text2 = "(" + remain.Hours.ToString("d2") +":" + remain.Minutes.ToString("d2") +":" + remain.Seconds.ToString("d2") +")"; 
					}
					else
					{
						// Overdue or just-finished expeditions show (00:00:00) instead of a
						// negative time.
						text2 = "(" + "00:00:00" + ")";
					}
				}
				// Uses the stored party name, unlike InitPartyStatusText, which builds the 第N部隊
				// label.
				text = party.partyName + "：" + partyStatusName[status] + text2;
                this.partyText[i - 1].text = text;
            }
        }

        /**
         * パーティ状態のテキストを作成する。
         */
        private void InitPartyStatusText()
        {
            int status = (int)STATUS_ID.NOT_;
            for (int index = 1; index <= 4; ++index )
            {
                if ( index > mConfPlayer.max_party )
                {
                    status = (int)STATUS_ID.NOT_;
                }
                else
                {
                    status = (int)STATUS_ID.STAY_;
                }
                this.partyText[index-1].text = "第" + index.ToString() + "部隊：" +
                    partyStatusName[status];
            }
        }
		
        /// <summary>
        /// Saves the instance's scale and anchoredPosition, reparents it with worldPositionStays
        /// false, and then reapplies both values so the prefab keeps its authored layout under the
        /// destination; the prefab must have a RectTransform.
        /// </summary>
        private GameObject InstantiatePrefabToCanvas(GameObject Destination, GameObject Prefab)
        {
            GameObject instance = Instantiate(Prefab, Prefab.transform.position, Prefab.transform.rotation) as GameObject;
            Vector3 scale = instance.transform.localScale;
            Vector2 pos = instance.GetComponent<RectTransform>().anchoredPosition;
            instance.transform.SetParent(Destination.transform, false);
            instance.transform.localScale = scale;
            instance.GetComponent<RectTransform>().anchoredPosition = pos;
            return instance;
        }

        /// <summary>
        /// Gives callers that are not coroutines a way to start LetterViewComplete.
        /// </summary>
        public void LetterViewCompleteFlow()
        {
            this.StartCoroutine(this.LetterViewComplete());
        }

        /// <summary>
        /// Fades out, removes the letter view, reports the read to the server, then shows InfoFox
        /// with two fixed guidance lines and fades back into Default.
        /// </summary>
        IEnumerator LetterViewComplete()
        {
            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeOutStart(null, "FadeFlag"));

            base.StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));

            // The letter object is destroyed before the server call, so a failed request leaves no
            // view to return to.
            Destroy(this.LetterViewObj);
            this.LetterViewPos.SetActive(false);
            yield return base.StartCoroutine(this.sendLetterViewComplete());

            // 資産群
            List<string> BundleList = new List<string>();
            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();

            BundleList.Add(AssetPathUtil.GetInfoFoxPath() + "InfoFox.prefab");

            yield return base.StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

            GameObject InfoFox = Assets[AssetPathUtil.GetInfoFoxPath() + "InfoFox.prefab"] as GameObject;
            GameObject InfoFoxIns = (Instantiate(InfoFox) as GameObject);
            InfoFoxIns.GetComponent<InfoFox>().QuestResultObj = gameObject;
            // The navigator's text is cleared, then replaced below with the letter guidance lines.
            InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().FoxText.Clear();
            InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().FadeOutFlag = false;
            InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().JumpOutFlag = true;

            List<string> text = new List<string>();

            text.Add("手紙は修行が完了するまで\n毎日一通届きます");
            text.Add("届いた内容は刀帳内の\n手紙のボタンから\nいつでも確認することができます");

            InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().FoxText = text;

            // Fades back in to the Animator's Default state, which UpdateCheck also waits for.
            yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeInStart(GetComponent<Animator>(), "Default"));
            InfoFoxIns.GetComponent<InfoFox>().FoxNavi.SetActive(true);

            SingletonMonoBehaviour<HomeContentsManager>.Instance.HeaderContentsManager.OpenOrCloseFlag = false;

            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.IsEnable = true;
        }

        /// <summary>
        /// Removes the letter from local data before posting /home/readletter with its serial and
        /// letter ids.
        /// </summary>
        IEnumerator sendLetterViewComplete()
        {
            ToukenAppServerRequest req = new ToukenAppServerRequest(this);

            LetterData letterData = SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.getLetterData();
            SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.removeLetterData(letterData);

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("serial_id", letterData.serialID.ToString());
            param.Add("letter_id", letterData.letterID.ToString());
            yield return StartCoroutine(req.api("/home/readletter", param, false));
        }

        /// <summary>
        /// Restores input after an event: hides the skip overlay, lets the shortcut open and
        /// resumes touch voice.
        /// </summary>
        public void setBottonOn()
        {
            this.mDutySkip.GetComponent<RawImage>().enabled = false;
            GetComponent<ShortCut>().CanOpen = true;
            SingletonMonoBehaviour<HomeContentsManager>.Instance.StartTouchVoice();
        }

        /// <summary>
        /// Mirror of setBottonOn, used while a check or event is pending.
        /// </summary>
        private void setBottonOff()
        {
            this.mDutySkip.GetComponent<RawImage>().enabled = true;
            GetComponent<ShortCut>().CanOpen = false;
            SingletonMonoBehaviour<HomeContentsManager>.Instance.StopTouchVoice();
        }
	}
}
