/*
 * Runs the present box on the home screen: it loads pending and received presents from the server,
 * shows them through a PresentScrollList on the same object, and claims one or all of them.
 * Initialize runs PresentInfo, which rebuilds presentList and historyList from /receive/list.
 * OnGetPresent and OnGetPresentAll pass the chosen entries to GetPresentInfo, which posts their
 * serial ids to /receive/get and hands the reply to CheckGetPresent. That method splits the sent
 * entries into claimed and unclaimed, updates both lists, the header resources and the present
 * count, and opens the matching popups. The back key callback is swapped as each popup opens and
 * closes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;


namespace TORVATRA.Game.Touken.Home
{
	public class PresentManager : TORVATRAMonoBehaviour
	{
		//シーン上のインスタンス
		public GameObject presentStateManager;
		public GameObject presentAllGetBtn; 		//一括受け取りボタン
		public GameObject presentGetActionContent; 	//一括受け取りポップアップ
		public GameObject getPresentIconContent; 	//受け取りアイテムのアイコンのコンテンツ
		public GameObject getPresentTextContent; 	//受け取りアイテムの名前のコンテンツ
		public GameObject iconContent; 				//ポップアップから演出のスクリプトに受け渡し
		public GameObject presentOverPopContent; 	//一括受け取り失敗ポップアップ
		public GameObject presentOverText; 			//一括受け取り失敗したアイテムの名前
		/// <summary>
		/// Blocks input while a claim is in flight; ActivateDontTouchLayer flips its state, so
		/// calls must come in pairs.
		/// </summary>
		public GameObject presentDontTouchLayer; 	//ドンタッチレイヤー
		[SerializeField] private ListScroll scrollObject;
		public GameObject listTab;		//プレゼント一覧のタブ
		public GameObject historyTab;	//受け取り済みのタブ

		//サーバから受け取った情報
		List<Dictionary<string, object>> presentList = new List<Dictionary<string, object>>(); //プレゼント一覧
		/// <summary>
		/// Both lists hold one dictionary per present; claimed entries move from presentList to the
		/// front of historyList, which is kept to at most 100 entries.
		/// </summary>
		List<Dictionary<string, object>> historyList = new List<Dictionary<string, object>>(); //受け取り済み一覧
		//プレゼント情報のキー
		readonly string[] PRESENT_LIST_KEY = new string[] { "serial_id", "from_id", "from_name", "item_type", "item_id", "item_num", "name", "reason", "message", "created_at" };
		/// <summary>
		/// The history key set adds received_at, which ShowGetPopUp also sets on newly claimed
		/// entries so both kinds can be sorted by it.
		/// </summary>
		readonly string[] PRESENT_HISTORY_KEY = new string[] { "serial_id", "from_id", "from_name", "item_type", "item_id", "item_num", "name", "reason", "message","received_at", "created_at" };

		void Start()
		{
			scrollObject.GetComponent<ListScroll>().CanvasCamera = HomeContentsManager.Instance.CanvasCamera.GetComponent<Camera>();
			// Starts hidden so that the first toggle in a claim shows it.
			presentDontTouchLayer.gameObject.SetActive(false);
		}

		public IEnumerator Initialize()
		{
			// Tab 1 is the pending list and tab 2 the history, matching OnChangeToPresentList and
			// OnChangeToPresentHistory.
			GetComponent<PresentScrollList>().ChangeTab(1); //初期タブをプレゼント一覧に切り替え
			listTab.GetComponent<Toggle>().isOn = true;
			historyTab.GetComponent<Toggle>().isOn = false;
			presentAllGetBtn.SetActive(true); //受け取りボタンをtrueに
			yield return StartCoroutine(PresentInfo());
		}

		//プレゼント一覧取得
		IEnumerator PresentInfo()
		{
			// Fresh lists on each load, so reopening the box does not add to entries from an
			// earlier load.
			presentList = new List<Dictionary<string, object>>();
			historyList = new List<Dictionary<string, object>>();

			// Waits for the common sprites before making the server request and building the list.
			yield return StartCoroutine(GetComponent<CommonItemManager>().initCommonSpriteWithoutAssets());
			ToukenAppServerRequest ToukenAppServerRequest = new ToukenAppServerRequest(this);
			yield return StartCoroutine(ToukenAppServerRequest.api("/receive/list", null, true));
			JsonData json = new JsonData();

			json = ToukenAppServerRequest.getReceiveJsonData();
			// Fills both lists and shows the pending one; the back key is bound only after this,
			// so it closes the box only once the data is in place.
			CheckPresentInfo(json);

			//戻るボタンに登録
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(OnPresentPopUpCloseBtn);
		}

		//シーンから戻るボタンでこのメソッドを呼び出す
		public void OnPresentPopUpCloseBtn()
		{
			HomeContentsManager.Instance.OnPresentPopUpCloseBtn();
		}

		//プレゼント一覧を格納
		void CheckPresentInfo(JsonData json)
		{
			//プレゼント一覧
			foreach (string key in ((IDictionary)json["receive"]).Keys)
			{
				// 既存リストの要素に値を格納
				Dictionary<string, object> dic = new Dictionary<string, object>();
				// Only the listed fields of each entry are copied into a new dictionary; the outer
				// key of the entry is not kept.
				foreach (string paramKey in PRESENT_LIST_KEY)
				{
					dic.Add(paramKey, json["receive"][key][paramKey]);
				}
				presentList.Add(dic);
			}

			//受け取り済み一覧
			foreach (string key in ((IDictionary)json["history"]).Keys)
			{
				// 既存リストの要素に値を格納
				Dictionary<string, object> dic = new Dictionary<string, object>();
				foreach (string paramKey in PRESENT_HISTORY_KEY)
				{
					dic.Add(paramKey, json["history"][key][paramKey]);
				}
				historyList.Add(dic);
			}

			// Only the pending list is shown at first; the history is shown when its tab is
			// chosen.
			GetComponent<PresentScrollList>().InitData(presentList);

			//受取可能な報酬が0件であった場合は、ボタン不活性
			if (presentList.Count == 0)
			{
				// With nothing to claim, the claim-all button is disabled; CheckSuccessList
				// applies the same rule again after each claim.
				presentAllGetBtn.GetComponent<Button>().interactable = false;
			}
			else
			{
				presentAllGetBtn.GetComponent<Button>().interactable = true;
			}

			presentStateManager.SetActive(true);
		}

		/// <summary>
		/// 受け取りボタンから受け取る
		/// </summary>
		/// <param name="item">受け取ったアイテム</param>
		public void OnGetPresent(GameObject item)
		{
			// Turned on here and back off at the end of CheckGetPresent, once the reply is
			// handled.
			ActivateDontTouchLayer();

			//Seの再生
			SoundManager.Instance.PlaySE(HomeContentsManager.Instance.selectionSe);
			List<Dictionary<string, object>> sendPresentList = GetComponent<PresentScrollList>().GetPresent(item); //送る内容
			StartCoroutine(GetPresentInfo(sendPresentList));
		}

		/// <summary>
		/// 一括受取ボタンから受け取る
		/// </summary>
		public void OnGetPresentAll()
		{
			ActivateDontTouchLayer();
			presentAllGetBtn.GetComponent<Button>().interactable = false;

			//Seの再生
			SoundManager.Instance.PlaySE(HomeContentsManager.Instance.selectionSe);

			List<Dictionary<string, object>> sendPresentList = GetComponent<PresentScrollList>().GetPresentAll(); //送る内容
			if (sendPresentList == null)
			{
				// This second toggle undoes the one above, and the button is re-enabled only if
				// something is still left to claim.
				ActivateDontTouchLayer();
				presentAllGetBtn.GetComponent<Button>().interactable = presentList.Count != 0;
				return;
			}

			StartCoroutine(GetPresentInfo(sendPresentList));
		}

		//プレゼントの受け取り情報を格納
		IEnumerator GetPresentInfo(List<Dictionary<string, object>> sendPresentList)
		{
			//送る内容
			int[] sendSerialIds = new int[sendPresentList.Count];

			for (int i = 0; i < sendPresentList.Count; i++)
			{
				// Serial ids are stored as JSON values, so each one goes through ToString before
				// int.Parse.
				sendSerialIds[i] = int.Parse(sendPresentList[i]["serial_id"].ToString());
			}

			string serialID = String.Empty;
			// Joins the ids with commas; for example, ids 12, 7 and 30 give "12,7,30".
			for (int i = 0; i < sendSerialIds.GetLength(0); i++)
			{
				if (i != 0)
				{
					serialID += ",";
				}

				serialID += sendSerialIds[i];
			}

			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("serial_ids", serialID);

			ToukenAppServerRequest ToukenAppServerRequest = new ToukenAppServerRequest(this);
			yield return StartCoroutine(ToukenAppServerRequest.api("/receive/get", param, false));
			JsonData json = new JsonData();
			json = ToukenAppServerRequest.getReceiveJsonData();

			for (int i = 0; i < json["item"].Count; i++)
			{
				// Each returned item sets the player's stored count for that consumable id to the
				// server's num, replacing the old value rather than adding to it.
				ConfManager.Instance.PlayerData.item[int.Parse(json["item"][i]["consumable_id"].ToString())] = int.Parse(json["item"][i]["num"].ToString());
			}

			CheckGetPresent(sendPresentList, sendSerialIds, json); //受け取ったプレゼントのチェック
		}

		//取得に成功した報酬・失敗した報酬を分けるメソッド
		void CheckGetPresent(List<Dictionary<string, object>> sendPresentList, int[] sendSerialIds, JsonData json)
		{
			List<Dictionary<string, object>> successList = new List<Dictionary<string, object>>(); //取得に成功した報酬リスト
			List<Dictionary<string, object>> failedList = new List<Dictionary<string, object>>(); //取得に失敗した報酬リスト

			// リソース量格納dic
			Dictionary<string, object> resourceDic = new Dictionary<string, object>();

			//serial_idsが空の場合は送った分すべてが失敗
			if (json["serial_ids"].Count == 0)
			{
				// failedListに送った分を入れる
				for (int i = 0; i < sendSerialIds.GetLength(0); i++)
				{
					// An empty serial_ids reply marks every sent entry as failed and leaves
					// resourceDic empty, so CheckSuccessList is not reached in that case.
					failedList.Add(sendPresentList[i]);
				}
			}
			else
			{
				//返ってきたserial_idをint型配列に格納
				int[] failedSerialIds = new int[json["serial_ids"].Count]; //serial_id配列作り直し
				for (int i = 0; i < json["serial_ids"].Count; i++)
				{
					// The ids in the reply are the ones counted as claimed in the loop below.
					failedSerialIds[i] = int.Parse(json["serial_ids"][i].ToString());
				}

				//送った分と返ってきた分を比較し、一致した分をsuccessListに、それ以外をfailedListに入れる
				for (int i = 0; i < sendSerialIds.GetLength(0); i++)
				{
					// Each sent id is checked against every returned id. A match puts the entry in
					// successList; reaching the last returned id without a match puts it in
					// failedList. For example, sent 12, 7, 30 with returned 12, 30 gives success
					// 12 and 30 and failure 7.
					for (int j = 0; j < failedSerialIds.GetLength(0); j++)
					{
						if (sendSerialIds[i] == failedSerialIds[j])
						{
							successList.Add(sendPresentList[i]);
							break;
						}
						else
						{
							if (j == failedSerialIds.GetLength(0) - 1)
							{
								//失敗した報酬をfailedListに追加
								failedList.Add(sendPresentList[i]);
							}
						}
					}
				}

				// リソースの量を格納
				foreach (string key in ((IDictionary)json["resource"]).Keys)
				{
					// These are the resource totals from the reply, read later by CheckSuccessList
					// for the header.
					resourceDic.Add(key.ToString(), json["resource"][key]);
				}
			}

			//プレゼント受け取りポップアップを表示
			if (successList.Count != 0)
			{
				// ShowGetPopUp runs before CheckSuccessList, which then refreshes the scroll list
				// from presentList.
				ShowGetPopUp(successList);
				CheckSuccessList(successList, resourceDic);
			}
			//プレゼント受け取り失敗していたらポップアップを表示
			if (failedList.Count != 0)
			{
				// Opened after the success popup, so its close handler is the one bound to the
				// back key when both popups appear.
				ShowFailedPopUp(failedList);
			}

			// Second toggle of the claim, which hides the blocking layer again.
			ActivateDontTouchLayer();
		}

		/// <summary>
		/// 成功した報酬を削除・リソース情報とプレゼントボックスの増減
		/// </summary>
		/// <param name="successList">報酬の受取に成功したアイテムリスト</param>
		/// <param name="resourceDic">リソース情報</param>
		void CheckSuccessList(List<Dictionary<string, object>> successList, Dictionary<string, object> resourceDic)
		{
			//取得した報酬を削除
			foreach (Dictionary<string, object> success in successList)
			{
				// Remove matches dictionaries by reference, since Dictionary does not override
				// Equals, so an entry is removed only if it is the same object held in
				// presentList.
				presentList.Remove(success);
			}
			GetComponent<PresentScrollList>().ReloadPage(presentList);

			//受取可能な報酬が0件であった場合は、ボタン不活性
			if (presentList.Count == 0)
			{
				presentAllGetBtn.GetComponent<Button>().interactable = false;
			}
			else
			{
				presentAllGetBtn.GetComponent<Button>().interactable = true;
			}

			//プレゼント残り件数を減らす
			HomeContentsManager.Instance.DecreasePresentCount(successList.Count);

			//ヘッダー更新
			HomeContentsManager.Instance.UpdateHeaderContents(
				int.Parse(resourceDic["charcoal"].ToString()),
				int.Parse(resourceDic["steel"].ToString()),
				int.Parse(resourceDic["coolant"].ToString()),
				int.Parse(resourceDic["file"].ToString())
			);
		}

		//取得成功ポップアップ表示
		void ShowGetPopUp(List<Dictionary<string, object>> successList)
		{
			//初期化
			for (int i = 0; i < getPresentIconContent.transform.childCount; i++)
			{
				// Every slot is cleared and hidden first, so slots from an earlier claim do not
				// show.
				getPresentIconContent.transform.GetChild(i).GetComponent<Image>().sprite = null;
				getPresentIconContent.transform.GetChild(i).gameObject.SetActive(false);
			}

			//初期化
			for (int i = 0; i < getPresentTextContent.transform.childCount; i++)
			{
				getPresentTextContent.transform.GetChild(i).GetComponent<Text>().text = null;
				getPresentTextContent.transform.GetChild(i).gameObject.SetActive(false);
			}

			for (int i = 0; i < successList.Count; i++)
			{
				// Slot i shows entry i, so both content objects need at least as many children as
				// there are claimed entries; otherwise GetChild throws.
				PresentStatus presentStatus = GetComponent<PresentStatus>().SetPresentStatus(successList[i]);
				getPresentIconContent.transform.GetChild(i).GetComponent<Image>().sprite = presentStatus.icon;
				getPresentTextContent.transform.GetChild(i).GetComponent<Text>().text = presentStatus.name;
				getPresentIconContent.transform.GetChild(i).gameObject.SetActive(true);
				getPresentTextContent.transform.GetChild(i).gameObject.SetActive(true);
			}

			presentGetActionContent.SetActive(true);

			//戻るボタンからこれを呼ぶ
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			// The back key now closes this popup; OnClosePresentGetPopUp puts the box-level
			// handler back.
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(OnClosePresentGetPopUp);

			//Animation trigger in
			iconContent.GetComponent<Animator>().SetTrigger("GetActionFlg");

			//受け取り済みリストに入れ、受け取り前リストからは削除
			foreach (Dictionary<string, object> historyDic in successList)
			{
				//受け取り日時追加
				historyDic.Add("received_at", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
				// Newest entries go first. The same dictionary gains received_at with the local
				// time, so SortByReceivedAt can order it alongside server entries.
				historyList.Insert(0, historyDic);
				// This runs before CheckSuccessList, so the entry usually leaves presentList here
				// and the later Remove there finds nothing.
				presentList.Remove(historyDic);

				//100件超えている場合は末尾を削除
				while (historyList.Count > 100)
				{
					// Trims from index 100 so only the 100 newest entries stay; for example, 101
					// entries lose the oldest one.
					historyList.RemoveAt(100);
				}
			}
		}

		//取得失敗ポップアップ表示
		void ShowFailedPopUp(List<Dictionary<string, object>> failedList)
		{
			for (int i = 0; i < presentOverText.transform.childCount; i++)
			{
				// Clears every line first, so names from an earlier failure do not remain.
				presentOverText.transform.GetChild(i).GetComponent<Text>().text = String.Empty;
			}

			for (int i = 0; i < failedList.Count; i++)
			{
				PresentStatus presentStatus = GetComponent<PresentStatus>().SetPresentStatus(failedList[i]);
				// Same slot-per-entry rule as the success popup: presentOverText needs a child for
				// each failed entry.
				presentOverText.transform.GetChild(i).GetComponent<Text>().text = presentStatus.name;
			}

			presentOverPopContent.SetActive(true);

			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(OnClosePresentOverPopUp);
		}

		//プレゼント一覧タブ
		public void OnChangeToPresentList()
		{
			//Seの再生
			SoundManager.Instance.PlaySE(HomeContentsManager.Instance.selectionSe);

			GetComponent<PresentScrollList>().ChangeTab(1);
			GetComponent<PresentScrollList>().InitData(presentList);
			// The claim-all button is shown only on the pending tab and hidden on the history tab.
			presentAllGetBtn.SetActive(true);
		}

		//受け取り済みタブ
		public void OnChangeToPresentHistory()
		{
			//Seの再生
			SoundManager.Instance.PlaySE(HomeContentsManager.Instance.selectionSe);

			GetComponent<PresentScrollList>().ChangeTab(2);
			List<Dictionary<string, object>> dates = new List<Dictionary<string, object>>();
			// Sorts historyList in place and returns that same list, so historyList itself is
			// reordered.
			dates = SortByReceivedAt(historyList);
			GetComponent<PresentScrollList>().InitData(dates);
			presentAllGetBtn.SetActive(false);
		}

		//最終受取日時でソートする
		List<Dictionary<string, object>> SortByReceivedAt(List<Dictionary<string, object>> list)
		{
			list.Sort(
				delegate (Dictionary<string, object> a, Dictionary<string, object> b)
				{
					// Passing b before a gives descending order, newest first; for example, an
					// entry received later sorts ahead of one received earlier.
					return DateTime.Compare(ParseToDateTime(b), ParseToDateTime(a));
				}
			);
			return list;
		}

		//DateTimeにする
		DateTime ParseToDateTime(Dictionary<string, object> dic)
		{
			// Parsed with the current culture; every history entry must have received_at, or the
			// indexer throws.
			return DateTime.Parse(dic["received_at"].ToString());
		}

		//ポップアップを閉じるボタンを押したとき
		public void OnClosePresentGetPopUp()
		{
			//Seの再生
			SoundManager.Instance.PlaySE(HomeContentsManager.Instance.selectionSe);

			presentGetActionContent.SetActive(false);

			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			// Restores the box-level back key handler that PresentInfo set.
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(OnPresentPopUpCloseBtn);
		}

		//取得失敗ポップアップを閉じるボタンを押したとき
		public void OnClosePresentOverPopUp()
		{
			//Seの再生
			SoundManager.Instance.PlaySE(HomeContentsManager.Instance.selectionSe);

			presentOverPopContent.SetActive(false);

			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(OnPresentPopUpCloseBtn);
		}

		//タッチレイヤー
		void ActivateDontTouchLayer()
		{
			// Flips the current state instead of setting it, so each call that shows the layer
			// needs a matching second call.
			presentDontTouchLayer.SetActive(!presentDontTouchLayer.activeSelf);
		}
	}
}
