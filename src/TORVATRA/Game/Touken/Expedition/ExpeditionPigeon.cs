/*
 * Handles the complete button of a running expedition and the end-of-expedition scroll animation.
 * PigeonCompleteBtn opens a confirm popup or a shop popup depending on the held count of item 21.
 * Confirming runs UsePigeon, which finds the party on the selected era and area, plays the scroll,
 * calls the server with that party and then opens the ExpeditionResult view. SetEndScroll plays
 * the same scroll for a given party and data without a server call. Popups and coroutines rewrite
 * the back key callbacks as they go, and expedition data comes from the ExpenditionManager on the
 * same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;


using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.ViewHelper;

using TORVATRA.Game.Touken.Util;
using LitJson;

namespace TORVATRA.Game.Touken.Expedition
{
    public class ExpeditionPigeon : TORVATRAMonoBehaviour
    {
        public GameObject mCompleteBtn;
        public GameObject mUsePigeonPop;
        public Text mBeforePigeonNum;
        public Text mAfterPigeonNum;
        public GameObject mShopPop;

        //伝書鳩
        public GameObject mCompleteScrollPos;
        public GameObject mCompleteScrollPrefab;
        public GameObject mCompleteScroll;

        /// <summary>
        /// Static, so every instance shares it and it outlives this component; OnEnable clears it
        /// and ShopPopYesBtn sets it.
        /// </summary>
        public static bool convenientTool = false;
        private void OnEnable()
        {
            convenientTool = false;
            // The complete button starts non-interactable on each enable;
            // ExpeditionObjects.changeActivePartySelectOrReturnBtn turns it on together with the
            // return button.
            mCompleteBtn.GetComponent<Toggle>().interactable = false;
        }

        public void PigeonCompleteBtn() {
            // With at least one item 21, the confirm popup shows the count before and after use,
            // e.g. 3 and 2; with none, the shop popup opens instead.
            if (ConfManager.Instance.PlayerData.item[21] > 0) {
                mUsePigeonPop.SetActive(true);
                mBeforePigeonNum.text = ConfManager.Instance.PlayerData.item[21].ToString();
                mAfterPigeonNum.text = (ConfManager.Instance.PlayerData.item[21] - 1).ToString();

                // Earlier back key callbacks are cleared first, then PopNoBtn and PlaySeSelect are
                // both registered for the back key.
                SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
                SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(PopNoBtn));
                SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(PlaySeSelect));
            }
            else
            {
                mShopPop.SetActive(true);
                SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
                SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(PopNoBtn));
                SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(PlaySeSelect));
            }
        }

        /// <summary>
        /// Hides both popups, whichever one is open, and resets the back key callbacks.
        /// </summary>
        public void PopNoBtn() {
            mUsePigeonPop.SetActive(false);
            mShopPop.SetActive(false);
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
        }

        /// <summary>
        /// Overload for a single popup passed in from the UI.
        /// </summary>
        public void PopNoBtn(GameObject pop)
        {
            pop.SetActive(false);
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
        }

        public void UsePigeonPopYesBtn()
        {
            mUsePigeonPop.SetActive(false);
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            // An empty delegate replaces the cleared callbacks; calling it does nothing, so the
            // back key has no effect while UsePigeon runs.
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(delegate(){});
            StartCoroutine(UsePigeon());
        }

        IEnumerator UsePigeon()
        {
            // party_no stays 0 if no summary entry matches. The match uses the flat field id
            // (SelectedEraId - 1) * 4 + SelectedAreaId, e.g. era 2 area 3 gives 7.
            int party_no = 0;
            for (int i = 0; i < GetComponent<ExpenditionManager>().data["summary"].Count; i++)
            {
                int field_id = int.Parse(GetComponent<ExpenditionManager>().data["summary"][i]["field_id"].ToString());

                if (field_id == (GetComponent<ExpenditionManager>().SelectedEraId - 1) * 4 + GetComponent<ExpenditionManager>().SelectedAreaId)
                {
                    party_no = int.Parse(GetComponent<ExpenditionManager>().data["summary"][i]["party_no"].ToString());
                    break;
                }
            }
            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            List<string> BundleList = new List<string>();
            string ExpeditionEndAnimationPath = AssetPathUtil.GetPrefabPath("Effects/Expedition/ExpeditionEndAnimation");
            string voicePath = VoicePathUtil.GetVoicePath("ExpenditionResult", ConfManager.Instance.PlayerData.secretary, 5);
            BundleList.Add(ExpeditionEndAnimationPath);
            BundleList.Add(voicePath);

            // The progress check is started without being awaited, so it runs alongside the asset
            // load.
            StartCoroutine(SceneManager.Instance.ProgressCheck(false));
            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));

            mCompleteScrollPrefab = Assets[ExpeditionEndAnimationPath] as GameObject;
            mCompleteScroll = Instantiate(mCompleteScrollPrefab);
            mCompleteScroll.transform.SetParent(mCompleteScrollPos.transform, false);
            mCompleteScroll.GetComponent<PartySwordManager>().party_no = party_no;
            mCompleteScroll.GetComponent<PartySwordManager>().JsonDataString = GetComponent<ExpenditionManager>().data.ToJson();
            mCompleteScroll.GetComponent<PartySwordManager>().expedetion = true;
            // setExpeditionScroll is called only after the party's sword icons have finished
            // downloading.
            yield return StartCoroutine(SingletonMonoBehaviour<SwordIconDownloadManager>.Instance.DownloadSwordIconParty(GetComponent<ExpenditionManager>().data));
            mCompleteScroll.GetComponent<PartySwordManager>().setExpeditionScroll();

            mCompleteScrollPos.SetActive(true);
            SoundManager.Instance.StopBGM();
            SoundManager.Instance.PlayVoice(Assets[voicePath] as AudioClip);
            mCompleteScrollPos.GetComponent<Toggle>().enabled = true;
            // isOn is cleared first so an earlier tap cannot skip the wait; the loop ends when the
            // animation reaches normalizedTime 1 or the toggle is turned on.
            mCompleteScrollPos.GetComponent<Toggle>().isOn = false;
            while (mCompleteScroll.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1f
                && !mCompleteScrollPos.GetComponent<Toggle>().isOn)
            {
                yield return null;
            }

        // FinishData and UsePigeonFlg are filled in before the server call is made.
        ConfConquestManager.Instance.FinishData.finished_party_no = party_no;
        ConfConquestManager.Instance.FinishData.completed = false;

            ConfConquestManager.Instance.UsePigeonFlg = true;

            // The using block disposes the request once the reply is read; the whole reply is kept
            // in conquestCompleteReceiveData.
            using (ToukenAppServerRequest req = new ToukenAppServerRequest(this))
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("party_no", party_no.ToString());
                
                yield return StartCoroutine(req.api("/conquest/skyrocket", param, false));
                JsonData receiveData = req.getReceiveJsonData();
                ConfConquestManager.Instance.conquestCompleteReceiveData = receiveData;

                // The local count of item 21 is replaced by the server's num when the reply lists
                // it, and set to 0 when the item block or entry 21 is absent.
                if (receiveData.Contains("item"))
                {
                    if (receiveData["item"].Contains(21.ToString()))
                    {
                        ConfManager.Instance.PlayerData.item[21] = int.Parse(receiveData["item"][21.ToString()]["num"].ToString());
                    }
                    else
                    {
                        ConfManager.Instance.PlayerData.item[21] = 0;
                    }
                }
                else
                {
                    ConfManager.Instance.PlayerData.item[21] = 0;
                }
            }
            // The result view opens only after the reply has been applied.
            SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("ExpeditionResult", false);
        }

        public void ShopPopYesBtn() {
            // convenientTool stays true until this component is enabled again.
            convenientTool = true;
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("Shop", false);
        }

        public void PlaySeSelect()
        {
            // The select sound comes from ExpenditionManager on the same GameObject.
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GetComponent<ExpenditionManager>().swr_se_003);
        }

        // スクロールの設定
        public IEnumerator SetEndScroll(int stopPartyId, JsonData data) {

            // Same display sequence as UsePigeon, but with the party id and data passed in and no
            // server call or result view; a caller that yields on it resumes once the scroll ends
            // or is tapped.
            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            List<string> BundleList = new List<string>();
            string ExpeditionEndAnimationPath = AssetPathUtil.GetPrefabPath("Effects/Expedition/ExpeditionEndAnimation");
            string voicePath = VoicePathUtil.GetVoicePath("ExpenditionResult", ConfManager.Instance.PlayerData.secretary, 5);
            BundleList.Add(ExpeditionEndAnimationPath);
            BundleList.Add(voicePath);

            StartCoroutine(SceneManager.Instance.ProgressCheck(false));
            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));

            // The scroll fields are read and written through the ExpeditionPigeon found on this
            // GameObject.
            ExpeditionPigeon ep = GetComponent<ExpeditionPigeon>();
            ep.mCompleteScrollPrefab = Assets[ExpeditionEndAnimationPath] as GameObject;
            ep.mCompleteScroll = Instantiate(ep.mCompleteScrollPrefab);
            ep.mCompleteScroll.transform.SetParent(ep.mCompleteScrollPos.transform, false);

            // Waits one frame at a time until the new instance has a PartySwordManager, with no
            // time limit.
            while (true)
            {
                if (ep.mCompleteScroll.GetComponent<PartySwordManager>() != null)
                {
                    break;
                }
                yield return null;
            }
            ep.mCompleteScroll.GetComponent<PartySwordManager>().party_no = stopPartyId;
            ep.mCompleteScroll.GetComponent<PartySwordManager>().JsonDataString = data.ToJson();
            ep.mCompleteScroll.GetComponent<PartySwordManager>().expedetion = true;
            // As in UsePigeon, setExpeditionScroll runs only after the icons are downloaded.
            yield return StartCoroutine(SingletonMonoBehaviour<SwordIconDownloadManager>.Instance.DownloadSwordIconParty(data));
            ep.mCompleteScroll.GetComponent<PartySwordManager>().setExpeditionScroll();

            ep.mCompleteScrollPos.SetActive(true);
            SoundManager.Instance.StopBGM();
            SoundManager.Instance.PlayVoice(Assets[voicePath] as AudioClip);
            ep.mCompleteScrollPos.GetComponent<Toggle>().enabled = true;
            ep.mCompleteScrollPos.GetComponent<Toggle>().isOn = false;
            // Ends on animation completion or a tap on the toggle, as in UsePigeon.
            while (ep.mCompleteScroll.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1f
                && !ep.mCompleteScrollPos.GetComponent<Toggle>().isOn)
            {
                yield return null;
            }
        }
    }
}
