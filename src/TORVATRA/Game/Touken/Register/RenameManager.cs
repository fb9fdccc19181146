/*
 * Changes the player name. On start it loads and plays the top BGM and the select sound, then
 * fades in. Submitting runs a local check and then /user/name. On acceptance it stores the name in
 * player data, sets the scene's main flag, fades out and enables the Home view. A rejected name
 * opens a popup, and closing it re-enables the submit button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Util;

namespace TORVATRA.Game.Touken.Register {

    public class RenameManager : MonoBehaviour {

        public InputField TextField;
        public string UserName;
        public Toggle UserNameRegisterBt;

        [SerializeField]
        private PlayerData conf;

        public GameObject ngWordPopup;

        public AudioClip swr_bgm_001;
        public AudioClip selectionSe;

        private IEnumerator Start()
        {
            conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            List<string> BundleList = new List<string>();

            string bgmPath1 = AssetPathUtil.GetBGMPath (SoundManager.BGM_TOP);
            string sePath1 = AssetPathUtil.GetSEPath (SoundManager.SE_SELECT);

            BundleList.Add (bgmPath1);
            BundleList.Add(sePath1);

            // The progress display runs alongside the load.
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck());

            yield return StartCoroutine( SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets (BundleList, Assets) );

            swr_bgm_001 = Assets [bgmPath1] as AudioClip;
            selectionSe = Assets [sePath1] as AudioClip;

            SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM (swr_bgm_001);
            SingletonMonoBehaviour<SceneManager>.Instance.FadeIn (null, "FadeFlag");
        }

        public void TextCheck(string value)
        {
            // Unlike registration, unknown characters are not stripped and an empty field is left
            // untouched.
            string str = TextField.text;
            int Length = StringUtil.Length(str);
            if(Length == 0)
            {
                return;
            }
            // The same cut as registration: over 12, the first 11 chars and the last one remain
            // when the count matches the char count; for example 14 chars gives Remove(11, 2),
            // keeping indices 0–10 and 13.
            if(Length > 12)
            {
                string result = str.Remove(11, Length - 12);
                TextField.text = result;
            }
            
        }

        public void UserNameRegister () {
            BtSE();
            // Stays disabled after a server rejection until ngWordPopupClose; a local failure
            // re-enables it at once.
            UserNameRegisterBt.interactable = false;
            //Apiへ登録
            UserName = TextField.text;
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

                // A rejected name returns here, so player data and the scene stay as they are.
                if((bool)Json["is_ngword"])
                {
                    ngWordPopupOpen();
                    yield break;
                }
            }
            // Stored locally only after the server accepts it.
            conf.name = UserName;

			SingletonMonoBehaviour<SceneManager>.Instance.MainFlag = true;
            SingletonMonoBehaviour<SceneManager>.Instance.FadeOut (null, "FadeFlag");
            SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView ("Home", false);
        }

        /// <summary>
        /// Unlike registration, opening the popup leaves the back key as it is.
        /// </summary>
        private void ngWordPopupOpen ()
        {
            ngWordPopup.SetActive(true);
        }

        public void ngWordPopupClose () {
            UserNameRegisterBt.interactable = true;
            BtSE();
            ngWordPopup.SetActive(false);
        }

        public void BtSE() {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE (selectionSe);
        }
    }
}
