/*
 * Runs first-time registration. Initialize loads the BGM, the sound effects and every scroll
 * node's portrait and voice, then opens either user-name entry or, if the tutorial is already
 * complete, sword selection. A name passes a local check and then /user/name; once accepted, sword
 * selection opens and the current sword's voice plays. Choosing a sword opens a confirm modal
 * whose register button posts the selected id to /tutorial/sword, copies the returned tutorial and
 * secretary values into player data and fades out. Popups and the modal take over the back key
 * while open and clear it when closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Util;
using System;

namespace TORVATRA.Game.Touken.Register {
    public class RegisterManager : SingletonMonoBehaviour<RegisterManager>
    {
		/// <summary>
		/// Voice id passed to VoicePathUtil for each sword's registration line.
		/// </summary>
		private const int REGISTER_VOICE_ID = 27;
        public GameObject UserNameViwe;
        public InputField TextField;
        public string UserName;
        public string PlatformUserName;

        public GameObject CharaSelectViwe;
        public GameObject ScrollContent;
        public CustomScroll customScroll;
        public AudioSource Voice;
        public Button PlaybackButton;
        public GameObject PlaybackButtonNomal;
        public GameObject PlaybackButtonPressed;

        public Toggle UserNameRegisterBt;

        public GameObject SwordRegisterModal;
        public Toggle SwordRegisterModalBt;
        public Toggle SwordRegisterModalCloseBt;
        public Toggle SwordRegisterBt;

        AudioSource SEsources;
        public AudioClip swr_bgm_001;
        public AudioClip selectionSe;

        public Animator RegisterState;
        public SceneManager SceneMgr;

        [SerializeField]
        private PlayerData conf;

        public GameObject ngWordPopup;

        public void Initialize (Animator Anim = null)
        {           
            conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
            RegisterState = Anim;
            SceneMgr = SingletonMonoBehaviour<SceneManager>.Instance.Mgr;
            // Starts with no back-key callback set.
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();

            StartCoroutine (CharaVoiceLoad ());
        }

        IEnumerator CharaVoiceLoad () {

            // The selection view is active while nodes are gathered and assets load; it is hidden
            // again afterwards if the tutorial is not complete.
            CharaSelectViwe.SetActive (true);

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            List<string> BundleList = new List<string>();

            string bgmPath1 = AssetPathUtil.GetBGMPath (SoundManager.BGM_TOP);
            string sePath1 = AssetPathUtil.GetSEPath (SoundManager.SE_SELECT);
            string sePath2 = AssetPathUtil.GetSEPath (SoundManager.SE_PAGER);

			BundleList.Add (bgmPath1);
            BundleList.Add(sePath1);
            BundleList.Add(sePath2);

            CustomScroll Content = ScrollContent.GetComponent<CustomScroll>();
            
            Content.SetNode();

            // Two assets per node, the talk portrait and the registration voice. The same path
            // strings are rebuilt after loading to look them up in Assets, so both loops must
            // build them identically.
            foreach (GameObject Node in Content.NodeList){

                SwordParam Param = Node.GetComponent<SwordParam>();

                // 立ち絵を追加
                string swordSpritePath = AssetPathUtil.GetSwordSpritePath (Param.swordId) + "Talk/" + AssetPathUtil.toPadLeft (Param.swordId) + "_Normal.png";
                BundleList.Add (swordSpritePath);
                // 音声を追加
                BundleList.Add (VoicePathUtil.GetVoicePath ("Album", Param.swordId, REGISTER_VOICE_ID));
            }

            // InitCount gets the complete list before the load starts, and ProgressCheck runs
            // alongside the load.
            SingletonMonoBehaviour<AssetBundleManager>.Instance.InitCount(BundleList);
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck());

            yield return StartCoroutine( SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets (BundleList, Assets) );

            StartCoroutine(SingletonMonoBehaviour<SoundManager>.Instance.SoundRefresh());
            swr_bgm_001 = Assets [bgmPath1] as AudioClip;
            selectionSe = Assets [sePath1] as AudioClip;
            customScroll.PagerSe = Assets [sePath2] as AudioClip;

            foreach (GameObject Node in Content.NodeList) {
                
                SwordParam Param = Node.GetComponent<SwordParam>();
                
                string swordSpritePath = AssetPathUtil.GetSwordSpritePath (Param.swordId) + "Talk/" + AssetPathUtil.toPadLeft (Param.swordId) + "_Normal.png";
                Param.charaImg.sprite = Assets [ swordSpritePath ] as Sprite;            
                Param.Voice = Assets [VoicePathUtil.GetVoicePath ("Album", Param.swordId, REGISTER_VOICE_ID)] as AudioClip;
            }
            
            // A completed tutorial skips name entry and goes straight to sword selection;
            // otherwise the selection view is hidden and the name view is left as it is.
            if(Tutorial.Tutorial.isCompelte ((uint)conf.tutorial, Tutorial.Tutorial.TUTORIAL_NAME) == true)
            {
                RegisterStateChange ();
            }
            else 
            {
                CharaSelectViwe.SetActive (false);
            }
            // The BGM and the fade-in start only after all assets are assigned.
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM (swr_bgm_001);
            SingletonMonoBehaviour<SceneManager>.Instance.FadeIn (RegisterState,"FadeFlag");
        }
        
        public void TextCheck(string value)
        {
            //長いかどうかチェック
            string str = StringUtil.StripUnkownChars(TextField.text);
            int Length = StringUtil.Length(str);
            if(Length == 0)
            {
                TextField.text = string.Empty;
            }
            // Cuts to 12 by removing Length - 12 chars from index 11, which keeps the first 11 and
            // the last one when StringUtil.Length matches the char count; for example 15 chars
            // gives Remove(11, 3), keeping indices 0–10 and 14.
            if(Length > 12)
            {
                string result = str.Remove(11, Length - 12);
                TextField.text = result;
            }
            TextField.text = StringUtil.StripUnkownChars(TextField.text);
        }

        public void UserNameRegister () {
            BtSE();
            // Disabled against repeat taps; it is re-enabled here on a local failure, or by
            // ngWordPopupClose after a server rejection.
            UserNameRegisterBt.interactable = false;
            //Apiへ登録
            UserName = TextField.text;
            // Local check: an empty or invalid name opens the popup without sending a request.
            if(StringUtil.IsValidString(UserName) == false || TextField.text.Length == 0) {
                ngWordPopupOpen();
                UserNameRegisterBt.interactable = true;
                return;
            }else{
                StartCoroutine(UserNameRegisterApi(UserName));
            }
        }

        private IEnumerator UserNameRegisterApi (string TextId) {
            using (var req = new ToukenAppServerRequest (this)) {
                Dictionary<string, string> param = new Dictionary<string, string> ();
                param.Add ("text_id", TextId);
                yield return StartCoroutine( req.api ("/user/name", param,false));
                JsonData Json = req.getReceiveJsonData ();

                // A server rejection leaves the name unsaved and the button disabled until the
                // popup closes.
                if((bool)Json["is_ngword"])
                {
                    ngWordPopupOpen();
                    yield break;
                }
            }

            // Reached only on acceptance: sword selection opens and the player name is stored
            // locally.
            RegisterStateChange();
            SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.name = UserName;            
        }

        private void ngWordPopupOpen ()
        {                                
            ngWordPopup.SetActive(true);

            // Replaces any back-key callback so that back closes the popup.
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(ngWordPopupClose);  
        }

        public void ngWordPopupClose () {
            UserNameRegisterBt.interactable = true;
            BtSE();
            ngWordPopup.SetActive(false);

            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
        }

        void RegisterStateChange ()
        {
            CharaSelectViwe.SetActive (true);
            UserNameViwe.SetActive (false);
            customScroll.InitScroll();
            RegisterState.SetBool ("RegisterFlag",true);
            PlayVoice();
        }

        public void PlayVoice ()
        {
            // The playback button stays disabled and shows its pressed image until VoiceCheck sees
            // the clip end.
            PlaybackButton.enabled = false;
            // Voice of the node at the scroll's current index NodeCount.
            Voice.clip = customScroll.NodeList[customScroll.NodeCount].GetComponent<SwordParam>().Voice;
            PlaybackButtonNomal.SetActive (false);
            PlaybackButtonPressed.SetActive (true);
            Voice.Play ();
            StartCoroutine (VoiceCheck ());
        }

        private IEnumerator VoiceCheck () {
            // Polls once per frame until the clip stops, then restores the normal button image.
            while (Voice.isPlaying) {
                yield return null;
            }
            PlaybackButtonNomal.SetActive (true);
            PlaybackButtonPressed.SetActive (false);
            Voice.Stop ();
            PlaybackButton.enabled = true;
        }

        public void SwordRegisterModalOpen () {
            BtSE();
            // Scrolling is disabled while the modal is open; SwordRegisterApi later reads the
            // scroll's current node.
            customScroll.enabled = false;
            SwordRegisterModal.SetActive( true );
            SwordRegisterModalBt.interactable = false;

            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(SwordRegisterModalClose);  
        }

        public void SwordRegisterModalClose () {
            BtSE();
            customScroll.enabled = true;
            SwordRegisterModal.SetActive( false );
            SwordRegisterModalBt.interactable = true;

            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
        }

        public void SwordRegister() {
            BtSE();
            // Both modal buttons are disabled, so they cannot be tapped while the request is in
            // flight.
            SwordRegisterModalCloseBt.interactable = false;
            SwordRegisterBt.interactable = false;
            StartCoroutine (SwordRegisterApi());
        }

        private IEnumerator SwordRegisterApi () {
            JsonData Json;
            using (var req = new ToukenAppServerRequest (this)) {
                Dictionary<string, string> param = new Dictionary<string, string> ();
                // The request is disposed before the response fields are read; Json is captured
                // inside the using block.
                param.Add ("sword_id", customScroll.NodeList[customScroll.NodeCount].GetComponent<SwordParam>().swordId.ToString ());      
                yield return StartCoroutine (req.api ("/tutorial/sword", param, false));
                Json = req.getReceiveJsonData ();
            }
            // tutorial, secretary and secretary_serial_id from the response are written into
            // player data before the fade-out.
            conf.tutorial = JsonUtil.toInt (Json ["tutorial"]);
            conf.secretary = JsonUtil.toInt (Json ["secretary"]);
            conf.secretary_serial_id = JsonUtil.toInt (Json ["secretary_serial_id"]);
            SingletonMonoBehaviour<SceneManager>.Instance.FadeOut (RegisterState,"FadeFlag");
        }

        public void BtSE() {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE (selectionSe);
        }

        public void SceneLoad () {
			// Sets the main flag and enables the Home UI view.
			SingletonMonoBehaviour<SceneManager>.Instance.MainFlag = true;
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView ("Home", false);
        }
    }
}
