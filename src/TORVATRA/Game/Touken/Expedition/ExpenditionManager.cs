/*
 * Drives the expedition screen. It fetches the conquest state from the server into the shared
 * JsonData field data, then derives which eras and areas are unlocked from the returned field id.
 * It loads sound, header, tutorial and sword icon bundles, and fills per-party sword thumbnails
 * with HP, experience, rarity, fatigue and injury state. Update redraws each area's remaining time
 * every frame from the summary map built by setSummaryInfo, while starting or recalling an
 * expedition posts to the server through a coroutine handed to ReloadScene, which waits three
 * seconds and refetches /conquest. Field ids combine era and area as (era - 1) * 4 + area, so era
 * 3 area 2 is field 10.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.ViewHelper;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken;

namespace TORVATRA.Game.Touken.Expedition
{
	/// <summary>
	/// Expects ExpeditionObjects and ExpeditionPigeon components on the same GameObject, both read
	/// in OnEnable, and a HeaderContentsManager, read in BundleLoad.
	/// </summary>
	public class ExpenditionManager : TORVATRAMonoBehaviour
	{
		private const int SWORD_EXPEDITION_VOICE_ID = 5;
		/// <summary>
		/// Voice index passed to VoicePathUtil.GetVoicePath for each party leader's departure line;
		/// the lines are loaded in BundleLoad and played in StartConquest.
		/// </summary>
		private const int SWORD_DEPARTURE_VOICE_ID = 28;
		/// <summary>
		/// Number of rarity stars under each thumbnail's RareContens child; SetSwordInfo looks up
		/// children named 1 up to this value.
		/// </summary>
		private const int MAX_SWORD_RARELITY = 5;
		
		[HideInInspector]
		public SceneManager SceneMgr;
		public ConfSwordSpriteManager swordInfo;
		/// <summary>
		/// Latest /conquest reply, or the cancel reply after SendStopQuest. Nearly every method
		/// reads party, sword and summary nodes from it, so it has to be loaded before any refresh
		/// that touches parties.
		/// </summary>
		public JsonData data;
		
		/// <summary>
		/// Selected era, area (1 to 4 within the era) and party; the field id sent to the server is
		/// (SelectedEraId - 1) * 4 + SelectedAreaId.
		/// </summary>
		public int SelectedEraId;
		public int SelectedAreaId;
		public int SelectedPartyId;

		ExpeditionObjects eo;

		[SerializeField]
		private GameObject ScreenCanvas;
		/// <summary>
		/// Maps a field id to the status of the party sent there. setSummaryInfo fills it,
		/// getConquestRemainingTime reads it, and OnEnable recreates it empty.
		/// </summary>
		Dictionary<int, PartyStatusData> summary;
		DateTime now;
		public string nowTime;
		private bool showReturnFlag;
		private bool showPartySelectFlag;
		private HeaderContentsManager headerContentsManager;
		private AudioClip BGM;
		public AudioClip swr_se_002;
		public AudioClip swr_se_003;
		public AudioClip swr_se_004;
		public AudioClip voice_1;
		public AudioClip voice_2;
		public AudioClip voice_3;

		public List<AudioClip> expeditionStartVoice;
		
		private string[] VoicePath;

		/// <summary>
		/// Scroll offset computed by adjustEraScroll and handed to ChangeEraArrowActive every
		/// frame.
		/// </summary>
		public float EraScrollPosition;
		public float EraThumCountUpWidth;
		/// <summary>
		/// Copied in Awake; when set, SetSwordIcon uses the normal face sprite regardless of
		/// injury.
		/// </summary>
		public bool examFlag;
		/// <summary>
		/// Indexed by party number minus one, so parties 1 to 4. SendQuestInfo records the server
		/// time string here and the device clock time in StartDateTime for the party it starts.
		/// </summary>
		public string[] StartTime = new string[4];
		private string[] StartDateTime = new string[4];
		
		private ExpeditionPigeon ep;
		
		/// <summary>
		/// Full-colour tint for unlocked era thumbnails, earned fix icons and the era scroll arrow;
		/// NON_ACTIVE_COLOR dims locked entries.
		/// </summary>
		private Color32 ACTIVE_COLOR
		{
			get { return new Color32(255, 255, 255, 255); }
		}
		
		private Color32 NON_ACTIVE_COLOR
		{
			get { return new Color32(95, 95, 95, 255); }
		}
		
		void Awake()
		{
			examFlag = ToukenAppServerRequest.examFlag;
		}

		void OnEnable()
		{
			eo = GetComponent<ExpeditionObjects>();
			this.ep = GetComponent <ExpeditionPigeon>();
			// Recreated on each enable, so statuses from an earlier visit are gone until
			// GetQuestInfo refills the map.
			summary = new Dictionary<int, PartyStatusData>();
			
			//保存されているデータが最新かどうかを求めるための値
			this.eo.finishedData = SingletonMonoBehaviour<ConfConquestManager>.Instance.FinishData;
			this.eo.CanceledData = SingletonMonoBehaviour<ConfConquestManager>.Instance.CancelData;
			
			swordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance;
			SceneMgr = SingletonMonoBehaviour<SceneManager>.Instance.Mgr;

			// Starts the /conquest fetch as a coroutine and returns at once. The time fill below
			// therefore runs before the reply arrives and uses whatever data holds at this point.
			InitScene(true);
			VoicePath = new String[4];

			// Time label n (0-based) belongs to area n + 1 of the selected era.
			int index = 0;
			foreach (GameObject obj in eo.ConquestTimes)
			{
				SetConquestTimeInField(index, obj, index + 1);
				index++;
			}
			
			// When the first area's label reads 00:00:00, the return toggle is made interactable
			// and the complete button is disabled.
			if(eo.ConquestTimes[0].GetComponent<Text>().text == "00:00:00")
			{
				eo.PartyReturnBtn.GetComponent<Toggle>().interactable = true;
				ep.mCompleteBtn.GetComponent<Toggle>().interactable = false;
				ep.mCompleteBtn.GetComponent<TabEvent>().interactable = false;
			}
		}
		
		/// <summary>
		/// Shows or hides one area's remaining-time label. If a party is on the field
		/// (getConquestTime is not empty), the label and its parent are shown with the remaining
		/// time; otherwise both are hidden. If this is the selected area and its time is 00:00:00,
		/// the return and complete controls are locked. Example: era 2 with AreaIndex 3 reads field
		/// 7.
		/// </summary>
		private void SetConquestTimeInField(int partyNum, GameObject ConquestTime, int AreaIndex)
		{
			if(ConquestTime != null) {
				if (getConquestTime(SelectedEraId, AreaIndex) != string.Empty)
				{
					ConquestTime.transform.parent.gameObject.SetActive(true);
					ConquestTime.SetActive(true);   
					ConquestTime.GetComponent<Text>().text = getConquestRemainingTime(ConquestFieldMasterTable.getData(SelectedEraId, ((SelectedEraId-1) * 4) + AreaIndex).Field_id);

					if (SelectedAreaId == AreaIndex && ConquestTime.GetComponent<Text>().text == "00:00:00")
					{
						eo.PartyReturnBtn.GetComponent<Toggle>().interactable = false;
						ep.mCompleteBtn.GetComponent<Toggle>().interactable = false;
						ep.mCompleteBtn.GetComponent<TabEvent>().interactable = false;
					}   
				}
				else
				{
					ConquestTime.transform.parent.gameObject.SetActive(false);
					ConquestTime.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Runs every frame so the countdown labels tick; each pass rebuilds the strings from
		/// summary and the current clock.
		/// </summary>
		void Update()
		{
			int index = 0;
			foreach (GameObject obj in eo.ConquestTimes)
			{
				SetConquestTimeInField(index, obj, index + 1);
				index++;
			}
			eo.ChangeEraArrowActive(EraScrollPosition);
		}
		
		/// <summary>
		/// Opens or closes the party selection panel, hiding the return popup first so only one of
		/// them is shown. The pager restarts at node 0, and its maximum is the party count minus
		/// two, so four parties give 2. SetActivePartySelect returns the new open state, which is
		/// kept for the next toggle.
		/// </summary>
		public void showPartySelect()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(swr_se_003);
			
			if (eo.ReturnContent.activeSelf)
			{
				eo.ReturnContent.SetActive(false);
			}

			eo.PartyScroll.GetComponent<PartySwordManager>().ClearScroll();
			
			eo.PartySelectScroll.GetComponent<CustomScroll>().NodeCount = 0;
			eo.PartySelectScroll.GetComponent<CustomScroll>().NodeMaxCount = data[CommonConstants.JSON_ABBR_PARTY].Count - 2;
			eo.PartySelectScroll.GetComponent<PartySelectScroll>().PageChange();

			showPartySelectFlag = eo.SetActivePartySelect(showPartySelectFlag);
			
		}
		
		/// <summary>
		/// Same toggle as showPartySelect but without resetting the pager. It also clears the
		/// back-key callback.
		/// </summary>
		public void closePartySelect()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(swr_se_003);
			
			if (eo.ReturnContent.activeSelf)
			{
				eo.ReturnContent.SetActive(false);
			}

			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			
			showPartySelectFlag = eo.SetActivePartySelect(showPartySelectFlag);
		}

		/// <summary>
		/// Toggles the recall confirmation popup for the selected area, taking its title from the
		/// master data and copying the live countdown label. While the popup is open, the back key
		/// is bound to this method so pressing it closes the popup; closing leaves the callback
		/// cleared.
		/// </summary>
		public void showReturnPopUp()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(swr_se_003);
			
			showReturnFlag = !showReturnFlag;

			if (eo.PartySelectContent.activeSelf)
			{
				eo.PartySelectContent.SetActive(false);
			}
			
			ConquestFieldMaster data = ConquestFieldMasterTable.getData((SelectedEraId - 1) * 4 + SelectedAreaId);
			
			eo.ReturnTitleContent.GetComponent<Text>().text = data.Field_name;
			// Areas 1 to 4 map to labels 0 to 3.
			eo.ReturnTimeContent.GetComponent<Text>().text = eo.ConquestTimes[(SelectedAreaId - 1) % 4].GetComponent<Text>().text;

			eo.ReturnContent.SetActive(showReturnFlag);
			
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			if (eo.ReturnContent.activeSelf)
			{
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(showReturnPopUp);
			}
		}

		/// <summary>
		/// Hides eras beyond the progress era in EpisodeData.Conquest_id and dims their
		/// backgrounds; era 1 is never hidden. Era ids come from object names, and a name that does
		/// not parse makes TryParse write 0, which keeps that era visible. Example: Conquest_id 2
		/// hides eras 3 and up.
		/// </summary>
		private void setEraToggle()
		{
			for (int i = 0; i < eo.eraList.Count; i++)
			{
				int EraId = 1;
				Int32.TryParse(eo.eraList[i].name, out EraId);
				
				int ConquestId = EpisodeData.Conquest_id;

				if (EraId != 1 && ConquestId < EraId)
				{
					eo.eraBackground[i].GetComponent<Image>().color = NON_ACTIVE_COLOR;
					eo.eraList[i].SetActive(false);
				}
				
				// Recounts the visible era thumbnails after each pass, since adjustEraScroll finds
				// objects by tag and so sees only active ones.
				adjustEraScroll();
			}
			
		}



		/// <summary>
		/// Shows each area object whose field id is within progress. The area index is the last
		/// character of the object's name, and the argument is used as the era number in (era - 1)
		/// * 4 + index. The first area of era 1 is always shown. Example: argument 1 with Field_id
		/// 3 shows areas 1 to 3 and hides area 4.
		/// </summary>
		public void showArea(int selectedAreaId = 1)
		{
			foreach (GameObject areaObj in eo.areaList)
			{
				int index = int.Parse(areaObj.name.Substring(areaObj.name.Length - 1, 1));
				
				if ((((selectedAreaId - 1) * 4) + index <= EpisodeData.Field_id) || (selectedAreaId == 1 && index == 1))
				{
					areaObj.gameObject.SetActive(true);
				}
				else{
					areaObj.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Shows one background slot per drop item, and in slot i only the child named Thum plus
		/// item i's id, e.g. Thum12 for item 12. All slots are hidden first, so slots past the end
		/// of the list stay hidden. A null list, returned when the master row has no item list,
		/// loads the Error scene.
		/// </summary>
		private void showDropItemFrame(List<FieldItemData> ItemList)
		{
			if (ItemList == null)
			{
				SceneMgr.LoadLevelQuick("Error", false);
				return;
			}
			for (int i = 0; i < eo.dropItemObj.Count; i++)
			{
				eo.itemBgContents[i].SetActive(false);
			}
			for (int i = 0; i < ItemList.Count; i++)
			{
				for (int j = 0; j < eo.itemBgContents[i].transform.GetChildCount(); j++)
				{
					eo.itemBgContents[i].SetActive(true);
					Transform child = eo.itemBgContents[i].transform.GetChild(j);

					if (child.name == "Thum" + ItemList[i].Item_id.ToString())
					{
						child.gameObject.SetActive(true);
					}
					else
					{
						child.gameObject.SetActive(false);
					}
				}
			}
		}
		
		/// <summary>
		/// Plays swr_se_003, the same effect the panel toggles use.
		/// </summary>
		public void PlaySe()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(swr_se_003);
		}
		
		/// <summary>
		/// Sizes the era thumbnail scroll content. FindGameObjectsWithTag returns only active
		/// objects, so eras hidden by setEraToggle are not counted. With more than four thumbnails,
		/// each one adds 145 to the width and the start position moves left 145 per extra
		/// thumbnail, plus 10: six thumbnails give width 870 and position -280. With four or fewer,
		/// scrolling is turned off.
		/// </summary>
		private void adjustEraScroll()
		{

			eo.EraThumListObj = GameObject.FindGameObjectsWithTag("EraThumTag");
			EraThumCountUpWidth = 0;
			if (eo.EraThumListObj.Length > 4)
			{
				eo.EraScrollNextArrow.color = ACTIVE_COLOR;
				eo.EraScrollNextBtn.interactable = true;
				eo.EraThumScroll.enabled = true;
				foreach (GameObject thumObj in eo.EraThumListObj)
				{
					EraThumCountUpWidth += 145;
					eo.EraThumScrollWidht.sizeDelta = new Vector2(EraThumCountUpWidth, 0);
				}

				EraScrollPosition = -145 * (eo.EraThumListObj.Length - 4) + 10;
			}
			else
			{
				eo.EraThumScroll.GetComponent<ScrollRect>().enabled = false;
			}
		}
		

		/// <summary>
		/// Fills the detail panel for area selectedId of the selected era: name, difficulty marks,
		/// drop items, required time, caption and the choice between party select and return
		/// button. SelectedAreaId is assigned inside the loop over the area objects. When a party
		/// is on the field, the return button is shown; its controls are enabled unless the
		/// remaining time is 00:00:00.
		/// </summary>
		public void setAreaDetail(int selectedId = 1)
		{
			foreach(GameObject obj in eo.ExpenditionAreaObjs)
			{
				SelectedAreaId = selectedId;

				ConquestFieldMaster fieldData =
					ConquestFieldMasterTable.getData(SelectedEraId, ((SelectedEraId - 1) * 4) + SelectedAreaId);
				
				eo.QuestDetailText.text = fieldData.Field_name;
			}
			foreach (GameObject obj in eo.QuestDifficultObjs)
			{
				// Each difficulty object is named by its level, and levels above the field's
				// Difficulty get their off overlay, so Difficulty 3 turns on offLvContent for
				// levels 4 and up.
				int level = int.Parse(obj.name);
				
				FieldMaster fieldData = FieldMasterTable.getData(SelectedEraId, SelectedAreaId);
				
				if (level <= fieldData.Difficulty)
				{
					eo.offLvContent[level - 1].SetActive(false);
				}
				else
				{
					eo.offLvContent[level - 1].SetActive(true);
				}
			}

			List<FieldItemData> RankList = GetSelectedFieldItem(SelectedEraId, SelectedAreaId);
			showDropItemFrame(RankList);

			// Necessary_time is in minutes, so 90 is shown as 01:30:00.
			ConquestFieldMaster data = ConquestFieldMasterTable.getData(SelectedEraId, ((SelectedEraId - 1) * 4) + selectedId);
			// 分を時間に変換して、00:00:00の形式に
			eo.WorkTime.GetComponent<Text>().text = (data.Necessary_time / 60).ToString("d2") + ":" + (data.Necessary_time % 60).ToString("d2") + ":00";
			
			eo.GetCaption(SelectedEraId, SelectedAreaId);

			// A non-empty finish time means a party is already on this field.
			if (getConquestTime(SelectedEraId, SelectedAreaId) != string.Empty)
			{
				eo.changeActivePartySelectOrReturnBtn(false);
				
				for (int i = 0; i < 4; i++)
				{
					if (getConquestRemainingTime(ConquestFieldMasterTable.getData(SelectedEraId, ((SelectedEraId-1) * 4) + SelectedAreaId).Field_id) == "00:00:00")
					{
						eo.PartyReturnBtn.SetActive(true);
						eo.PartyReturnBtn.GetComponent<Toggle>().interactable = false;	
						ep.mCompleteBtn.GetComponent<Toggle>().interactable = false;
						ep.mCompleteBtn.GetComponent<TabEvent>().interactable = false;
					}
					else
					{
						eo.PartyReturnBtn.SetActive(true);
						eo.PartyReturnBtn.GetComponent<Toggle>().interactable = true;
						ep.mCompleteBtn.GetComponent<Toggle>().interactable = true;
						ep.mCompleteBtn.GetComponent<TabEvent>().interactable = true;
						break;
					}
				}
			}
			else
			{
				eo.changeActivePartySelectOrReturnBtn(true);
			}
		}

		/// <summary>
		/// 特定のパネルを指定して、このパネルのアイテムの一覧を取得する
		/// </summary>
		/// <remarks>
		/// 特定のパネルのアイテムを一覧で格納していく
		/// </remarks>
		/// <param name="EraNo">指定する章のNo</param>
		/// <param name="AreaNo">指定する章のエリアNo</param>
		/// <returns>FieldItemDataの内容を格納したリスト</returns>
		private List<FieldItemData> GetSelectedFieldItem(int EraNo, int AreaNo)
		{
			List<FieldItemData> retList = new List<FieldItemData>();
			List<JsonData> FieldList = ConquestFieldMasterTable.getData(EraNo, (EraNo - 1) * 4 + AreaNo).GetSelectedFieldItem();
			
			// Item type and id stay 0 when a value does not parse. With no item list in the
			// master, the method returns null rather than an empty list, and showDropItemFrame
			// treats that as an error.
			if (FieldList != null)
			{
				foreach (JsonData item in FieldList)
				{
					int Type = 0;
					int Id = 0;

					FieldItemData FieldItemInfo = new FieldItemData();

					int.TryParse(item[CommonConstants.JSON_ABBR_ITEM_TYPE].ToString(), out Type);
					int.TryParse(item[CommonConstants.JSON_ABBR_ITEM_ID].ToString(), out Id);
					
					FieldItemInfo.Item_type = Type;
					FieldItemInfo.Item_id = Id;
					retList.Add(FieldItemInfo);
				}
				return retList;
			}
			return null;
		}

		/// <summary>
		/// 指定したエリアに遠征中の部隊の終了時刻を返す
		/// </summary>
		/// <param name="EraNo">指定する章のNo</param>
		/// <param name="AreaNo">指定する章のエリアNo</param>
		private string getConquestTime(int EraNo, int AreaNo)
		{
			// Summary entries are keyed by party number and hold the field id. The matching
			// party's finish time is read from its party node, with '-' turned into '/'.
			// string.Empty is the "no party here" result that callers test for.
			if (data != null && data.Contains(CommonConstants.JSON_ABBR_SUMMARY) && data[CommonConstants.JSON_ABBR_SUMMARY].Count > 0)
			{
				var dataDic = data[CommonConstants.JSON_ABBR_SUMMARY] as IDictionary;
				foreach (string key in dataDic.Keys)
				{
					if (data[CommonConstants.JSON_ABBR_SUMMARY][key][CommonConstants.JSON_ABBR_FIELDID].ToString() == ((EraNo - 1) * 4 + AreaNo).ToString())
					{
						return data[CommonConstants.JSON_ABBR_PARTY][data[CommonConstants.JSON_ABBR_SUMMARY][key][CommonConstants.JSON_ABBR_PARTYNO].ToString()][CommonConstants.JSON_ABBR_FINISHEDAT].ToString().Replace("-", "/");
					}
				}
			}
			return string.Empty;
		}
		
		/// <summary>
		/// Formats the time left for the party on FieldID as hh:mm:ss, e.g. 1 h 5 min 9 s gives
		/// 01:05:09. Completion is judged against ApptimeManager's clock, while the span itself
		/// uses the device clock. A completed status or a non-positive span both give 00:00:00, and
		/// a field with no recorded party gives string.Empty.
		/// </summary>
		private string getConquestRemainingTime(int FieldID)
		{
			if (summary.ContainsKey(FieldID))
			{
				PartyStatusData status = summary[FieldID];
				
				if (!status.isStatusComplete(SingletonMonoBehaviour<ApptimeManager>.Instance.now))
				{
					TimeSpan t = status.remainingTime(DateTime.Now);

					if (t.Ticks <= 0)
					{
						return "00:00:00";
					}
					return t.Hours.ToString ("d2") + ":" + t.Minutes.ToString ("d2") + ":" + t.Seconds.ToString ("d2");
				}
				else
				{
					return "00:00:00";
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Server time from the last reply, with '-' replaced by '/'.
		/// </summary>
		private string getServerTime()
		{
			return data[CommonConstants.JSON_ABBR_NOW].ToString().Replace("-", "/");
		}
		
		/// <summary>
		/// Starts the fetch without waiting for it, then resets the era toggles and starts the
		/// tutorial. The first=true path of GetQuestInfo builds the rest of the screen once data
		/// arrives.
		/// </summary>
		public void InitScene(bool first = false)
		{
			StartCoroutine(GetQuestInfo(first));
			
			eo.InitEraToggle();
			
			eo.tutorialManager.TutorialStart();
		}
		/// <summary>
		/// Runs proc, a server call, through WaitWithSubProcess, which then waits three seconds and
		/// refetches /conquest; with no proc, only the three-second wait runs. The toggle reset and
		/// setAreaDetail below run immediately, before the coroutine ends, so they see the data
		/// held before the call.
		/// </summary>
		public void ReloadScene(IEnumerator proc = null)
		{
			if (proc != null) {
				StartCoroutine("WaitWithSubProcess", proc);
			} else {
				StartCoroutine("Wait");
			}
			eo.InitEraToggle();
			setAreaDetail(this.SelectedAreaId);
		}
		
		private IEnumerator Wait()
		{
			yield return new WaitForSeconds(3);
		}
		
		private IEnumerator WaitWithSubProcess(IEnumerator proc)
		{
			if (proc != null) {
				yield return StartCoroutine(proc);
			}
			yield return new WaitForSeconds(3);
			yield return StartCoroutine(GetQuestInfo());
		}

		public void FadeInScene()
		{
			SceneMgr.FadeIn(null, "FadeFlag");
		}

		/// <summary>
		/// Fetches /conquest with the loading indicator and stores the reply in data, loading the
		/// Error scene if the reply is null. On status 0 it refreshes party and summary state,
		/// keeps the reply as the pre-cancel snapshot and derives progress. Bundles are loaded and
		/// the loading logo cleared whatever the status.
		/// </summary>
		public IEnumerator GetQuestInfo(bool first = false)
		{
			using(ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				yield return StartCoroutine(req.api("/conquest", null, /*loading*/true));
				
				data = req.getReceiveJsonData();
				
				if(data == null)
				{
					SceneMgr.LoadLevelQuick("Error", false);
					yield break;
				}
				
				if((int)data["status"] == 0)
				{
					SingletonMonoBehaviour<ConfPartyDataManager>.Instance.SetInfo(data);
					setSummaryInfo(data);
					
					eo.CanceledData.beforeJsonData = data.ToJson();
					SingletonMonoBehaviour<ConfConquestManager>.Instance.CancelData = eo.CanceledData;

					// Conquest_id is the era holding the reached field, found by rounding up a
					// division by 4: field 8 gives era 2, field 10 gives era 3.
					int Field_id = int.Parse(data[CommonConstants.JSON_ABBR_CONQUEST][CommonConstants.JSON_ABBR_FIELDID].ToString());
						 
					EpisodeData.Conquest_id = ((Field_id % 4 == 0) ?
						(Field_id / 4) : ((Field_id / 4) + 1));
					EpisodeData.Field_id = Field_id;

					// On the first load, the party select panel stays active while GetBgContent
					// builds thumbnails, areas and tabs inside it. It is then hidden again, with
					// its flag reset to closed.
					if (first) {
						eo.PartySelectContent.SetActive(true);
						yield return StartCoroutine(GetBgContent(EpisodeData.Conquest_id, EpisodeData.Field_id));
						showArea(1);
						PartyHelper.setExpedtionPartySelectTab(data, eo.PartySelectScroll, (GameObject gobj, bool ret) => { });
						setEraToggle();
						setPartyParam();
						showPartySelectFlag = false;
						eo.PartySelectContent.SetActive(false);
					} else {
						// Later loads only refresh the injury icons of parties 2 to 4, the parties
						// that have thumbnails.
						for(int no = 2; no <= 4; no++)
						{
							SetInjuryIcon(no);
						}
					}
					
					SetForcingReturnBtn();

				}

				yield return StartCoroutine(BundleLoad());
				SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogoFlag = false;

				if (first) {
					SceneMgr.FadeIn(null, "FadeFlag");
				}
			}
		}

		/// <summary>
		/// Adds or replaces one entry per server summary node, keyed by field id and pointing at
		/// that party's status from ConfPartyDataManager. Entries for fields missing from the reply
		/// are kept. Every caller runs ConfPartyDataManager.SetInfo on the same reply first.
		/// </summary>
		private void setSummaryInfo(JsonData value)
		{
			if (value[CommonConstants.JSON_ABBR_SUMMARY].Count > 0)
			{
				var summaryDic = value[CommonConstants.JSON_ABBR_SUMMARY] as IDictionary;
				foreach (string key in summaryDic.Keys)
				{
					int fieldid = int.Parse(value[CommonConstants.JSON_ABBR_SUMMARY][key][CommonConstants.JSON_ABBR_FIELDID].ToString());
					int partyno = int.Parse(value[CommonConstants.JSON_ABBR_SUMMARY][key][CommonConstants.JSON_ABBR_PARTYNO].ToString());
					summary[fieldid] = SingletonMonoBehaviour<ConfPartyDataManager>.Instance.getPartyData(partyno);
				}
			}
		}
		
		/// <summary>
		/// Chooses between the party select and return buttons for the selected field, as
		/// setAreaDetail does. When time is up it locks the return and complete controls, but it
		/// never enables them.
		/// </summary>
		private void SetForcingReturnBtn()
		{
			if (this.getConquestTime(this.SelectedEraId, this.SelectedAreaId) != string.Empty)
			{
				this.eo.changeActivePartySelectOrReturnBtn(false);

				if (this.getConquestRemainingTime(ConquestFieldMasterTable.getData(this.SelectedEraId, ((this.SelectedEraId-1) * 4) + this.SelectedAreaId).Field_id) == "00:00:00")
				{
					this.eo.PartyReturnBtn.SetActive(true);
					this.eo.PartyReturnBtn.GetComponent<Toggle>().interactable = false;	
					this.GetComponent <ExpeditionPigeon>().mCompleteBtn.GetComponent<Toggle>().interactable = false;
					this.GetComponent <ExpeditionPigeon>().mCompleteBtn.GetComponent<TabEvent>().interactable = false;
				}
			}
			else
			{
				this.eo.changeActivePartySelectOrReturnBtn(true);
			}
		}
		#region BundleLoad_methods
		
		/// <summary>
		/// Builds one bundle list and loads it in a single call: header assets, the expedition
		/// tutorial canvas while that tutorial is unfinished, BGM 4, sound effects 2 to 4, and one
		/// departure voice per party leader. The loaded clips are then wired into the sound, pager
		/// and header components. Leaders are read from data, so data must be loaded first.
		/// </summary>
		private IEnumerator BundleLoad()
		{
			PlayerData conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
			
			List<string> BundleList = new List<string>();
			List<string> LeaderVoicePath = new List<string>();
			string bgmPath = AssetPathUtil.GetBGMPath(4);
			string sePath2 = AssetPathUtil.GetSEPath(2, true);
			string sePath3 = AssetPathUtil.GetSEPath(3, true);
			string sePath4 = AssetPathUtil.GetSEPath(4, true);

			headerContentsManager = gameObject.GetComponent<HeaderContentsManager> ();

			List<string> HeaderPathList = headerContentsManager.HeaderBundlePath();
			
			foreach (String Path in HeaderPathList)
			{
				BundleList.Add (Path);
			}

			uint currentTutorial = (uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial;

			string tutorialCanvasObjPath = AssetPathUtil.GetTutorialPrefabPath("TutorialNaviExpeditionCanvas");
			if (!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_CONQUEST))
			{
				BundleList.Add(tutorialCanvasObjPath);
			}

			BundleList.Add(bgmPath);
			BundleList.Add(sePath2);
			BundleList.Add(sePath3);
			BundleList.Add(sePath4);

			string voice1 = string.Empty;
			string voice2 = string.Empty;
			string voice3 = string.Empty;

			int swordId = 0;
			// Parties 2 up to the party count are checked, and a party's leader is its first slot.
			for (int i = 2; i <= data[CommonConstants.JSON_ABBR_PARTY].Count; i++)
			{
				if (data[CommonConstants.JSON_ABBR_PARTY][i.ToString()][CommonConstants.JSON_ABBR_SLOT][0][CommonConstants.JSON_ABBR_SERIALID] != null)
				{
					int serialId = int.Parse(data[CommonConstants.JSON_ABBR_PARTY][i.ToString()][CommonConstants.JSON_ABBR_SLOT][0][CommonConstants.JSON_ABBR_SERIALID].ToString());
					swordId = int.Parse(data[CommonConstants.JSON_ABBR_SWORD][serialId.ToString()][CommonConstants.JSON_ABBR_SWORDID].ToString());
					LeaderVoicePath.Add(VoicePathUtil.GetVoicePath("Expendition", swordId, SWORD_DEPARTURE_VOICE_ID));

					switch (i)
					{
					case 2:
						voice1 = VoicePathUtil.GetVoicePath("Expendition", swordId, SWORD_DEPARTURE_VOICE_ID);
						break;
					case 3:
						voice2 = VoicePathUtil.GetVoicePath("Expendition", swordId, SWORD_DEPARTURE_VOICE_ID);
						break;
					case 4:
						voice3 = VoicePathUtil.GetVoicePath("Expendition", swordId, SWORD_DEPARTURE_VOICE_ID);
						break;
					}
				}
			}

			// Voices are de-duplicated so that two parties led by the same sword add one bundle
			// entry. For example, voice2 equal to voice1 is skipped here and later reuses voice_1.
			if (voice1 != string.Empty)
			{
				BundleList.Add(voice1);
			}
			if (voice2 != string.Empty && voice1 != voice2)
			{
				BundleList.Add(voice2);
			}
			if (voice3 != string.Empty && voice3 != voice1 && voice3 != voice2)
			{
				BundleList.Add(voice3);
			}
			
			Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();

			// The progress display runs alongside the load and is not awaited.
			StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
			yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
			
			BGM = Assets[bgmPath] as AudioClip;
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(BGM);
			
			swr_se_002 = Assets[sePath2] as AudioClip;
			swr_se_003 = Assets[sePath3] as AudioClip;
			swr_se_004 = Assets[sePath4] as AudioClip;
			eo.PartySelectScroll.GetComponent<CustomScroll>().PagerSe = swr_se_004;

			headerContentsManager.Initialize (Assets);
			headerContentsManager.headerButton.SE = Assets [sePath3] as AudioClip;
			headerContentsManager.globalMenu.SE = Assets [sePath3] as AudioClip;
			
			if (voice1 != string.Empty)
			{
				voice_1 = Assets[voice1] as AudioClip;
			}
			if (voice2 != string.Empty)
			{
				if ( voice1 != voice2 ) {
					voice_2 = Assets[voice2] as AudioClip;
				} else {
					voice_2 = voice_1;
				}
			}
			if (voice3 != string.Empty)
			{
				if ( voice3 != voice1){
					if ( voice3 != voice2) {
						voice_3 = Assets[voice3] as AudioClip;
					} else {
						voice_3 = voice_2;
					}
				}else {
					voice_3 = voice_1;
				}
			}

			// The tutorial canvas is read only when it was added to the list above.
			if (!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_CONQUEST))
			{
				TutorialManager.Instance.canvasObject = Assets[tutorialCanvasObjPath] as GameObject;
			}

			TutorialManager.Instance.Initialize();
		}
		
		#endregion
		
		
		/// <summary>
		/// Takes the selected era from the era toggle that is on (the last one wins) and rebuilds
		/// the area buttons: name from the master, then one of three states by progress, where the
		/// first field of era 1 always counts as current. Example with Field_id 6 (era 2) viewing
		/// era 2: area 1 (field 5) is completed and shows the fix icon, area 2 (field 6) is
		/// current, and areas 3 and 4 are hidden.
		/// </summary>
		public void setAreaToggle()
		{
			int EraId = 1;
			
			for (int i = 0; i < eo.eraList.Count; i++)
			{
				Toggle toggle = eo.eraCheckBtn[i].GetComponent<Toggle>();
				if (toggle.isOn)
				{
					Int32.TryParse(eo.eraList[i].name, out EraId);
					SelectedEraId = EraId;
				}
			}
			
			for (int i = 0; i < eo.areaList.Count; i++)
			{
				int areaId = 1;
				
				Int32.TryParse(eo.areaList[i].name.Substring(eo.areaList[i].name.Length - 1, 1), out areaId);
				
				int SelectedId = ((SelectedEraId - 1) * 4) + areaId;
				int AreaFieldId = ((EraId - 1) * 4) + areaId;
				
				ConquestFieldMaster masterData = ConquestFieldMasterTable.getData(SelectedEraId, SelectedId);
				eo.areaName[i].GetComponent<Text>().text = masterData.Field_name;
				
				int ConquestId = EpisodeData.Conquest_id;
				int FieldId = EpisodeData.Field_id;

				eo.areaList[i].SetActive(true);
				
				if (EraId < ConquestId || (EraId == ConquestId) && AreaFieldId < FieldId)
				{
					// 区間
					// 達成済み
					eo.fixIcon[i].SetActive(true);
					eo.fixIcon[i].GetComponent<Image>().color = ACTIVE_COLOR;
				}
				// 現在の区間
				else if ((EraId == ConquestId) && AreaFieldId == FieldId || ((EraId == 1) && (ConquestId == 1) && (AreaFieldId == 1)))
				{
					// 区間中
					// エリア表示
					eo.fixIcon[i].SetActive(false);
					eo.fixIcon[i].GetComponent<Image>().color = ACTIVE_COLOR;
				}
				else
				{
					eo.areaList[i].SetActive(false);
					eo.fixIcon[i].SetActive(false);
					eo.fixIcon[i].GetComponent<Image>().color = NON_ACTIVE_COLOR;
				}
			}
			
			eo.InitEraToggle();
		}
		
		/// <summary>
		/// 遠征開始ボタンのClickイベント
		/// </summary>
		public void StartConquest()
		{
			// Masks input and binds the back key to a no-op for the whole departure animation;
			// WaitStartConquestScroll removes the mask when it ends.
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(() => {return;});
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(swr_se_003);
			
			for(int i = 0; i < eo.AreaBtn.Count; i++) {
				eo.AreaBtn[i].GetComponent<Toggle>().interactable = false;
			}
			
			// Parties 2 to 4 play their leader's departure voice loaded in BundleLoad; any other
			// party plays none.
			switch(SelectedPartyId)
			{
			case 2:
				SingletonMonoBehaviour<SoundManager>.Instance.PlayWaitSound(voice_1, false, "VOICE");
				break;
			case 3:
				SingletonMonoBehaviour<SoundManager>.Instance.PlayWaitSound(voice_2, false, "VOICE");
				break;
			case 4:
				SingletonMonoBehaviour<SoundManager>.Instance.PlayWaitSound(voice_3, false, "VOICE");
				break;
			default:
				break;
			}
		
			eo.ChangeActiveQuestStartBtn(false);
			
			showPartyThumnail();
			
			showPartySelectFlag = !showPartySelectFlag;
			this.eo.PartySelectContent.gameObject.SetActive(showPartySelectFlag);
			
			this.eo.changeActiveScrollImage(true);
			eo.changeActivePartySelectOrReturnBtn(false);


			// The departure animation and the server call run side by side: ReloadScene posts
			// /conquest/start, waits three seconds and refetches.
			StartCoroutine(WaitStartConquestScroll(SelectedPartyId));
			
			ReloadScene(SendQuestInfo());
		}
		
		/// <summary>
		/// Plays the departure scroll for party_no. It locks the select and return toggles and
		/// hands the scroll data serialised at this moment, before the start reply is applied. It
		/// then downloads sword icons and shows the scroll after 1 second for 5 seconds. Only
		/// toggles that were interactable before are restored, and it waits for the animator's
		/// ExpeditionAnimation flag to clear before redrawing thumbnails and removing the mask.
		/// </summary>
		public IEnumerator WaitStartConquestScroll(int party_no)
		{
			bool selectBtnEnable = eo.PartySelectBtn.GetComponent<Toggle>().interactable;
			bool returnBtnEnable = eo.PartyReturnBtn.GetComponent<Toggle>().interactable;
			
			eo.PartySelectBtn.GetComponent<Toggle>().interactable = false;
			eo.PartyReturnBtn.GetComponent<Toggle>().interactable = false;
			
			eo.PartyScroll.GetComponent<PartySwordManager>().JsonDataString = data.ToJson();
			
			eo.PartyScroll.GetComponent<PartySwordManager>().party_no = party_no;
			eo.PartyScroll.GetComponent<PartySwordManager>().expedetion = true;
			
			yield return StartCoroutine(SingletonMonoBehaviour<SwordIconDownloadManager>.Instance.DownloadSwordIconParty(data));
			eo.PartyScroll.GetComponent<PartySwordManager>().setExpeditionScroll();
			
			yield return new WaitForSeconds(1);
			
			eo.PartyScroll.SetActive(true);
			yield return new WaitForSeconds(5f);
			eo.PartyScroll.SetActive(false);
			if (selectBtnEnable)
			{
				eo.PartySelectBtn.GetComponent<Toggle>().interactable = true;
			}
			if (returnBtnEnable)
			{
				eo.PartyReturnBtn.GetComponent<Toggle>().interactable = true;
			}
			for(int i = 0; i < eo.AreaBtn.Count; i++) {
				eo.AreaBtn[i].GetComponent<Toggle>().interactable = true;
			}
			while (eo.PartyScroll.GetComponent<Animator>().GetBool("ExpeditionAnimation"))
			{
				yield return 0;
			}
			showPartyThumnail();
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
		}

		/// <summary>
		/// Posts /conquest/start for the selected field and party without the loading indicator,
		/// then applies the reply to ConfPartyDataManager and summary. The stored start times are
		/// taken from data, the previous /conquest reply, and from the device clock. They are
		/// indexed by party number minus one, so SelectedPartyId must be 1 to 4.
		/// </summary>
		public IEnumerator SendQuestInfo()
		{
			using (ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add(CommonConstants.JSON_ABBR_FIELDID, ((SelectedEraId-1) * 4 + SelectedAreaId).ToString());
				param.Add(CommonConstants.JSON_ABBR_PARTYNO, SelectedPartyId.ToString());
				
				yield return StartCoroutine(req.api("/conquest/start", param, false));
				
				var json = req.getReceiveJsonData();
				
				SingletonMonoBehaviour<ConfPartyDataManager>.Instance.SetInfo(json);
				setSummaryInfo(json);
				this.StartTime[SelectedPartyId - 1] = data[CommonConstants.JSON_ABBR_NOW].ToString();
				this.nowTime  = data[CommonConstants.JSON_ABBR_NOW].ToString();
				this.StartDateTime[SelectedPartyId - 1] = System.DateTime.Now.ToString();
			}
		}
		
		/// <summary>
		/// Starts the recall call through ReloadScene, stops the pager from scrolling, closes the
		/// confirmation popup and binds the back key to a no-op.
		/// </summary>
		public void CancelConquest()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(swr_se_003);
			ReloadScene(SendStopQuest());
			eo.PartySelectScroll.GetComponent<CustomScroll>().enabled = false;
			this.eo.ForceingReturnPopup.SetActive(false);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(() => {return;});
		}
		
		/// <summary>
		/// Finds the party among 2 to 4 whose summary entry is on the selected field; summary keys
		/// are party numbers. If one is found, its end scroll plays before /conquest/cancel is
		/// posted; if none matches, no request is sent. The reply then replaces data and is stored
		/// in CancelData with the party number (0 when none matched), and the view switches to
		/// ExpeditionResult.
		/// </summary>
		public IEnumerator SendStopQuest()
		{
			using(ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				Dictionary<string, string> param = new Dictionary<string, string>();
				
				int StopPartyId = 0;
				for(int i = 2; i <= 4; i++)
				{
					if (data[CommonConstants.JSON_ABBR_SUMMARY].Contains(i.ToString()))
					{
						if (data[CommonConstants.JSON_ABBR_SUMMARY][i.ToString()][CommonConstants.JSON_ABBR_FIELDID].ToString() == ((SelectedEraId-1) * 4 + SelectedAreaId).ToString())
						{
							StopPartyId = i;
							break;
						}
					}
				}
				
				if( StopPartyId != 0 )
				{
					yield return StartCoroutine(this.ep.SetEndScroll(StopPartyId, data));
					param.Add(CommonConstants.JSON_ABBR_PARTYNO, StopPartyId.ToString());
					
					yield return StartCoroutine(req.api("/conquest/cancel", param, false));
				}

				data = req.getReceiveJsonData();
				SingletonMonoBehaviour<ConfPartyDataManager>.Instance.SetInfo(data);
				setSummaryInfo(data);
				eo.CanceledData.canceled = true;
				eo.CanceledData.canceled_party_no = StopPartyId;
				eo.CanceledData.canceledJsonData = data.ToJson();
				SingletonMonoBehaviour<ConfConquestManager>.Instance.CancelData = eo.CanceledData;
				SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("ExpeditionResult", false);
			}
		}
		
		/// <summary>
		/// Fills the status block for one slot. The thumbnail index is (PartyNo - 2) * 6 + SwordNo
		/// - 1, so party 3 slot 4 is 9. Returns true only when the slot holds a sword, which
		/// SetPartyInfo uses to hide empty slots.
		/// </summary>
		private bool SetSwordInfo(int PartyNo, int SwordNo, GameObject Thumnail)
		{
			bool NameSetFlg = false;
			
			int SwordId = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_SWORDID, data);

			int GrowType = (SwordId > 0) ? SwordMasterTable.getData(SwordId).Grow_type : 0;
			
			int SwordHp = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_HP, data);
			int SwordHpMax = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_HP_MAX, data);

			int SwordLevel = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "level", data);

			int SwordRank = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "rarity", data);

			int ThumnailId = (PartyNo - 2) * 6 + (SwordNo - 1);

			Image HpMeter = eo.hpMeter[ThumnailId].GetComponent<Image>();

			// The HP gauge is the plain ratio, so 24 of 32 fills 0.75. A damage sprite replaces
			// the default when DamageCheck returns 0 or more.
			float HpGaugeRate = (float) SwordHp / SwordHpMax;
			HpMeter.fillAmount = HpGaugeRate;
			
			Text HpText = eo.hpNum[ThumnailId].GetComponent<Text>();

			HpText.text = SwordHp.ToString() + "/" + SwordHpMax.ToString();

			HpMeter.sprite = swordInfo.swordInfoSprite.mHpGauge[0];
			

			int result = SwordData.DamageCheck(SwordHp, SwordHpMax);
			
			if (result > -1)
			{
				HpMeter.sprite = swordInfo.swordInfoSprite.GetDamageStateHpGaugeImage(result);
			}

			Image expMeter = eo.expMeter[ThumnailId].GetComponent<Image>();
			
			// The experience gauge is set only for levels 1 to 98 and shows progress from this
			// level's threshold to the next. For example, thresholds 1000 and 1200 with 1100 exp
			// fill 0.5.
			if (SwordLevel + 1 < 100 && SwordLevel != 0)
			{
				int CurrentSwordExp = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_EXP, data) - SwordLevelMasterTable.getData(SwordLevel, GrowType).Sword_exp;
				
				int NextLevelSwordExp = SwordLevelMasterTable.getData(SwordLevel + 1, GrowType).Sword_exp - SwordLevelMasterTable.getData(SwordLevel, GrowType).Sword_exp;

				float ExpGaugeRate = (float)CurrentSwordExp / (float)NextLevelSwordExp;

				expMeter.fillAmount = ExpGaugeRate;
			}

			Text swordLvText = eo.swordLv[ThumnailId].GetComponent<Text>();

			swordLvText.text = SwordLevel.ToString();

			GameObject RareCountent = Thumnail.transform.FindChild("RareContens").gameObject;

			// Stars 1 to 5 are shown up to the rarity, so rarity 3 shows three.
			for (int countId = 1; countId <= MAX_SWORD_RARELITY; countId++)
			{
				GameObject star = RareCountent.transform.FindChild(countId.ToString()).gameObject;
				if (countId <= SwordRank)
				{
					star.SetActive(true);
				}
				else
				{
					star.SetActive(false);
				}
			}

			if (SwordId != 0)
			{
				eo.swordNameText[ThumnailId].GetComponent<Text>().text = SwordMasterTable.getData(SwordId).Name;
				
				eo.swordAttrText[ThumnailId].GetComponent<Text>().text = SwordType.changeTypeIdToTypeName(SwordMasterTable.getData(SwordId).Type);

				NameSetFlg = true;
			}
			return NameSetFlg;
		}

		/// <summary>
		/// Writes the number named by the last party tab that is on. partyNo is left as passed when
		/// no tab is on, and becomes 0 when a tab name does not parse.
		/// </summary>
		private void getPartyTabNo(ref int partyNo)
		{
			List<Toggle> tabList = new List<Toggle>();
			PartySelectTabScriptManager script = eo.PartySelectTabContent.GetComponent<PartySelectTabScriptManager>();
			tabList.Add(script.PartySelectTab1);
			tabList.Add(script.PartySelectTab2);
			tabList.Add(script.PartySelectTab3);
			tabList.Add(script.PartySelectTab4);
			
			foreach (Toggle t in tabList)
			{
				if (t != null)
				{
					if (t.isOn)
					{
						Int32.TryParse(t.name, out partyNo);
					}
				}
			}
		}
		
		/// <summary>
		/// Fills every party slot object, reading party and slot from the name: the third character
		/// from the end is the party and the last is the slot. A name ending 3_4 gives party 3,
		/// slot 4 and thumbnail 9. Slots without a sword are hidden, and finally the start button
		/// is set for the party tab that is on.
		/// </summary>
		public void SetPartyInfo(Dictionary<string, UnityEngine.Object> Assets)
		{
			//カウントが1スタートになっている
			int PartyNo = 1;
			int SwordNo = 1;
			
			for (int i = 0; i < eo.PartyObjs.Count; i++)
			{
				Int32.TryParse(eo.PartyObjs[i].name.Substring(eo.PartyObjs[i].name.Length - 3, 1), out PartyNo);
				
				Int32.TryParse(eo.PartyObjs[i].name.Substring(eo.PartyObjs[i].name.Length - 1), out SwordNo);
				
				int ThumnailId = SwordNo + (PartyNo - 2) * 6 - 1;
				
				bool isSwordInfo = SetSwordInfo(PartyNo, SwordNo, eo.thumStatus[ThumnailId]);

				GameObject ThumContent =  eo.thumPos[ThumnailId].gameObject.transform.GetChild(0).gameObject;
				
				SetSwordThumnail(PartyNo, SwordNo, ThumContent);

				SetSwordIcon(PartyNo, SwordNo, ThumContent, Assets);

				if (!isSwordInfo)
				{
					eo.PartyObjs[i].SetActive(false);
				}
				if (SwordNo == 6)
				{
					PartyNo++;
				}
			}

			int partyno = 0;
			this.getPartyTabNo(ref partyno);
			ChangeActiveQuestStartBtnFromTab (partyno);
		}
		
		/// <summary>
		/// Copies a face sprite from the sword's icon prefab onto the thumbnail's CharaFace image,
		/// then destroys the temporary instance; the prefab path uses the six-digit id, e.g.
		/// 000012. The injured face is used when getInjury returns more than 1, unless examFlag is
		/// set.
		/// </summary>
		private void SetSwordIcon(int PartyNo, int SwordNo, GameObject ThumContent, Dictionary<string, UnityEngine.Object> Assets)
		{
			int ThumnailId = SwordNo + (PartyNo - 2) * 6 - 1;
			
			GameObject Icon = ThumContent.transform.FindChild("CharaFace").gameObject;

			int SwordId = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_SWORDID, data);
			if (SwordId != 0)
			{
				GameObject swordIcon = Instantiate(Assets["Touken/Prefabs/Characters/Icons/" + SwordId.ToString("d6") + ".prefab"]) as GameObject;

				int Injury = PartyHelper.getInjury(PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_HP, data), PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_HP_MAX, data));

				if (examFlag)
				{
					Icon.GetComponent<Image>().sprite = swordIcon.GetComponent<SwordInfoAssetBundle>().mNormal;
				}
				else if (Injury > 1)
				{
					Icon.GetComponent<Image>().sprite = swordIcon.GetComponent<SwordInfoAssetBundle>().mInjury;
				}
				else
				{
					Icon.GetComponent<Image>().sprite = swordIcon.GetComponent<SwordInfoAssetBundle>().mNormal;
				}
				UnityEngine.Object.DestroyImmediate(swordIcon);
			}
		}
		
		/// <summary>
		/// Redraws the selected party's thumbnails, then sets the start button and reason text for
		/// partyNo. A party that can sally is still blocked, with reason 3, when any member is
		/// under repair. A party that cannot sally shows its bad-status reason and gets a disabled
		/// button. Nothing happens until data is loaded.
		/// </summary>
		public void ChangeActiveQuestStartBtnFromTab (int partyNo)
		{
			if (data != null)
			{
				showPartyThumnail();
				if (PartyHelper.IsExpeditionPartySally (partyNo, data)) {
					bool preCheckInjury = PartyHelper.CheckPartyRepair (partyNo, data);
					int reason = PartyHelper.getPartyBadStatus(partyNo, data);
					if (preCheckInjury) {
						reason = 3;
					}
					eo.PartyStatusText.text = setPartStatusText (reason);
					eo.ChangeActiveQuestStartBtn (!preCheckInjury);
				} else {
					int reason = PartyHelper.getPartyBadStatus(partyNo, data);
					eo.PartyStatusText.text = setPartStatusText (reason);
					eo.ChangeActiveQuestStartBtn (false);
				}
			}

		}
		
		/// <summary>
		/// Builds one thumbnail from data for the given party and slot: rarity frame, background by
		/// rarity, sakura marks, type label, status icon, gray-out, sakura animation and fatigue
		/// icon.
		/// </summary>
		private void SetSwordThumnail(int PartyNo, int SwordNo, GameObject ThumContent)
		{
			GameObject TypeBg = ThumContent.transform.FindChild("TypeBg").gameObject;
			
			string path = System.IO.Directory.GetCurrentDirectory();

			SetSwordThumnailRarelity(PartyNo, SwordNo, TypeBg);
			
			SetCharaBackImage(PartyNo, SwordNo, ThumContent);

			// 桜花装備中のエフェクト表示/非表示
			// 数値が1以上なら桜花装備中 2は特別刀装
			GameObject sakura = ThumContent.transform.FindChild("SakuraBg").gameObject;
			sakura.SetActive((PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_SYMBOL, data) >= 1));
			GameObject sakuraIcon = ThumContent.transform.FindChild("SpecialIcon").gameObject;
			sakuraIcon.SetActive(PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_SYMBOL, data) == 2);
			
			GameObject TypeImage = TypeBg.transform.FindChild("TextImage").gameObject;
			SetSwordTypeThumnail(PartyNo, SwordNo, TypeImage);
			
			GameObject StatusIcon = ThumContent.transform.FindChild("StatusIcon").gameObject;

			SetSwordInjuryThumnail(PartyNo, SwordNo, StatusIcon);
			
			// Status 2 grays the thumbnail out; the same status gives icon level 7 in
			// SetSwordInjuryThumnail.
			bool IsGra = false;
			int Status = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_STATUS, data);
			if( Status == 2 ) {
				IsGra = true;
			}

			Transform buf = ThumContent.transform.FindChild("GrayOut");
			
			if (buf != null) {
				buf.gameObject.SetActive(IsGra);
			}

			// 疲労度が49を超える場合は桜のエフェクトを表示
			SetSakuraAnime(PartyNo, SwordNo, ThumContent);

			// 疲労度に応じてアイコンを表示
			SetFatigue(PartyNo, SwordNo, ThumContent);

		}

		/// <summary>
		/// 疲労度に応じて疲労度アイコンを表示する
		/// </summary>
		private void SetFatigue(int PartyNo, int SwordNo, GameObject ThumContent)
		{
			// 疲労度アイコンの参照
			GameObject Icon = ThumContent.transform.FindChild("Fatigue").FindChild("FatigueIcon").gameObject;
			GameObject IconBg = ThumContent.transform.FindChild("FatigueIconBg").gameObject;
			
			// Uses the recovered fatigue value. 100 hides the icon, 8 or below uses sprite 1, 9 to
			// 20 uses sprite 0, and anything else hides it: 5 shows sprite 1, 15 shows sprite 0,
			// 50 shows none. Empty slots keep whatever the icon showed before.
			if (data[CommonConstants.JSON_ABBR_PARTY][PartyNo.ToString()][CommonConstants.JSON_ABBR_SLOT][SwordNo.ToString()][CommonConstants.JSON_ABBR_SERIALID] != null)
			{
				int SerialId = int.Parse(data[CommonConstants.JSON_ABBR_PARTY][PartyNo.ToString()][CommonConstants.JSON_ABBR_SLOT][SwordNo.ToString()][CommonConstants.JSON_ABBR_SERIALID].ToString());
				int SwordId = int.Parse(data[CommonConstants.JSON_ABBR_SWORD][SerialId.ToString()][CommonConstants.JSON_ABBR_SWORDID].ToString());
			
			// 疲労度回復する値を取得
				int FatigueValue = int.Parse(SwordData.GetFatigueRecover(data[CommonConstants.JSON_ABBR_SWORD][SerialId.ToString()]).ToString());
			if (FatigueValue == 100)
			{
				// 最大値の場合は、なにも表示しない
				IconBg.GetComponent<Image>().enabled = false;
				Icon.GetComponent<Image>().enabled = false;
			}
				else if (FatigueValue <= 8)
			{
				// 8以下
				IconBg.GetComponent<Image>().enabled = true;
				Icon.GetComponent<Image>().enabled = true;
				IconBg.GetComponent<Image>().sprite = swordInfo.swordInfoSprite.mFatigue[1];
				Icon.GetComponent<Image>().sprite = swordInfo.swordInfoSprite.mFatigueIcon[1];
			}
				else if (FatigueValue <= 20)
			{
				// 20以下
				IconBg.GetComponent<Image>().enabled = true;
				Icon.GetComponent<Image>().enabled = true;
				IconBg.GetComponent<Image>().sprite = swordInfo.swordInfoSprite.mFatigue[0];
				Icon.GetComponent<Image>().sprite = swordInfo.swordInfoSprite.mFatigueIcon[0];
			}
			else
			{
				// それ以外は疲労度表示なし
				IconBg.GetComponent<Image>().enabled = false;
				Icon.GetComponent<Image>().enabled = false;
			}		
		}
		}
		
		/// <summary>
		/// サムネイルの背景色を変更
		/// </summary>
		private void SetCharaBackImage(int PartyNo, int SwordNo, GameObject ThumContent)
		{
			// キャラクターの背景色を変更 
			if (data[CommonConstants.JSON_ABBR_PARTY][PartyNo.ToString()][CommonConstants.JSON_ABBR_SLOT][SwordNo.ToString()][CommonConstants.JSON_ABBR_SERIALID] != null)
			{
				int SerialId = int.Parse(data[CommonConstants.JSON_ABBR_PARTY][PartyNo.ToString()][CommonConstants.JSON_ABBR_SLOT][SwordNo.ToString()][CommonConstants.JSON_ABBR_SERIALID].ToString());
				int SwordId = int.Parse(data[CommonConstants.JSON_ABBR_SWORD][SerialId.ToString()][CommonConstants.JSON_ABBR_SWORDID].ToString());
				// Backgrounds are indexed by rarity minus one, so rarities 1 to 5 map to 0 to 4.
				ThumContent.GetComponent<Image>().sprite = swordInfo.swordInfoSprite.mCharaBack[SwordMasterTable.getData(SwordId).Rarity - 1];
			}
		}
		
		/// <summary>
		/// Shows the sakura animation when the sword's raw fatigue value exceeds 49, so 50 shows it
		/// and 49 does not. Empty slots are left as they were.
		/// </summary>
		private void SetSakuraAnime(int PartyNo, int SwordNo, GameObject ThumContent)
		{
			GameObject AnimationEffect = ThumContent.transform.FindChild("SakuraAnimContent").gameObject;
			
			if (data[CommonConstants.JSON_ABBR_PARTY][PartyNo.ToString()][CommonConstants.JSON_ABBR_SLOT][SwordNo.ToString()][CommonConstants.JSON_ABBR_SERIALID] != null)
			{
				int SerialId = int.Parse(data[CommonConstants.JSON_ABBR_PARTY][PartyNo.ToString()][CommonConstants.JSON_ABBR_SLOT][SwordNo.ToString()][CommonConstants.JSON_ABBR_SERIALID].ToString());
				int fatigue = int.Parse(data[CommonConstants.JSON_ABBR_SWORD][SerialId.ToString()][CommonConstants.JSON_ABBR_FATIGUE].ToString());
				if (AnimationEffect != null)
				{
					AnimationEffect.SetActive( (fatigue > 49) );  
				}
			}
		}
		
		/// <summary>
		/// Keeps the TextImage child and the child named rare plus the rarity (e.g. rare4) active,
		/// and hides every other child of TypeBg.
		/// </summary>
		private void SetSwordThumnailRarelity(int PartyNo, int SwordNo, GameObject TypeBg)
		{
			
			int SwordRarely = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "rarity", data);
			
			foreach(Transform child in TypeBg.transform)
			{
				if (child.name == "TextImage" || child.name == "rare" + SwordRarely.ToString())
				{   
					child.gameObject.SetActive(true);
				}
				else
				{
					child.gameObject.SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// Refreshes the status icons of one party's six slots without rebuilding the thumbnails.
		/// The level comes from getInjury, replaced by 6 when the party's bad status is 1 and by 5
		/// when the sword's status is 1. Level n uses mDamage[n - 1], and 0 hides the icon.
		/// </summary>
		private void SetInjuryIcon(int PartyNo)
		{
			for (int SwordNo = 1; SwordNo <= 6; SwordNo++)
			{
				int ThumnailId = SwordNo + (PartyNo - 2) * 6 - 1;
				if (data[CommonConstants.JSON_ABBR_PARTY][PartyNo.ToString()][CommonConstants.JSON_ABBR_SLOT][SwordNo.ToString()][CommonConstants.JSON_ABBR_SERIALID] != null)
				{
					GameObject ThumContent = eo.thumPos[ThumnailId].gameObject.transform.GetChild(0).gameObject;
					GameObject StatusIcon = ThumContent.transform.FindChild("StatusIcon").gameObject;
					
					int Injury = PartyHelper.getInjury(PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_HP, data), PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_HP_MAX, data));
					if (PartyHelper.getPartyBadStatus(PartyNo, data) == 1)
					{
						Injury = 6;
					}
					if (PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_STATUS, data) == 1) {
						Injury = 5;
					}
					
					if (Injury != 0)
					{
						StatusIcon.GetComponent<Image>().enabled = true;
						StatusIcon.GetComponent<Image>().sprite = swordInfo.swordInfoSprite.mDamage[Injury - 1];
					}
					else if (Injury == 0)
					{
						StatusIcon.GetComponent<Image>().enabled = false;
					}
				}
			}
		}

		/// <summary>
		/// Same levels as SetInjuryIcon, plus status 2, which gives 7. Later checks override
		/// earlier ones, so status 2 wins over a party bad status.
		/// </summary>
		private void SetSwordInjuryThumnail(int PartyNo, int SwordNo, GameObject StatusIcon)
		{
			
			int Injury = PartyHelper.getInjury(PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_HP, data), PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_HP_MAX, data));
			if (PartyHelper.getPartyBadStatus(PartyNo, data) == 1)
			{
				Injury = 6;
			}
			if (PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_STATUS, data) == 1) {
				Injury = 5;
			}
			if (PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_STATUS, data) == 2) {
				Injury = 7;
			}
			if (Injury != 0)
			{
				StatusIcon.GetComponent<Image>().enabled = true;
				StatusIcon.GetComponent<Image>().sprite = swordInfo.swordInfoSprite.mDamage[Injury - 1];
			}
			else if (Injury == 0)
			{
				StatusIcon.GetComponent<Image>().enabled = false;
			}
		}
		
		/// <summary>
		/// Maps injury to a face icon name. A party bad status of 1 gives the expedition name,
		/// levels 2 to 5 give their own names, and level 1 or any other value gives an empty
		/// string.
		/// </summary>
		private string GetSwordInjury(int PartyNo, int SwordNo)
		{
			string SwordTh = string.Empty;
			if (PartyHelper.getPartyBadStatus(PartyNo, data) == 1)
			{
				return "FaceIconExpedition";
			}
			
			switch(PartyHelper.getInjury( PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_HP, data), PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_HP_MAX, data)))
			{
			case 1:
				SwordTh += string.Empty;
				break;
			case 2:
				SwordTh += "FaceIconMinorInjury";
				break;
			case 3:
				SwordTh += "FaceIconSlander";
				break;
			case 4:
				SwordTh += "FaceIconSeriousIllness";
				break;
			case 5:
				SwordTh += "FaceIconDestruction";
				break;
			default :
				break;
			}
			return SwordTh;
		}
		
		/// <summary>
		/// Appends the rarity to FaceIconTypeBgRare, so rarity 3 gives FaceIconTypeBgRare3;
		/// rarities outside 1 to 5 get the bare prefix.
		/// </summary>
		private string GetSwordThumnailName(int PartyNo, int SwordNo)
		{
			string SwordTh = string.Empty;
			SwordTh = "FaceIconTypeBgRare"; 
			switch(PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "rarity", data))
			{
			case 1:
				SwordTh += "1";
				break;
			case 2:
				SwordTh += "2";
				break;
			case 3:
				SwordTh += "3";
				break;
			case 4:
				SwordTh += "4";
				break;
			case 5:
				SwordTh += "5";
				break;
			default :
				break;
			}
			return SwordTh;
		}
		
		/// <summary>
		/// Maps reason codes to the message shown under the start button: 3 for a member under
		/// repair, 1 for a party already on an expedition, 4 for a member in training. Any other
		/// code gives an empty string.
		/// </summary>
		private string setPartStatusText (int reason)
		{
			string text = string.Empty;
			switch (reason) {
			case 3 :
				text = "手入中の刀剣男士がいるため出陣できません。";	
				break;
			case 1 :
				text = "部隊が既に遠征中のため出陣できません。";
				break;
			case 4 :
				text = "修行中の刀剣男士がいるため出陣できません。";
				break;
			default :
				break;
			}
			return text;
		}
		
		/// <summary>
		/// Shows only the child whose name equals the sword's type id from the master; an empty
		/// slot hides them all.
		/// </summary>
		private void SetSwordTypeThumnail(int PartyNo, int SwordNo, GameObject TextImage)
		{
			int SwordId = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, CommonConstants.JSON_ABBR_SWORDID, data);
			foreach(Transform child in TextImage.transform)
			{
				if( SwordId != 0 && child.name == SwordMasterTable.getData(SwordId).Type.ToString() ) {
					child.gameObject.SetActive(true);
				} else {
					child.gameObject.SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// Plays sound effect 2 and switches to the QuestSelect view.
		/// </summary>
		public void BackToHome()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(swr_se_002);
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("QuestSelect", false);
		}
		
		public void setPartyParam()
		{
			setPartyParam(2);
		}
		
		/// <summary>
		/// Shows party PartyNo's parameters and makes it the party StartConquest will send.
		/// </summary>
		public void setPartyParam(int PartyNo)
		{
			this.eo.ParamContent.SetPartyParam(PartyNo, data);
			SelectedPartyId = PartyNo;
		}
		
		private void ShowMenu(bool value)
		{
			GetComponent<Animator>().SetBool("OnMenu", true);
		}
		
		private void CloseMenu(bool value)
		{
			GetComponent<Animator>().SetBool("OnMenu", false);
		}
		
		/// <summary>
		/// Instantiates prefab under ScreenCanvas and reapplies the clone's scale and anchored
		/// position after reparenting, so it keeps the prefab's layout.
		/// </summary>
		private GameObject InstantiatePrefabToCanvas(GameObject prefab)
		{
			GameObject obj = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
			Vector3 localScale = obj.transform.localScale;
			Vector2 localPosition = obj.GetComponent<RectTransform>().anchoredPosition;
			obj.transform.SetParent(ScreenCanvas.transform, false);
			obj.transform.localScale = localScale;
			obj.GetComponent<RectTransform>().anchoredPosition = localPosition;
			return obj;
		}
		
		//出陣前の部隊編成を表記
		public void showPartyThumnail()
		{
			// Slots 1 to 6 of SelectedPartyId go to scrollThumContent 0 to 5.
			for(int i = 1; i <= 6; i++)
			{
				SetSwordThumnail(SelectedPartyId, i, eo.scrollThumContent[i - 1]);
			}
		}

		// 出陣後
		public void SceneChange()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("QuestMap", false);
		}
		
		/// <summary>
		/// Collects distinct sword master ids over parties 1 to 4 and slots 1 to 6, skipping empty
		/// slots, so each icon bundle is requested once.
		/// </summary>
		private List<int> getAllSwordId()
		{
			List<int> ids = new List<int>();
			for(int partyId = 1; partyId <= 4; partyId++)
			{
				for(int swordId = 1; swordId <= 6; swordId++)
				{
					// パーティの空の場合は処理しない
					if (data[CommonConstants.JSON_ABBR_PARTY][partyId.ToString()][CommonConstants.JSON_ABBR_SLOT][swordId.ToString()][CommonConstants.JSON_ABBR_SERIALID] != null)
					{
						int serialId = int.Parse(data[CommonConstants.JSON_ABBR_PARTY][partyId.ToString()][CommonConstants.JSON_ABBR_SLOT][swordId.ToString()][CommonConstants.JSON_ABBR_SERIALID].ToString());
						if (!ids.Contains(int.Parse(data[CommonConstants.JSON_ABBR_SWORD][serialId.ToString()][CommonConstants.JSON_ABBR_SWORDID].ToString()))) 
						{
							ids.Add(int.Parse(data[CommonConstants.JSON_ABBR_SWORD][serialId.ToString()][CommonConstants.JSON_ABBR_SWORDID].ToString()));
						}
					}
				}
			}
			return ids;
		}

		/// <summary>
		/// Loads era icons, quest items, the thumbnail base and one sword-icon bundle per distinct
		/// sword (e.g. sword-icon-000012). It then builds the screen in order: drop item
		/// backgrounds, thumbnails, area toggles, party info, area detail. InitSwordThumnail has to
		/// run before SetPartyInfo, which reads each thumbnail position's first child.
		/// </summary>
		private IEnumerator GetBgContent(int Episode_id, int Field_id)
		{
			if (data == null)
			{
				yield return new WaitForEndOfFrame();
			}

			List<string> BundleList = new List<string>();
			
			Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
			
			BundleList.Add("eraicons");
			BundleList.Add("questitem");
			BundleList.Add("swordthumnail-base");

			List<int> swordList = getAllSwordId();
			foreach (int swordId in swordList)
			{
				BundleList.Add("sword-icon-" + swordId.ToString("d6"));
			}


			SingletonMonoBehaviour<AssetBundleManager>.Instance.InitCount(BundleList);
			
			StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
			
			yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Load(BundleList, Assets));

			eo.InitDropItemBg(Assets);
			InitSwordThumnail(Assets);
			setAreaToggle();
			SetPartyInfo(Assets);
			setAreaDetail(SelectedAreaId);
		}
		
		/// <summary>
		/// Puts one ThumContent prefab instance under every thumbnail position. Other methods find
		/// it as child 0, and this is called only from GetBgContent.
		/// </summary>
		public void InitSwordThumnail(Dictionary<string, UnityEngine.Object> Assets)
		{
			for(int i = 0 ; i < eo.thumPos.Count; i++)
			{
				GameObject thumnail = Instantiate(Assets["Touken/Prefabs/Effects/UI/Thumnail/ThumContent.prefab"]) as GameObject;
				thumnail.transform.SetParent(eo.thumPos[i].transform, false);
			}
		}
	}
}
