/*
 * Edits the profile message. When the input field gains focus, the stored message is copied into
 * the display texts, and edits are truncated as they are typed. Saving first runs a local word
 * check, then sends the text to the server's /user/edit endpoint. If the server still flags the
 * text, the previous message is restored in the UI and in the shared record, and the last accepted
 * message is sent again. introductionStr tracks that last accepted message; it is cleared on every
 * enable and refilled by getIntroduction.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.API
{
    public class RecordMessage : TORVATRAMonoBehaviour 
    {
        public string str;
        public UnityEngine.UI.InputField input_filed;
        public UnityEngine.UI.Text placeholser;
        public UnityEngine.UI.Text hold_text;
        public UnityEngine.UI.Text  text;
        public RecordButton edit_button;
        
        /// <summary>
        /// 0 while the field is unfocused and 1 once the focus-gain handling in Update has run, so
        /// that handling runs once per focus.
        /// </summary>
        private int active_flag;
        public RecordData recordData;

        public GameObject ngWordPopup;

        public string introductionStr = "";

        public AudioClip ButtonSe;

        JsonData json;

        public void OnEnable() 
        {
            // ButtonSe is assigned only when this load finishes.
            StartCoroutine(BundleLoad());

            recordData = SingletonMonoBehaviour<ConfRecordManager>.Instance.RecordData;
            // Cleared so the next getIntroduction call reloads it from the record.
            introductionStr = string.Empty;  
        }


        public IEnumerator BundleLoad()
        {
            List<string> BundleList = new List<string>();

            string sePath1 = AssetPathUtil.GetSEPath (SoundManager.SE_SELECT);
            BundleList.Add (sePath1);

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck());

            yield return StartCoroutine( SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets (BundleList, Assets) );

            ButtonSe = Assets [sePath1] as AudioClip;
        }

        public void Update() 
        {
            // On the frame focus is gained, the edit button is pushed and all three texts are
            // reset to the placeholder, which holds the saved message.
            if(input_filed.isFocused ) 
            {
                if ( active_flag == 0) {
                    edit_button.PushEditButton();

                    hold_text.text = placeholser.text;
                    text.text = placeholser.text;

                    input_filed.text = placeholser.text;
                    active_flag = 1;
                }            
            } 
            else 
            {
                if ( active_flag == 1) 
                {
                    active_flag = 0;
                }
            }
        }

        public void Message() {
            // Text still equal to the saved message leaves the display unchanged.
            if(input_filed.text.Equals(placeholser.text))
            {
                return;
            }
            text.text = hold_text.text;
            // The input field now renders through text instead of hold_text, which is hidden.
            input_filed.textComponent = text;
            text.enabled = true;
            hold_text.enabled = false;
            text.text = hold_text.text;

            // An emptied field also clears the saved-message placeholder.
            if(input_filed.text.Equals(string.Empty))
            {
                placeholser.text = string.Empty;
            }
        }
        public void HoldMessage() {
            EditIntroduction();
        }

        /// <summary>
        /// テキストのチェック
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string _TextCheck(string str)
        {
            // StringUtil.Length may count differently from string.Length, so the truncation below
            // rechecks its count after each char it drops.
            str = StringUtil.StripUnkownChars(str);
            int length = StringUtil.Length(str);
            if(length == 0)
            {
                return str;
            }
            // Over the limit: trailing chars are dropped until the counted length is 20 or less,
            // so the leading text is kept.
            if(length > 20)
            {
                //20バイト入力制限 
                while(StringUtil.Length(str) > 20)
                {
                    str = str.Remove(str.Length - 1);
                }
            }
            return str;
        }
        public void TextCheck(string value)
        {
            input_filed.text = _TextCheck(input_filed.text);
        }
        public void TextBackCheck(string value)
        {
            hold_text.text = _TextCheck(hold_text.text);
        }

        public void EditIntroduction()
        {
            StartCoroutine(TextApi());
        }

        public void getIntroduction()
        {
            // Filled only when empty; if the record has no message this stores null, which makes
            // AfterTextApi skip its resend.
            if(introductionStr.Equals(string.Empty))
            {
                introductionStr = recordData.Record.introduction_id;
            }

            // With no saved message, all three texts show the default message-field label.
            if( recordData.Record.introduction_id == null ){
                placeholser.text = "メッセージ欄"; 
                hold_text.text   = "メッセージ欄"; 
                input_filed.text = "メッセージ欄";  
            }else{
                placeholser.text = recordData.Record.introduction_id; 
                hold_text.text   = recordData.Record.introduction_id; 
                input_filed.text = recordData.Record.introduction_id;  
            }  
        }

        IEnumerator TextApi()
        {
            ToukenAppServerRequest req = new ToukenAppServerRequest (this);
            // A parameterless /user/edit request is made before the text is checked, and its
            // response is kept in the json field.
            yield return StartCoroutine( req.api ("/user/edit", null,true));
            json = req.getReceiveJsonData ();          

            // A local check of the displayed text; failing it opens the popup without sending
            // anything.
            if(!StringUtil.IsValidString (text.text.ToString ())){              
                ngWordPopupOpen();
                yield break;
            }else{
                StartCoroutine (TextRegisterApi(text.text.ToString()));
            }
        }

        public void ngWordPopupOpen()
        {
            ngWordPopup.SetActive(true);
        }

        public void ngWordPopupClose()
        {
            ngWordPopup.SetActive(false);

            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(ButtonSe);
        }

        IEnumerator TextRegisterApi(string text)
        {                     
            // Kept so the UI and the record can be rolled back if the server rejects the new text.
            string old_text = hold_text.text; 
                        
            // Until the response arrives, the placeholder shows the previous message and hold_text
            // shows the new one.
            placeholser.text = hold_text.text; 
            hold_text.text = text;          

			ToukenAppServerRequest req = new ToukenAppServerRequest (this);
            Dictionary<string, string> param = new Dictionary<string, string> ();
            param.Add ("introduction_id", text);
            yield return StartCoroutine( req.api ("/user/edit", param,false));
			JsonData json = req.getReceiveJsonData ();

            // Server-side word check. On rejection the last accepted message is sent again, the
            // old text is restored in the placeholder and the shared record, and hold_text is
            // shown again in place of the cleared text.
            if((bool)json["is_ngword"])
            {
                yield return StartCoroutine( AfterTextApi ());
                ngWordPopupOpen();

                placeholser.text = old_text;                
                recordData.Record.introduction_id = old_text;

                hold_text.text = old_text;
                this.text.text = string.Empty;

                this.text.enabled = false;
                hold_text.enabled = true;                
            }else{
                // Accepted: the placeholder, the shared record and introductionStr all take the
                // new text.
                placeholser.text = hold_text.text;
                SingletonMonoBehaviour<ConfRecordManager>.Instance.RecordData.Record.introduction_id = placeholser.text;
                introductionStr = hold_text.text;
            }            
        }

        IEnumerator AfterTextApi()
        {
            // Null when no message was ever accepted, so there is nothing to send back to the
            // server.
            if ( this.introductionStr == null){
                yield break;
            }

            ToukenAppServerRequest req = new ToukenAppServerRequest (this);
            Dictionary<string, string> param = new Dictionary<string, string> ();
            param.Add ("introduction_id", this.introductionStr);
            yield return StartCoroutine( req.api ("/user/edit", param,false));
        }
    }
}
