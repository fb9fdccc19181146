/*
 * Shows the current news entries as modal windows on the home screen, downloading an image only
 * for entries whose ids are not in the list stored in PlayerPrefs. Initialize reads that stored
 * list, then waits on CreateNewsModal, which starts one Create coroutine per new entry and waits
 * until every entry has been counted in NewsCount. OldNewsListDelete then trims the stored list to
 * ids still present in the news. NewsChildCheck waits until all modal children are gone and the
 * home download flag is set, then hides the mask and clears the news.
 */
using UnityEngine;
using System.Collections;
using TORVATRA.Game.Touken.Common;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Conf;
using System;
using UnityEngine.UI;
using UniLinq;

namespace TORVATRA.Game.Touken.Home
{

    public class NewsManager : SingletonMonoBehaviour<NewsManager>
    {
        #region Field

        /// <summary>
        /// Player data taken from ConfManager in Initialize; its news list drives the modals and is
        /// set to null by NewsChildCheck.
        /// </summary>
        public PlayerData conf;
        List<string> NewsList;
        /// <summary>
        /// Ids read from PlayerPrefs; entries found here are counted without being downloaded.
        /// </summary>
        List<string> PrefNewsList;
        public Image Mask;
        public GameObject PartyStatusObj;
        /// <summary>
        /// Raised once per entry, either for a stored id or at the end of Create; CreateNewsModal
        /// waits until it equals the news count.
        /// </summary>
        public int NewsCount = 0;
        /// <summary>
        /// Ids in the order their downloads started, used afterwards to order the modal children.
        /// </summary>
        public List<string> newsIdList;

        #endregion

        #region Unity Method

        void Awake()
        {
            // A second instance removes only this component and leaves its GameObject in place.
            if (this != SingletonMonoBehaviour<NewsManager>.Instance)
            {
                Destroy(this);
                return;
            }
        }

        #endregion

        #region  Method
        public IEnumerator Initialize()
        {
            conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
            NewsCacheListClear();
            NewsList = new List<string>();
            var news_id = PlayerPrefs.GetString("bunner_news_ids");
            var old_news_id = PlayerPrefs.GetString("news_id");
            // Stored ids are one comma-joined string, so "4,7" becomes the list 4 and 7.
            PrefNewsList = new List<string>(news_id.Split(','));
            // The modals must be built first because the trim below needs NewsList filled.
            yield return StartCoroutine(CreateNewsModal());

            OldNewsListDelete();

            // Started without waiting, so Initialize ends while the modals may still be open.
            StartCoroutine(NewsChildCheck());

            yield break;

        }

        /// <summary>
        /// お知らせモーダルを作る
        /// </summary>
        /// <returns>The news modal.</returns>
        IEnumerator CreateNewsModal()
        {
            if (conf.news == null)
            {
                yield break;
            }

            SingletonMonoBehaviour<HomeContentsManager>.Instance.GetComponent<Animator>().SetBool("OnNews", true);

            newsIdList = new List<string>();
            Mask.enabled = true;
            var newsList = conf.news;
            newsList.Reverse();
            foreach (var dicData in newsList)
            {
                NewsList.Add(dicData["news_id"].ToString());
                if (PrefNewsList.Contains(dicData["news_id"].ToString()))
                {
                    NewsCount++;
                    continue;
                }
                // Webからダウンロードする
                StartCoroutine(Create(dicData));
            }
            // Create coroutines run side by side and finish in any order, so this polls each frame
            // until every entry has been counted; a download that never completes keeps it
            // waiting.
            while (NewsCount != conf.news.Count)
            {
                yield return null;
            }
            // Children follow download start order, not finish order, from sibling index 1:
            // newsIdList "12","9" puts the modal for 12 at index 1 and the one for 9 at index 2.
            for (int i = 0; i < newsIdList.Count; i++)
            {
                foreach (Transform Child in this.transform)
                {
                    var Id = Child.GetComponent<EventParam>().newsId;
                    if (Id == newsIdList[i])
                    {
                        Child.SetSiblingIndex(i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// お知らせ画像生成
        /// </summary>
        /// <returns>The create.</returns>
        /// <param name="news">News.</param>
        IEnumerator Create(Dictionary<string, string> news)
        {
            // Recorded before any wait so the list keeps start order.
            newsIdList.Add(news["news_id"].ToString());
            // テクスチャのダウンロード
            WWW www = new WWW(news["image"] + "?" + DateTime.Now.Ticks);
            // The tick count in the query string makes each request URL differ, so a cached copy
            // of the image is not reused.
            while (!www.isDone)
            {
                yield return null;
            }

            yield return www;

            // テクスチャを画像に変換
            Texture2D texture = www.texture;
            Rect rect = new Rect(0.0f, 0.0f, texture.width, texture.height);
            Vector2 pivot = new Vector2(0.5f, 0.5f);
            Sprite sprite = Sprite.Create(texture, rect, pivot);


            GameObject EventObj = Instantiate(SingletonMonoBehaviour<HomeContentsManager>.Instance.EventModal);
            EventObj.transform.SetParent(this.transform, false);
            var Param = EventObj.GetComponent<EventParam>();
            Param.newsId = news["news_id"].ToString();
            // The image is used only when the STATUS header holds " 200 ", as in "HTTP/1.1 200
            // OK"; otherwise the error sprite is shown and the entry is still counted.
            if (www.responseHeaders.ContainsKey("STATUS") && www.responseHeaders["STATUS"].Contains(" 200 "))
            {
                Param.EventWindow.sprite = sprite;
            }
            else
            {
                Param.EventWindow.sprite = Param.ErrorSprite;
            }
            www.Dispose();
            NewsCount++;
        }
        /// <summary>
        /// 古いイベント達を消す
        /// </summary>
        void OldNewsListDelete()
        {
            if (conf.news == null)
            {
                return;
            }

            // Stored "3,5" with current news 5 and 8 is saved back as "5".
            IEnumerable<string> common = NewsList.Intersect(PrefNewsList);
            PrefNewsList = common.ToList();
            PlayerPrefs.SetString("bunner_news_ids", string.Join(",", PrefNewsList.ToArray()));
        }
        /// <summary>
        /// キャッシュを消す
        /// </summary>
        void NewsCacheListClear()
        {
            PlayerPrefs.DeleteKey("news_id");
        }

        /// <summary>
        /// newsList Checker
        /// </summary>
        /// <returns>The child check.</returns>
        IEnumerator NewsChildCheck()
        {
            while (this.transform.childCount != 0)
            {
                yield return null;
            }

            while (!SingletonMonoBehaviour<HomeContentsManager>.Instance.DownLoadFlag)
            {
                yield return null;
            }
            SingletonMonoBehaviour<HomeContentsManager>.Instance.GetComponent<Animator>().SetBool("OnNews", false);
            Mask.enabled = false;
            // With news null, a later Initialize makes CreateNewsModal and OldNewsListDelete
            // return at once.
            conf.news = null;
        }
        #endregion
    }
}
