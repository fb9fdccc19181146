/*
 * Shows an update notice panel when the server-side update flag is set. Awake hides the panel,
 * Initialize checks ToukenAppServerRequest.updateFlag and reveals it, and OnUpdateOpenBtn opens
 * the Android store page. The CheckUpdateInfo coroutine can also fetch a JSON file holding a
 * version, retrying up to five times, before running the same flag check.
 */
using System;
using System.Collections;
using System.Collections.Generic; 
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;
using TORVATRA.Game.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Home;

namespace TORVATRA.Game.Touken.Common
{
    /* 更新のチェックを行うClass */
    public class AppUpdateManager: TORVATRAMonoBehaviour
    {
        [SerializeField] private ToukenConf gameConf;

        // updatecontentオブジェクト
        public GameObject updateContent;
        
        // updateprogress
        public GameObject updateInfoText;
        
        public Text updateInfoText2;

        // json
        private JsonData jsonData;

        // アップデート情報取得URL
        private string updateInfoUrl;

        // クライアントバージョン
        private string clientVersion = "0.0";

        // 最新バージョン
        private string latestVersion = "0.0";

        /// <summary>
        /// 初期化
        /// </summary>
        void Awake()
        {
            // Hidden first so the panel only appears once the flag check turns it on.
            updateContent.SetActive(false);
        }

        public void Initialize()
        {
            CheckClientVersionWithLatest();
        }

        /// <summary>
        /// クライアントのバージョンを取得
        /// </summary>
        private void GetClientVersion()
        {
            clientVersion = AndroidBundleVersionManager.GetVersionName();
        }

        /// <summary>
        /// アップデート情報を確認
        /// </summary>
        /// <returns></returns>
        private IEnumerator CheckUpdateInfo()
        {
            // The request path is updateInfoUrl followed by "_android".
            string url = updateInfoUrl + "_";
            url += "android";

            int failCount = 0;
            while (failCount < 5)
            {
                // The tick count appended as a query string gives every attempt a distinct URL, so
                // a cached reply is not reused.
                using (WWW www = new WWW (url + "?" + DateTime.Now.Ticks)) {
                    yield return www;
                    if (www.error == null) {
                        jsonData = JsonMapper.ToObject(www.text);
                        // A reply without a version key ends the coroutine early and skips the
                        // flag check below.
                        if (!jsonData.Contains("version"))
                        {
                            yield break;
                        }
                        latestVersion = jsonData["version"].ToString();
                        break;
                    }
                    else {
                        // A failed request waits one second before retrying; after five failures
                        // the loop ends and the check still runs with latestVersion unchanged.
                        yield return new WaitForSeconds(1); // リトライ時間
                    }
                }
                failCount++;
            }

            CheckClientVersionWithLatest();
        }

        /// <summary>
        /// クライアント バージョンと最新バージョンを比較し更新通知を出すかどうか
        /// </summary>
        private void CheckClientVersionWithLatest()
        {
            // Only the server flag decides; when it is false nothing changes and the panel stays
            // hidden.
            if  (ToukenAppServerRequest.updateFlag == true) {
                updateContent.SetActive(true);
                return;
            }
        }

        public void OnUpdateOpenBtn()
        {
            string url = "market://details?id=com.torvatra.games.touken";
            Application.OpenURL(url);
        }
    }
}
