/*
 * Runs the post-battle result screen. It parses a battle JSON string, fills the UI text, gauges
 * and party panels, picks how the rank is shown, and drives an Animator whose bool and integer
 * parameters decide which branches play: rank, dropped sword, rank-up, event reward or info fox.
 * The caller sets battleJsonString and then calls prepareResult. That runs ReadBattle to split the
 * JSON into section fields, copies level and exp into PlayerData, and starts initScene, which
 * fills the screen and loads the MVP portrait and voice. Animator events then call the public
 * methods, and Update animates the digit roll and the per-sword exp drain. The Animator parameters
 * also carry state between steps, until a navigation method requests the next event sally, returns
 * to the quest map or switches to Home.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Expedition;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Quest;
using TORVATRA.Game.Touken.QuestMap;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Util;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.QuestResult
{
	public class QuestResultScriptManager : TORVATRAMonoBehaviour
	{
		private string charaAssetsPath = "Touken/Prefabs/Characters/";

		public QuestResult questResult;

		public GameObject eventResult;

		public SwordInfoSprite mSwordInfo;

		public GameObject CheckTutorialPrefab;

		[SerializeField]
		private GameObject ScreenCanvas;

		/// <summary>
		/// Starts at -1. initScene sets it from the MVP slot's status, or to 6 when the MVP appears
		/// in any battle "serious" list. LoadSwordAsset uses it to pick Battle art (&lt;= 1),
		/// Injury art (2 to 5) or Serious art (above 5).
		/// </summary>
		private int MVPStatus = -1;

		private GameObject BattleStartInstance;

		private GameObject BattleMemberInstance;

		/// <summary>
		/// Used only by UpdateTutorialFlag, which creates a fresh request into it on each call.
		/// </summary>
		private ToukenAppServerRequest toukenAppServerRequest;

		private JsonData json;

		private Exception exception;

		/// <summary>
		/// ReadBattle clears this and the following JSON sections, then fills each one from the
		/// matching top-level key. Any section the response lacks stays null.
		/// </summary>
		private JsonData jsonBattle;

		public JsonData jsonResult;

		private JsonData jsonFirstAtk;

		private JsonData jsonOneOnOne;

		private JsonData jsonFinish;

		private JsonData jsonPlayer;

		private JsonData jsonEnemy;

		/// <summary>
		/// Must hold the whole battle response before prepareResult runs, since ReadBattle parses
		/// only this string.
		/// </summary>
		public string battleJsonString = string.Empty;

		private Dictionary<string, UnityEngine.Object> charaAssets;

		public Text PlayerSurvivalNum;

		public Text PlayerSoldierNum;

		public Text PlayerDeathNum;

		public Text EnemySurvivalNum;

		public Text EnemySoldierNum;

		public Text EnemyDeathNum;

		/// <summary>
		/// Counters for the spinning digits that Update shows while CountUpStartFlg is set;
		/// CountUpStopFunction replaces them with the real figures.
		/// </summary>
		public int CountUpNumHundred;

		public int CountUpNumOne;

		public bool CountUpStartFlg;

		public GameObject Result1Obj;

		public GameObject EventResultObj;

		public PlayerData playerData;

		public PartySwordManager party1;

		public PartySwordManager party2;

		public PartySwordManager enemy;

		public Text playerName1;

		public Text playerName2;

		public Text playerLv1;

		public Text playerLv2;

		public Text partyName1;

		public Text partyName2;

		public Text playerExp;

		public Text baseExp;

		public GameObject RankSsprite;

		public GameObject RankAsprite;

		public GameObject RankBsprite;

		public GameObject RankCsprite;

		public Text PlayerSurvivalMaxNum;

		public Text PlayerSoldierMaxNum;

		public Text EnemySurvivalMaxNum;

		public Text EnemySoldierMaxNum;

		public Image playerResultGauge;

		public Image enemyResultGauge;

		public Image playerExpGauge;

		public GameObject SwordMVPPos;

		public GameObject[] swordLVUp;

		public GameObject[] swordMVPmark;

		public GameObject playerLvUpObj;

		public Text levelUpMoneyText;

		public GameObject battlePOS;

		public GameObject QuestResultPrefab;

		public GameObject CanvasCamera;

		public GameObject WorldCamera;

		private AudioClip MVPVoice;

		public GameObject MVPMark;

		public bool isPractice;

		public bool isTutorial;

		public AudioClip SelectionSE;

		public AudioClip[] RankSE;

		public AnimationSound ResultSoundContent;

		public Sprite[] RankSprite;

		public Image RankSpriteBg;

		public GameObject rankUpMask;

		public GameObject[] partyDownLayer1;

		public GameObject[] enemyDownLayer1;

		public GameObject[] partyDownLayer2;

		public GameObject anabasisWarningPopUp;

		public GameObject anabasisWarnBtn;

		public GameObject anabasisBtnToggle;

		public GameObject anabasisHomeBtn;

		public GameObject backToHomeWarningPopUp;

		public Toggle backHomeBtn;

		/// <summary>
		/// Set by initScene when any slot has status 3 or 4. While set, anabasisBtn only opens the
		/// warning popup.
		/// </summary>
		public bool injulyFlg;

		/// <summary>
		/// Each entry is a single pair of sword_id to after_id, appended by ReadBattle.
		/// getRankSwordADV plays one ADV per pair, in list order.
		/// </summary>
		public List<Dictionary<int, int>> rankUpSwordList = new List<Dictionary<int, int>>();

		public GameObject PlayerResultContent2;

		public GameObject CutInCharaContent;

		/// <summary>
		/// Holds string[4] rows (item_id, item_type, item_num, bonus) from ReadBattle, or the
		/// placeholder string[3] rows built in showEventResult.
		/// </summary>
		private ArrayList eventRewards;

		private int event_bg_id;

		private int prev_event_layer_num;

		/// <summary>
		/// Once true, destroySelf and anabasisBtn request the next event sally instead of leaving
		/// right away.
		/// </summary>
		private bool isShowResult;

		/// <summary>
		/// Sword ids waiting for their get-sword ADV, mirrored in the Animator integers
		/// EventSwordId and NomalDropSwordId. getNewSwordADV zeroes each one after playing it.
		/// </summary>
		private int eventGetSwordId;

		private int dropGetSwordId;

		public string FoxTextFolderPath;

		public List<string> FoxTextFileName = new List<string>();

		public PlayerData Playerconf;

		public GameObject InfoFoxIns;

		private List<string> FoxText;

		public FadeScript Fade;

		/// <summary>
		/// next, get, after, next2 and level are indexed by slot number minus one. next is the exp
		/// left to the next level, get is the exp still to drain, after is the value shown once
		/// draining ends, and next2 is the exp span of the level after that.
		/// </summary>
		public int[] next = new int[6];

		public int[] get = new int[6];

		public int[] after = new int[6];

		public int[] next2 = new int[6];

		private int[] level = new int[6];

		/// <summary>
		/// Cached in OnEnable; setPartyThumnail and Update compare levels against it.
		/// </summary>
		private int maxLevel;

		/// <summary>
		/// Only Update sets this, once the Animator reaches "Base Layer.Wait", and it stays true
		/// after that. Until then the exp drain doesn't run.
		/// </summary>
		private bool countUpFlg;

		public GameObject[] partyPlayerIcons;

		public GameObject[] partyPlayerStatus;

		public GameObject[] partyEnemyIcons;

		public GameObject[] partyEnemyStatus;

		public GameObject[] partyPlayerIcons2;

		public GameObject[] partyPlayerExpContent;

		public Text[] swordNextExp;

		public Text[] swordGetExp;

		public GameObject playerPartyText;

		public GameObject enemyPartyText;

		public SallyData SallyData;

		private void Start()
		{
		}

		private void OnEnable()
		{
			// Clears ResultStartFlg so the intro can't start before initScene has filled the data;
			// initScene sets it true at its end.
			base.gameObject.GetComponent<Animator>().enabled = true;
			base.gameObject.GetComponent<Animator>().SetBool("ResultStartFlg", false);
			maxLevel = SwordLevelMasterTable.getMaxLevel();
		}

		/// <summary>
		/// The order matters. ReadBattle fills jsonResult, and both PlayerLvUp and initScene read
		/// it.
		/// </summary>
		public void prepareResult()
		{
			playerData = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
			ReadBattle();
			PlayerLvUp();
			StartCoroutine(initScene());
		}

		/// <summary>
		/// Maps the rank string "1" to "6" onto a sound, a background, a rank sprite and an
		/// Animator branch. Rank 1 uses the ResultOneOnOne branch with the S sprite. Rank 2 with no
		/// retire and life and soldier at their max uses ResultPerfect, so that test must come
		/// before the plain rank 2 case. For example, retire 0, life 6/6 and soldier 120/120 picks
		/// ResultPerfect. Ranks 3, 4 and 5 show the A, B and C sprites. Rank 6 is the loss branch,
		/// with no rank sprite. Any other string sets nothing.
		/// </summary>
		public void showResult()
		{
			if (jsonResult["rank"].ToString() == "1")
			{
				base.gameObject.GetComponent<Animator>().SetBool("ResultOneOnOne", true);
				// RankSE index by rank: 0 for ranks 1 and 2, 1 for rank 3, 2 for ranks 4 and 5,
				// and 3 for rank 6.
				ResultSoundContent.clip = RankSE[0];
				RankSpriteBg.sprite = RankSprite[0];
				RankSsprite.SetActive(true);
			}
			else if (jsonResult["rank"].ToString() == "2" && int.Parse(jsonResult["player"]["retire"].ToString()) == 0 && int.Parse(jsonResult["player"]["life"].ToString()) == int.Parse(jsonResult["player"]["life_max"].ToString()) && int.Parse(jsonResult["player"]["soldier"].ToString()) == int.Parse(jsonResult["player"]["soldier_max"].ToString()))
			{
				ResultSoundContent.clip = RankSE[0];
				RankSpriteBg.sprite = RankSprite[0];
				RankSsprite.SetActive(true);
				base.gameObject.GetComponent<Animator>().SetBool("ResultPerfect", true);
			}
			else if (jsonResult["rank"].ToString() == "2")
			{
				ResultSoundContent.clip = RankSE[0];
				RankSpriteBg.sprite = RankSprite[0];
				RankSsprite.SetActive(true);
				base.gameObject.GetComponent<Animator>().SetBool("ResultABCFlg", true);
			}
			else if (jsonResult["rank"].ToString() == "3")
			{
				ResultSoundContent.clip = RankSE[1];
				RankSpriteBg.sprite = RankSprite[0];
				RankAsprite.SetActive(true);
				base.gameObject.GetComponent<Animator>().SetBool("ResultABCFlg", true);
			}
			else if (jsonResult["rank"].ToString() == "4")
			{
				ResultSoundContent.clip = RankSE[2];
				RankSpriteBg.sprite = RankSprite[1];
				RankBsprite.SetActive(true);
				base.gameObject.GetComponent<Animator>().SetBool("ResultABCFlg", true);
			}
			else if (jsonResult["rank"].ToString() == "5")
			{
				ResultSoundContent.clip = RankSE[2];
				RankSpriteBg.sprite = RankSprite[1];
				RankCsprite.SetActive(true);
				base.gameObject.GetComponent<Animator>().SetBool("ResultABCFlg", true);
			}
			else if (jsonResult["rank"].ToString() == "6")
			{
				ResultSoundContent.clip = RankSE[3];
				RankSpriteBg.sprite = RankSprite[2];
				base.gameObject.GetComponent<Animator>().SetBool("ResultLoseFlg", true);
			}
		}

		public void Result1DestFunction()
		{
			Result1Obj.SetActive(false);
		}

		public void hidePlayerLvUpAnime()
		{
			if (playerLvUpObj != null && playerLvUpObj.activeSelf)
			{
				playerLvUpObj.SetActive(false);
			}
		}

		/// <summary>
		/// slotNo is the slot key string, such as "1". The 2 second wait happens only when that
		/// slot leveled up. The player level-up check after it runs either way.
		/// </summary>
		public IEnumerator LvUpDelayAnime(GameObject LvUpObj, string slotNo)
		{
			if (LvUpObj != null && bool.Parse(jsonResult["player"]["party"]["slot"][slotNo]["is_level_up"].ToString()))
			{
				yield return new WaitForSeconds(2f);
				LvUpObj.SetActive(true);
			}
			// The player level-up object shows only when Tutorial.isCompelte reports the battle
			// tutorial bit as not complete and the result flags a player level-up.
			if (!Tutorial.Tutorial.isCompelte((uint)playerData.tutorial, Tutorial.Tutorial.TUTORIAL_BATTLE) && playerLvUpObj != null && bool.Parse(jsonResult["player"]["is_level_up"].ToString()))
			{
				playerLvUpObj.SetActive(true);
			}
		}

		public void showMVP()
		{
			// MVPVoice stays null when initScene found no MVP slot, and then nothing plays.
			if (MVPVoice != null)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(MVPVoice);
			}
		}

		public void CountUpStartFunction()
		{
			CountUpStartFlg = true;
		}

		public void CountUpStopFunction()
		{
			// Stops the roll in Update first, so the final values written here aren't overwritten
			// on the next frame.
			CountUpStartFlg = false;
			PlayerSurvivalNum.text = jsonResult["player"]["life"].ToString();
			PlayerSoldierNum.text = jsonResult["player"]["soldier"].ToString();
			PlayerDeathNum.text = jsonResult["player"]["retire"].ToString();
			EnemySurvivalNum.text = jsonResult["enemy"]["life"].ToString();
			EnemySoldierNum.text = jsonResult["enemy"]["soldier"].ToString();
			EnemyDeathNum.text = jsonResult["enemy"]["retire"].ToString();
		}

		private void Update()
		{
			if (CountUpStartFlg)
			{
				// From 0 the hundreds counter steps 111, 222, … 888, then reaches 999 and is reset
				// to 0 before display. The ones counter cycles 1 to 9 and then 0.
				CountUpNumHundred += 111;
				CountUpNumOne++;
				if (CountUpNumHundred == 999)
				{
					CountUpNumHundred = 0;
				}
				if (CountUpNumOne == 10)
				{
					CountUpNumOne = 0;
				}
				PlayerSurvivalNum.text = CountUpNumHundred.ToString();
				PlayerSoldierNum.text = CountUpNumHundred.ToString();
				PlayerDeathNum.text = CountUpNumOne.ToString();
				EnemySurvivalNum.text = CountUpNumHundred.ToString();
				EnemySoldierNum.text = CountUpNumHundred.ToString();
				EnemyDeathNum.text = CountUpNumOne.ToString();
			}
			// The exp drain below waits until the Animator has reached its Wait state once.
			if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Wait"))
			{
				countUpFlg = true;
			}
			if (!countUpFlg)
			{
				return;
			}
			// memberIndex advances only for occupied slots, so the UI arrays are packed. The third
			// occupied sword uses index 2 even if slot 2 is empty.
			int memberIndex = 0;
			for (int i = 0; i < 6; i++)
			{
				if (!jsonPlayer["party"].Contains((i + 1).ToString()))
				{
					continue;
				}
				int swordId = int.Parse(jsonPlayer["party"][(i + 1).ToString()]["sword_id"].ToString());
				int grow_type = SwordMasterTable.getData(swordId).Grow_type;
				// Drains 4 exp per frame from both next and get. For example, next 20 and get 8
				// become 16/4 and then 12/0. After that the get <= 0 branch shows after, which is
				// 12.
				if (get[i] > 0 && level[i] != maxLevel)
				{
					next[i] -= 4;
					get[i] -= 4;
					if (swordNextExp[memberIndex] != null)
					{
						swordNextExp[memberIndex].text = next[i].ToString();
					}
					// A level-up happens when fewer than 4 exp remain to the next level. next
					// takes the span held in next2, after grows by that span, and next2 is
					// refilled for the level after. It becomes 0 once level reaches maxLevel - 1.
					if (next[i] < 4)
					{
						swordLVUp[memberIndex].SetActive(true);
						next[i] = next2[i];
						after[i] += next[i];
						level[i]++;
						if (level[i] >= maxLevel - 1)
						{
							next2[i] = 0;
						}
						else
						{
							next2[i] = SwordLevelMasterTable.getExp(level[i] + 2, grow_type) - SwordLevelMasterTable.getExp(level[i] + 1, grow_type);
						}
						// Updates the level shown on the packed result icon for this member.
						GetComponent<ResultPartyStatus>().SetLvUp(partyPlayerIcons2[memberIndex], level[i]);
						if (swordNextExp[memberIndex] != null)
						{
							swordNextExp[memberIndex].text = "0";
						}
					}
				}
				else if (level[i] == maxLevel)
				{
					if (swordNextExp[memberIndex] != null)
					{
						swordNextExp[memberIndex].text = "0";
					}
				}
				else if (get[i] <= 0 && swordNextExp[memberIndex] != null)
				{
					swordNextExp[memberIndex].text = after[i].ToString();
				}
				memberIndex++;
			}
		}

		public bool isPlayerLevelUp()
		{
			return bool.Parse(jsonResult["player"]["is_level_up"].ToString());
		}

		public int GetLevelUpMoney()
		{
			return int.Parse(jsonResult["player"]["level_up_money"].ToString());
		}

		/// <summary>
		/// Overwrites the shared PlayerData level and exp with the values after the battle.
		/// </summary>
		private void PlayerLvUp()
		{
			playerData.level = JsonUtil.toInt(jsonResult["player"]["level"]);
			playerData.exp = JsonUtil.toInt(jsonResult["player"]["exp"]);
		}

		private void setPartyThumnail()
		{
			// ResultPartyStatus fills the icons, statuses, down layers and the sword exp texts.
			// The loop below then reads those texts back as numbers, so SetSwordExp must leave
			// numeric text in swordNextExp and swordGetExp.
			GetComponent<ResultPartyStatus>().Initialize();
			GetComponent<ResultPartyStatus>().SetPartyInfo(jsonResult["player"], partyPlayerIcons, partyPlayerStatus, false, jsonPlayer, null);
			GetComponent<ResultPartyStatus>().SetPartyInfo(jsonResult["enemy"], partyEnemyIcons, partyEnemyStatus, true, jsonEnemy, null);
			GetComponent<ResultPartyStatus>().SetPartyInfo(jsonResult["player"], partyPlayerIcons2, null, false, jsonPlayer, null);
			GetComponent<ResultPartyStatus>().SetSwordExp(jsonPlayer, jsonResult["player"], swordNextExp, swordGetExp, partyPlayerExpContent);
			GetComponent<ResultPartyStatus>().SetPartyDownLayer(jsonResult["player"], partyDownLayer1);
			GetComponent<ResultPartyStatus>().SetPartyDownLayer(jsonResult["enemy"], enemyDownLayer1);
			GetComponent<ResultPartyStatus>().SetPartyDownLayer(jsonResult["player"], partyDownLayer2);
			playerPartyText.GetComponent<Text>().text = jsonResult["player"]["party"]["party_name"].ToString();
			enemyPartyText.GetComponent<Text>().text = jsonResult["enemy"]["party"]["party_name"].ToString();
			int memberIndex = 0;
			// For an empty slot memberIndex doesn't advance, so next and get copy the text at the
			// current packed index. Update skips empty slots, so those values are never shown.
			for (int i = 0; i < 6; i++)
			{
				next[i] = int.Parse(swordNextExp[memberIndex].text);
				get[i] = int.Parse(swordGetExp[memberIndex].text);
				if (jsonPlayer["party"].Contains((i + 1).ToString()))
				{
					level[i] = int.Parse(jsonPlayer["party"][(i + 1).ToString()]["level"].ToString());
					// With two or more levels to go, next2 is the exp span from level+1 to
					// level+2. For example, level 10 gives getExp(12) - getExp(11). At maxLevel -
					// 1 next2 is 0. At maxLevel after is 0 and the slot is skipped.
					if (level[i] <= maxLevel - 2)
					{
						int swordId = int.Parse(jsonPlayer["party"][(i + 1).ToString()]["sword_id"].ToString());
						int grow_type = SwordMasterTable.getData(swordId).Grow_type;
						next2[i] = SwordLevelMasterTable.getExp(level[i] + 2, grow_type) - SwordLevelMasterTable.getExp(level[i] + 1, grow_type);
					}
					else
					{
						next2[i] = 0;
						if (level[i] == maxLevel)
						{
							after[i] = 0;
							memberIndex++;
							continue;
						}
					}
					memberIndex++;
				}
				after[i] = next[i] - get[i];
			}
		}

		private IEnumerator initScene()
		{
			// Resets the branch flags, then holds ResultWaitingFlg until waitResult clears it.
			base.gameObject.GetComponent<Animator>().SetBool("ResultStartFlg", false);
			base.gameObject.GetComponent<Animator>().SetBool("ResultABCFlg", false);
			base.gameObject.GetComponent<Animator>().SetBool("ResultLoseFlg", false);
			base.gameObject.GetComponent<Animator>().SetBool("ResultWaitingFlg", true);
			setPlayerInfo();
			setPartyThumnail();
			Result1Obj.SetActive(true);
			EventResultObj.SetActive(false);
			int MVPSerialId = int.Parse(jsonResult["mvp"].ToString());
			int MVPSwordId = 0;
			int MVPNumber = 0;
			int memberNum = 0;
			// Finds the slot whose serial_id matches the MVP serial, comparing them as strings.
			// MVPNumber counts the occupied slots before it, so it indexes the packed swordMVPmark
			// array.
			for (int slotNo = 1; slotNo <= 6; slotNo++)
			{
				if (!jsonResult["player"]["party"]["slot"].Contains(slotNo.ToString()))
				{
					continue;
				}
				if (jsonResult["player"]["party"]["slot"][slotNo.ToString()]["serial_id"].ToString() == MVPSerialId.ToString())
				{
					MVPSwordId = int.Parse(jsonResult["player"]["party"]["slot"][slotNo.ToString()]["sword_id"].ToString());
					MVPStatus = int.Parse(jsonResult["player"]["party"]["slot"][slotNo.ToString()]["status"].ToString());
					MVPNumber = memberNum;
					break;
				}
				memberNum++;
			}
			// jsonBattle is walked as rounds, each with a "def" list whose "serious" arrays hold
			// serial ids. If the MVP appears in any of them, it gets the Serious art.
			for (int i = 0; i < jsonBattle.Count; i++)
			{
				for (int j = 0; j < jsonBattle[i]["def"].Count; j++)
				{
					for (int k = 0; k < jsonBattle[i]["def"][j]["serious"].Count; k++)
					{
						if (int.Parse(jsonBattle[i]["def"][j]["serious"][k].ToString()) == MVPSerialId)
						{
							MVPStatus = 6;
						}
					}
				}
			}
			// With no MVP slot found, MVPSwordId stays 0 and no portrait, voice or selection SE is
			// loaded.
			if (MVPSwordId != 0)
			{
				// The portrait loads first. Then the battle voice (index 52) and the selection SE
				// are fetched together in one bundle request, and both are read back by their path
				// keys.
				yield return StartCoroutine(LoadSwordAsset(MVPSwordId));
				swordMVPmark[MVPNumber].SetActive(true);
				MVPMark = swordMVPmark[MVPNumber];
				List<string> BundleList2 = new List<string>();
				string sePath = AssetPathUtil.GetSEPath(3, true);
				string voicePath = VoicePathUtil.GetVoicePath("Battle", MVPSwordId, 52);
				BundleList2.Add(voicePath);
				BundleList2.Add(sePath);
				Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
				StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
				yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList2, Assets));
				MVPVoice = (Assets[voicePath] as AudioClip);
				SelectionSE = (Assets[sePath] as AudioClip);
			}
			foreach (string key in ((IDictionary)jsonResult["player"]["party"]["slot"]).Keys)
			{
				int status = JsonUtil.toInt(jsonResult["player"]["party"]["slot"][key]["status"]);
				if (status == 3 || status == 4)
				{
					injulyFlg = true;
					break;
				}
			}
			playerExp.text = jsonResult["player"]["get_exp"].ToString();
			baseExp.text = jsonResult["player"]["sword_exp"].ToString();
			PlayerSurvivalMaxNum.text = "/" + jsonResult["player"]["life_max"].ToString();
			PlayerSoldierMaxNum.text = "/" + jsonResult["player"]["soldier_max"].ToString();
			EnemySurvivalMaxNum.text = "/" + jsonResult["enemy"]["life_max"].ToString();
			EnemySoldierMaxNum.text = "/" + jsonResult["enemy"]["soldier_max"].ToString();
			// The server gauge is on a 0 to 100 scale, so 75 gives a fillAmount of 0.75.
			playerResultGauge.fillAmount = float.Parse(jsonResult["player"]["gauge"].ToString()) / 100f;
			enemyResultGauge.fillAmount = float.Parse(jsonResult["enemy"]["gauge"].ToString()) / 100f;
			// Fraction of the way through the current player level. With level exp 1000, next
			// level exp 1500 and exp 1200, this gives 200 / 500 = 0.4.
			playerExpGauge.fillAmount = (float.Parse(jsonResult["player"]["exp"].ToString()) - (float)LevelMasterTable.getData(int.Parse(jsonResult["player"]["level"].ToString())).Exp) / ((float)LevelMasterTable.getData(int.Parse(jsonResult["player"]["level"].ToString()) + 1).Exp - (float)LevelMasterTable.getData(int.Parse(jsonResult["player"]["level"].ToString())).Exp);
			// Set last, so the intro animation starts only after all data and MVP assets are in
			// place.
			base.gameObject.GetComponent<Animator>().SetBool("ResultStartFlg", true);
		}

		private void setPlayerInfo()
		{
			playerName1.text = playerData.name;
			playerName2.text = playerData.name;
			playerLv1.text = jsonResult["player"]["level"].ToString();
			playerLv2.text = jsonResult["player"]["level"].ToString();
			partyName1.text = jsonResult["player"]["party"]["party_name"].ToString();
			partyName2.text = jsonResult["player"]["party"]["party_name"].ToString();
		}

		/// <summary>
		/// Posts a fixed party 1, field 1 and episode 1 to /sally/sally and reads the response into
		/// locals.
		/// </summary>
		public IEnumerator SendQuestInfo()
		{
			int status = -1;
			using (ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				Dictionary<string, string> param = new Dictionary<string, string>();
				int SelectedEraId = 1;
				int SelectedAreaId = 1;
				param.Add("party_no", "1");
				param.Add("field_id", SelectedEraId.ToString());
				param.Add("episode_id", SelectedAreaId.ToString());
				yield return StartCoroutine(req.api("/sally/sally", param, false));
				JsonData data = req.getReceiveJsonData();
				Exception exception = req.getExceptionData();
			}
		}

		public void ReadBattle()
		{
			int status = -1;
			// Clears every section first, so a failed or non-object parse leaves them all null and
			// jsonResult unusable.
			jsonBattle = null;
			jsonResult = null;
			jsonFirstAtk = null;
			jsonOneOnOne = null;
			jsonFinish = null;
			jsonPlayer = null;
			jsonEnemy = null;
			int tutorial = -1;
			int dialogueNo = -1;
			int[] swordIds = new int[12];
			int swordCount = 0;
			JsonData jsonData = JsonMapper.ToObject(battleJsonString);
			if (jsonData == null || !(jsonData is IDictionary))
			{
				return;
			}
			// Handles each top-level key of the response. The "finish" case reads jsonResult, so
			// it relies on "result" coming before "finish" in the parsed object.
			foreach (DictionaryEntry item in (IDictionary)jsonData)
			{
				switch ((string)item.Key)
				{
				case "battle":
					jsonBattle = (JsonData)item.Value;
					break;
				case "result":
					jsonResult = (JsonData)item.Value;
					// Status 3 on slot 1 sends the Animator to the event branch.
					if (JsonUtil.toInt(jsonResult["player"]["party"]["slot"]["1"]["status"]) == 3)
					{
						base.gameObject.GetComponent<Animator>().SetBool("ResultEventFlg", true);
					}
					for (int k = 0; k < jsonResult["player"]["evolution"].Count; k++)
					{
						Dictionary<int, int> evolution = new Dictionary<int, int>
						{
							{
								int.Parse(jsonResult["player"]["evolution"][k]["sword_id"].ToString()),
								int.Parse(jsonResult["player"]["evolution"][k]["after_id"].ToString())
							}
						};
						rankUpSwordList.Add(evolution);
						base.gameObject.GetComponent<Animator>().SetBool("ResultEventLvUp", true);
					}
					// Rewards are gathered only while an event is active (event_id above 0).
					if (jsonResult.Contains("reward") && playerData.event_id > 0)
					{
						ArrayList rewards = new ArrayList();
						for (int l = 0; l < jsonResult["reward"].Count; l++)
						{
							string[] reward = new string[4]
							{
								jsonResult["reward"][l]["item_id"].ToString(),
								jsonResult["reward"][l]["item_type"].ToString(),
								jsonResult["reward"][l]["item_num"].ToString(),
								jsonResult["reward"][l]["bonus"].ToString()
							};
							int itemType = 0;
							int.TryParse(jsonResult["reward"][l]["item_type"].ToString(), out itemType);
							// A reward with item_type 2 has its item_id used as a sword id. The
							// ADV for it plays later in getNewSwordADV.
							if (itemType == 2)
							{
								int.TryParse(jsonResult["reward"][l]["item_id"].ToString(), out eventGetSwordId);
								Animator animator = base.gameObject.GetComponent<Animator>();
								animator.SetInteger("EventSwordId", eventGetSwordId);
							}
							rewards.Add(reward);
						}
						if (0 < rewards.Count)
						{
							eventRewards = rewards;
							Animator eventAnimator;
							// Event quest type 1 plays the layered event result (EventResultFlag
							// with EventId); type 2 takes the plain event branch.
							if (EventMasterTable.GetEventQuestType(playerData.event_id) == 1)
							{
								eventAnimator = base.gameObject.GetComponent<Animator>();
								eventAnimator.SetInteger("EventId", playerData.event_id);
								eventAnimator.SetBool("EventResultFlag", true);
							}
							else if (EventMasterTable.GetEventQuestType(playerData.event_id) == 2)
							{
								base.gameObject.GetComponent<Animator>().SetBool("ResultEventFlg", true);
							}
						}
						int.TryParse(jsonResult["event_reward_image_id"].ToString(), out event_bg_id);
					}
					break;
				case "first_atk":
					jsonFirstAtk = (JsonData)item.Value;
					break;
				case "finish":
				{
					jsonFinish = (JsonData)item.Value;
					int firstFlag = 1;
					int secondFlag = 1;
					// In practice, drops and finish flags aren't read at all. Only a tutorial
					// practice turns on the event branch.
					if (!isPractice)
					{
						bool isFinish = bool.Parse(jsonFinish["is_finish"].ToString());
						int getSwordId = int.Parse(jsonResult["get_sword_id"].ToString());
						if (isFinish)
						{
							base.gameObject.GetComponent<Animator>().SetBool("ResultEventFlg", true);
							base.gameObject.GetComponent<Animator>().SetBool("IsFinish", true);
						}
						// A non-zero get_sword_id queues the drop ADV through dropGetSwordId and
						// the NomalDropSwordId parameter.
						if (getSwordId != 0)
						{
							dropGetSwordId = getSwordId;
							base.gameObject.GetComponent<Animator>().SetBool("ResultDropSword", true);
							base.gameObject.GetComponent<Animator>().SetInteger("NomalDropSwordId", getSwordId);
						}
						else
						{
							base.gameObject.GetComponent<Animator>().SetBool("ResultDropSword", false);
						}
					}
					else if (isTutorial)
					{
						base.gameObject.GetComponent<Animator>().SetBool("ResultEventFlg", true);
					}
					break;
				}
				case "player":
					jsonPlayer = (JsonData)item.Value;
					if (jsonPlayer["party"] is IDictionary)
					{
						foreach (DictionaryEntry partyEntry in (IDictionary)jsonPlayer["party"])
						{
							string slotKey = (string)partyEntry.Key;
							int swordId = int.Parse(jsonPlayer["party"][slotKey]["sword_id"].ToString());
							// Only slot "1" carries the deadly_flg that is handed to questResult.
							if (slotKey == "1")
							{
								questResult.deadlyFlag = bool.Parse(jsonPlayer["party"][slotKey]["deadly_flg"].ToString());
							}
							swordIds[swordCount] = swordId;
							swordCount++;
						}
					}
					break;
				case "enemy":
					jsonEnemy = (JsonData)item.Value;
					if (jsonEnemy["party"] is IDictionary)
					{
						foreach (DictionaryEntry enemyEntry in (IDictionary)jsonEnemy["party"])
						{
							string key = (string)enemyEntry.Key;
							int enemySwordId = int.Parse(jsonEnemy["party"][key]["sword_id"].ToString());
							swordIds[swordCount] = enemySwordId;
							swordCount++;
						}
					}
					break;
				case "one_on_one":
					jsonOneOnOne = (JsonData)item.Value;
					break;
				}
			}
		}

		private IEnumerator LoadSwordAsset(int swordId)
		{
			if (swordId == 0)
			{
				yield break;
			}
			List<string> BundleList = new List<string>();
			// examFlag forces the normal Battle art whatever the MVP status is.
			if (MVPStatus <= 1 || ToukenAppServerRequest.examFlag)
			{
				string swordPrefabPath = AssetPathUtil.GetSwordPrefabPath(swordId) + "Common/Battle.prefab";
				string item = AssetPathUtil.GetSwordSpritePath(swordId) + "Talk/" + AssetPathUtil.toPadLeft(swordId) + "_Battle.png";
				BundleList.Add(swordPrefabPath);
				BundleList.Add(item);
			}
			else
			{
				string swordPrefabPath2 = MVPStatus <= 5 ? (AssetPathUtil.GetSwordPrefabPath(swordId) + "Common/Injury.prefab") : (AssetPathUtil.GetSwordPrefabPath(swordId) + "Common/Serious.prefab");
				string item2 = MVPStatus <= 5 ? (AssetPathUtil.GetSwordSpritePath(swordId) + "Talk/" + AssetPathUtil.toPadLeft(swordId) + "_Injury.png") : (AssetPathUtil.GetSwordSpritePath(swordId) + "Talk/" + AssetPathUtil.toPadLeft(swordId) + "_Serious.png");
				BundleList.Add(swordPrefabPath2);
				BundleList.Add(item2);
			}
			Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
			yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
			// Rebuilds the requested paths under the same condition, so key and key2 match what
			// was loaded.
			string key = (!(MVPStatus <= 1) && !ToukenAppServerRequest.examFlag) ? ((MVPStatus <= 5) ? (AssetPathUtil.GetSwordPrefabPath(swordId) + "Common/Injury.prefab") : (AssetPathUtil.GetSwordPrefabPath(swordId) + "Common/Serious.prefab")) : (AssetPathUtil.GetSwordPrefabPath(swordId) + "Common/Battle.prefab");
			string key2 = (!(MVPStatus <= 1) && !ToukenAppServerRequest.examFlag) ? ((MVPStatus <= 5) ? (AssetPathUtil.GetSwordSpritePath(swordId) + "Talk/" + AssetPathUtil.toPadLeft(swordId) + "_Injury.png") : (AssetPathUtil.GetSwordSpritePath(swordId) + "Talk/" + AssetPathUtil.toPadLeft(swordId) + "_Serious.png")) : (AssetPathUtil.GetSwordSpritePath(swordId) + "Talk/" + AssetPathUtil.toPadLeft(swordId) + "_Battle.png");
			GameObject obj = Instantiate(Assets[key]) as GameObject;
			obj.GetComponent<Image>().sprite = (Assets[key2] as Sprite);
			obj.transform.SetParent(SwordMVPPos.transform, false);
			// Sibling index 0 draws the portrait behind the other children of SwordMVPPos.
			obj.transform.SetSiblingIndex(0);
		}

		private GameObject InstantiatePrefabToObject(GameObject prefab, GameObject targetObject)
		{
			// Reparenting with worldPositionStays false can change scale and anchored position, so
			// both are saved and restored.
			GameObject obj = UnityEngine.Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
			Vector3 localScale = obj.transform.localScale;
			Vector2 anchoredPosition = obj.GetComponent<RectTransform>().anchoredPosition;
			obj.transform.SetParent(targetObject.transform, false);
			obj.transform.localScale = localScale;
			obj.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
			return obj;
		}

		public void getNewSword(int status = 0)
		{
			StartCoroutine(getNewSwordADV(status));
		}

		private IEnumerator getNewSwordADV(int status = 0)
		{
			// A dropped sword takes priority over an event sword. With a drop of 12 and an event
			// sword of 30, the first call plays 12 and zeroes the drop, and the next call plays
			// 30.
			int getSwordId = 0;
			if (dropGetSwordId != 0)
			{
				getSwordId = int.Parse(jsonResult["get_sword_id"].ToString());
			}
			if (dropGetSwordId == 0 && eventGetSwordId != 0)
			{
				getSwordId = eventGetSwordId;
			}
			if (getSwordId == 0)
			{
				yield break;
			}
			bool first = bool.Parse(jsonResult["is_first_get_sword"].ToString());
			// ADVEnd stays false while the ADV runs, which holds the Animator until it is set true
			// again below.
			GetComponent<Animator>().SetBool("ADVEnd", false);
			SingletonMonoBehaviour<SoundManager>.Instance.BGMFadeOut();
			SingletonMonoBehaviour<SoundManager>.Instance.StopVoice();
			yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvGetSwordStart(getSwordId, 0, false, first));
			SingletonMonoBehaviour<SoundManager>.Instance.StopVoice();
			SingletonMonoBehaviour<SoundManager>.Instance.BGMFadeIn();
			MVPMark.SetActive(true);
			// status 1 leaves the screen unless the event is finished. status 2 goes to the
			// Kebiishi encounter.
			if (status == 1 && !GetComponent<Animator>().GetBool("IsFinish"))
			{
				destroySelf();
				questResult.mToggleObj.GetComponent<Toggle>().interactable = false;
			}
			else if (status == 2)
			{
				encountKebiishi();
				questResult.mToggleObj.GetComponent<Toggle>().interactable = false;
				GetComponent<Animator>().SetBool("NextFlg", true);
			}
			GetComponent<Animator>().SetBool("ADVEnd", true);
			if (!isShowResult && eventRewards != null && 0 < eventRewards.Count)
			{
				isShowResult = true;
			}
			if (getSwordId == dropGetSwordId)
			{
				GetComponent<Animator>().SetInteger("NomalDropSwordId", 0);
				dropGetSwordId = 0;
			}
			if (getSwordId == eventGetSwordId)
			{
				GetComponent<Animator>().SetInteger("EventSwordId", 0);
				eventGetSwordId = 0;
			}
			// Exit is allowed only when PowerfulFlg isn't set. Calling Animator.Update applies the
			// new parameters in this frame.
			GetComponent<Animator>().SetBool("ExitFlg", !GetComponent<Animator>().GetBool("PowerfulFlg"));
			GetComponent<Animator>().Update(Time.deltaTime);
		}

		public void getRankSword(int status = 0)
		{
			// Both coroutines run at once. The ADVs play while SetRankUpInfo waits 3 seconds and
			// then refreshes the party data.
			StartCoroutine(getRankSwordADV(status));
			StartCoroutine(SetRankUpInfo());
		}

		public IEnumerator SetRankUpInfo()
		{
			// Rebuilt from a fresh /sally response, so the evolved swords show their new data.
			playerData.MemberInfo.Clear();
			yield return new WaitForSeconds(3f);
			int status = -1;
			JsonData data;
			using (ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				yield return StartCoroutine(req.api("/sally", null, true));
				data = req.getReceiveJsonData();
				playerData.PartyInfo = data["party"][SingletonMonoBehaviour<ConfSallyManager>.Instance.SallyData.Prev_SelectedPartyId.ToString()]["slot"];
				// Each of slots 1 to 6 with a non-null serial_id maps that serial to its sword
				// entry from the response.
				for (int i = 1; i <= 6; i++)
				{
					if (playerData.PartyInfo[i.ToString()]["serial_id"] != null)
					{
						string serialId = playerData.PartyInfo[i.ToString()]["serial_id"].ToString();
						playerData.MemberInfo.Add(serialId, data["sword"][serialId]);
					}
				}
			}
			// The secretary comes from party 1, slot 1, whichever party was used for the sally.
			playerData.secretary = int.Parse(data["party"]["1"]["slot"]["1"]["sword_id"].ToString());
		}

		private IEnumerator getRankSwordADV(int status = 0)
		{
			// The mask covers the screen while the evolution ADVs play one after another, each
			// from the old sword id to its after id.
			rankUpMask.gameObject.SetActive(true);
			if (MVPMark != null)
			{
				MVPMark.SetActive(false);
			}
			SingletonMonoBehaviour<SoundManager>.Instance.BGMFadeOut();
			foreach (Dictionary<int, int> items in rankUpSwordList)
			{
				foreach (KeyValuePair<int, int> item in items)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.StopVoice();
					yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvGetSwordStart(item.Key, item.Value, false, false));
					SingletonMonoBehaviour<SoundManager>.Instance.StopVoice();
				}
			}
			SingletonMonoBehaviour<SoundManager>.Instance.BGMFadeIn();
			rankUpMask.gameObject.SetActive(false);
			// Practice hands control back to the practice battle after 1 second and skips the
			// status branches.
			if (isPractice)
			{
				yield return new WaitForSeconds(1f);
				questResult.mToggleObj.GetComponent<Toggle>().interactable = false;
				base.gameObject.GetComponent<Animator>().SetBool("ResultEventLvUp", false);
				questResult.practiceBattle.ResultToPractice();
				yield break;
			}
			// status 1 leaves the screen, 2 goes Home and 3 goes to the Kebiishi encounter. Any
			// other value clears the rank-up flag and shows the MVP mark again.
			if (status == 1)
			{
				destroySelf();
				questResult.mToggleObj.GetComponent<Toggle>().interactable = false;
			}
			else if (status == 2)
			{
				goBackToHome();
				questResult.mToggleObj.GetComponent<Toggle>().interactable = false;
			}
			else if (status == 3)
			{
				encountKebiishi();
				questResult.mToggleObj.GetComponent<Toggle>().interactable = false;
			}
			else
			{
				base.gameObject.GetComponent<Animator>().SetBool("ResultEventLvUp", false);
				MVPMark.SetActive(true);
			}
		}

		public void showEventLayerClear(int status = 0)
		{
			StartCoroutine(showEventResult(status));
		}

		private IEnumerator showEventResult(int status)
		{
			PlayerResultContent2.SetActive(false);
			CutInCharaContent.SetActive(false);
			// With no reward rows, two placeholder rows are passed on, so KobanEventResult always
			// gets a non-empty list.
			if (eventRewards == null || eventRewards.Count == 0)
			{
				ArrayList rewards = new ArrayList();
				for (int i = 0; i < 2; i++)
				{
					string[] data = new string[3]
					{
						"0",
						"4",
						"100"
					};
					rewards.Add(data);
				}
				eventRewards = rewards;
			}
			KobanEventResult script = EventResultObj.GetComponentInChildren<KobanEventResult>();
			script.showNum(playerData.event_layer_num);
			script.showItems(eventRewards);
			script.setBg(event_bg_id);
			yield break;
		}

		public void eventResultAction()
		{
			int dropSwordId = base.GetComponent<Animator>().GetInteger("NomalDropSwordId");
			int eventSwordId = base.GetComponent<Animator>().GetInteger("EventSwordId");
			bool isGoBackToHome = base.GetComponent<Animator>().GetBool("GoBackToHomeFlag");
			bool isInfoFoxResult = base.GetComponent<Animator>().GetBool("InfoFoxResult");
			// Goes on only when no sword is pending or both are. With exactly one of the ids
			// non-zero, it only clears TapWait, leaving that sword's ADV to run first.
			if ((dropSwordId != 0 || eventSwordId == 0) && (dropSwordId == 0 || eventSwordId != 0))
			{
				// A pending info fox returns early and leaves TapWait as it is.
				if (isInfoFoxResult)
				{
					return;
				}
				if (isGoBackToHome)
				{
					goBackToHomeAction();
				}
				else if (EventMasterTable.GetEventQuestType(playerData.event_id) == 2)
				{
					// QuestMapScript sits three parents above this object.
					QuestMapScript questMapScript = base.transform.parent.parent.parent.GetComponent<QuestMapScript>();
					questMapScript.GetComponent<Animator>().SetBool("Return", true);
					base.GetComponent<Animator>().SetBool("ExitFlg", true);
					base.GetComponent<Animator>().Update(Time.deltaTime);
					// These exit branches set isShowResult, so a later destroySelf requests the
					// next event sally.
					isShowResult = true;
				}
				else if (EventMasterTable.GetEventQuestType(playerData.event_id) == 1 && playerData.event_layer_num < EventLayerMasterTable.getMaxLayerNum(playerData.event_id, playerData.event_field_id).Layer_num)
				{
					QuestMapScript questMapScript2 = base.transform.parent.parent.parent.GetComponent<QuestMapScript>();
					questMapScript2.GetComponent<Animator>().SetBool("Return", false);
					base.GetComponent<Animator>().SetBool("ExitFlg", true);
					base.GetComponent<Animator>().Update(Time.deltaTime);
					isShowResult = true;
				}
				else
				{
					goBackToHomeAction();
				}
			}
			base.GetComponent<Animator>().SetBool("TapWait", false);
		}

		public IEnumerator SendEventSally()
		{
			yield return new WaitForSeconds(3f);
			Playerconf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
			int status = -1;
			using (ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add("event_id", playerData.event_id.ToString());
				param.Add("event_field_id", playerData.event_field_id.ToString());
				param.Add("party_no", SallyData.Prev_SelectedPartyId.ToString());
				param.Add("item_id", "0");
				StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(true));
				yield return StartCoroutine(req.api("/sally/eventsally", param, false));
				JsonData data = req.getReceiveJsonData();
				Exception exception = req.getExceptionData();
				// Only status 0 stores the sally and changes scene. An error or any other status
				// stops here.
				if (exception == null && data != null)
				{
					status = (int)data["status"];
					if (status == 0)
					{
						Sally sally = JsonMapper.ToObject<Sally>(data.ToJson());
						SallyData.event_sally = sally;
						SallyData.event_sally.episode_id = playerData.event_id;
						SallyData.event_sally.field_id = playerData.event_field_id;
						playerData.event_id = playerData.event_id;
						playerData.event_field_id = playerData.event_field_id;
						Playerconf.event_sally_data = data["info"];
						SceneChange();
					}
				}
			}
		}

		public void SceneChange()
		{
			// The result object is destroyed first, and then the QuestMap view is enabled.
			destroySelfAction();
			questResult.mToggleObj.GetComponent<Toggle>().interactable = false;
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("QuestMap", false);
		}

		public void goBackToHomeAction()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("Home", false);
		}

		public void destroySelfAction()
		{
			questResult.battleScriptObj.GetComponent<BattleScript>().ReturnQuestMap();
			// Disables the map panel toggle so it can't be tapped during the fade.
			base.transform.parent.parent.parent.GetComponent<QuestMapScript>().Panel.GetComponent<Toggle>().interactable = false;
			if (MVPMark != null)
			{
				MVPMark.GetComponent<Animator>().enabled = false;
				MVPMark.SetActive(false);
			}
			SingletonMonoBehaviour<SceneManager>.Instance.FadeOut(null, "FadeFlag");
			// Destroy takes effect at the end of the frame, so disabling the Animator first stops
			// further animation events from calling into this object.
			base.gameObject.GetComponent<Animator>().enabled = false;
			UnityEngine.Object.Destroy(base.gameObject);
		}

		public void startResultTutorial()
		{
			// Only when a tutorial prefab was found by SetCheckTutorial and isTutorial is set.
			if (CheckTutorialPrefab != null && isTutorial)
			{
				CheckTutorialPrefab.GetComponent<QuestMapManager>().questMapManager.setActive();
			}
		}

		public bool isPlayingResultTutorial()
		{
			return CheckTutorialPrefab != null && isTutorial;
		}

		public void UpdateTutorialEndFlag()
		{
			if (CheckTutorialPrefab != null)
			{
				StartCoroutine(UpdateTutorialFlag(Tutorial.Tutorial.TUTORIAL_BATTLE));
			}
		}

		/// <summary>
		/// Posts the tutorial bit to /tutorial/update and stores the returned tutorial value in the
		/// shared PlayerData.
		/// </summary>
		private IEnumerator UpdateTutorialFlag(uint tutorial_bit)
		{
			Dictionary<string, string> dic = new Dictionary<string, string>
			{
				{
					"tutorial",
					tutorial_bit.ToString()
				}
			};
			toukenAppServerRequest = new ToukenAppServerRequest(this);
			yield return StartCoroutine(toukenAppServerRequest.api("/tutorial/update", dic, false));
			JsonData UpdateResponse = toukenAppServerRequest.getReceiveJsonData();
			string value = UpdateResponse["tutorial"].ToString();
			SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial = int.Parse(value);
		}

		public void SetCheckTutorial()
		{
			// Practice results don't take a tutorial prefab.
			if (base.transform.parent.parent.parent.GetComponent<QuestMapScript>() != null && !isPractice)
			{
				CheckTutorialPrefab = base.transform.parent.parent.parent.GetComponent<QuestMapScript>().BattleScript.GetComponent<BattleScript>().CheckTutorialPrefab;
			}
		}

		public void goBackToHome(bool value = false)
		{
			goBackToHomeAction();
		}

		/// <summary>
		/// Disables the three buttons and their TabEvents, and swaps in an empty back-key callback,
		/// so nothing reacts while the next sally is requested.
		/// </summary>
		private void anabasisInteractable()
		{
			Button warnButton = anabasisWarnBtn.GetComponent<Button>();
			Toggle anabasisToggle = anabasisBtnToggle.GetComponent<Toggle>();
			Toggle homeToggle = anabasisHomeBtn.GetComponent<Toggle>();
			TabEvent warnTabEvent = anabasisWarnBtn.GetComponent<TabEvent>();
			TabEvent anabasisTabEvent = anabasisBtnToggle.GetComponent<TabEvent>();
			TabEvent homeTabEvent = anabasisHomeBtn.GetComponent<TabEvent>();
			warnButton.interactable = false;
			anabasisToggle.interactable = false;
			homeToggle.interactable = false;
			warnTabEvent.interactable = false;
			anabasisTabEvent.interactable = false;
			homeTabEvent.interactable = false;
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(delegate
			{
			});
		}

		public void destroySelf(bool value = false)
		{
			// Shows the back layer when the event branch was taken.
			if (base.GetComponent<Animator>().GetBool("ResultEventFlg"))
			{
				questResult.BackLayerObj.SetActive(true);
			}
			if (isShowResult)
			{
				anabasisInteractable();
				int eventQuestType = EventMasterTable.GetEventQuestType(playerData.event_id);
				// Only layered events (type 1) move to the next layer and request a new sally.
				// Every other case tears the screen down.
				if (eventQuestType == 1)
				{
					playerData.event_layer_num++;
					SallyData = SingletonMonoBehaviour<ConfSallyManager>.Instance.SallyData;
					SallyData.event_sally.history = new int[0];
					StartCoroutine(SendEventSally());
				}
				else
				{
					destroySelfAction();
				}
			}
			else
			{
				destroySelfAction();
			}
			// Runs in every branch, disabling the toggle and stopping all sound.
			questResult.mToggleObj.GetComponent<Toggle>().interactable = false;
			SingletonMonoBehaviour<SoundManager>.Instance.StopSound(null);
		}

		public void anabasisBtn()
		{
			// While injulyFlg is set, nothing else runs.
			if (injulyFlg)
			{
				anabasisWarningPopUpOpen();
				return;
			}
			if (GetComponent<Animator>().GetBool("ResultEventFlg"))
			{
				questResult.BackLayerObj.SetActive(true);
			}
			// Unlike destroySelf, this doesn't check the event type before moving to the next
			// layer.
			if (isShowResult)
			{
				anabasisInteractable();
				playerData.event_layer_num++;
				SallyData = SingletonMonoBehaviour<ConfSallyManager>.Instance.SallyData;
				SallyData.event_sally.history = new int[0];
				StartCoroutine(SendEventSally());
			}
			else
			{
				destroySelfAction();
			}
			questResult.mToggleObj.GetComponent<Toggle>().interactable = false;
		}

		public void addKebiishiListner()
		{
			questResult.mToggleObj.GetComponent<Toggle>().interactable = true;
			// Clearing the runtime listeners first leaves exactly one handler on the toggle.
			questResult.mToggleObj.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			questResult.mToggleObj.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
			{
				encountKebiishi(value);
			});
		}

		public void addResultWaitListner()
		{
			questResult.mToggleObj.GetComponent<Toggle>().interactable = true;
			questResult.mToggleObj.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			questResult.mToggleObj.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
			{
				waitResult(value);
			});
		}

		private void waitResult(bool value)
		{
			// Clears the ResultWaitingFlg set by initScene and removes the listener, so this runs
			// only once.
			base.GetComponent<Animator>().SetBool("ResultWaitingFlg", false);
			questResult.mToggleObj.GetComponent<Toggle>().interactable = true;
			questResult.mToggleObj.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
		}

		public void encountKebiishi(bool value = false)
		{
			questResult.BackLayerObj.SetActive(true);
			// The component found here is this same manager.
			GetComponent<QuestResultScriptManager>().rankUpMask.gameObject.SetActive(true);
			base.GetComponent<Animator>().SetBool("NextFlg", true);
			// Applies NextFlg in this frame.
			base.GetComponent<Animator>().Update(Time.deltaTime);
		}

		public bool getIsPowerful()
		{
			// An empty finish object counts as not powerful.
			if (jsonFinish.Count == 0)
			{
				return false;
			}
			return bool.Parse(jsonFinish["is_powerful"].ToString());
		}

		public JsonData getResultJson()
		{
			return jsonResult;
		}

		public void PlaySelectionSE()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SelectionSE);
		}

		public void BackToHomeWarningPopUpOpen()
		{
			backToHomeWarningPopUp.SetActive(true);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(BackToHomeWarningPopUpClose);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(PlaySelectionSE);
		}

		public void BackToHomeWarningPopUpClose()
		{
			backToHomeWarningPopUp.SetActive(false);
			backHomeBtn.isOn = false;
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		public void anabasisWarningPopUpOpen()
		{
			anabasisWarningPopUp.SetActive(true);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(anabasisWarningPopUpClose);
		}

		public void anabasisWarningPopUpClose()
		{
			anabasisWarningPopUp.SetActive(false);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		public void checkTutorialAfter()
		{
			int dropSwordId = base.GetComponent<Animator>().GetInteger("NomalDropSwordId");
			int eventSwordId = base.GetComponent<Animator>().GetInteger("EventSwordId");
			bool isGoBackToHome = base.GetComponent<Animator>().GetBool("GoBackToHomeFlag");
			// The fox tutorial is checked only when no sword ADV is pending.
			if (dropSwordId == 0 && eventSwordId == 0)
			{
				checkEventTutrialAfter();
			}
		}

		public void checkEventTutrialAfter()
		{
			checkEventTutrialWithJsonData(playerData.event_sally_data_after);
		}

		private void checkEventTutrialWithJsonData(JsonData info)
		{
			// Returns early on null, empty or "{}" info.
			if (info == null || info.Count < 1 || info.ToString() == "{}")
			{
				return;
			}
			// The info is wrapped under an "info" key so JsonMapper can map it into SallyInfoData.
			JsonData wrapper = new JsonData();
			wrapper["info"] = info;
			SallyInfoData sallyInfoData = JsonMapper.ToObject<SallyInfoData>(wrapper.ToJson());
			if (sallyInfoData.info == null || sallyInfoData.info.Length == 0 || info.Count < 1 || info.ToString() == "{}")
			{
				return;
			}
			QuestMap.QuestMap.Info[] mapInfos = new QuestMap.QuestMap.Info[sallyInfoData.info.Length];
			for (int i = 0; i < sallyInfoData.info.Length; i++)
			{
				SallyInfoData.Info sallyInfo = sallyInfoData.info[i];
				QuestMap.QuestMap.Info mapInfo = new QuestMap.QuestMap.Info();
				mapInfo.file_name = sallyInfo.file_name;
				mapInfo.type = sallyInfo.type;
				mapInfos[i] = mapInfo;
			}
			GetFoxText getFoxText = base.gameObject.GetComponent<GetFoxText>();
			// When GetFoxText accepts the infos, their folder and file names are stored for
			// InfoFoxLoad. All audio stops, and InfoFoxResult and TapWait are set, which makes
			// eventResultAction return early.
			if (getFoxText.InfoCheck(mapInfos))
			{
				FoxTextFolderPath = getFoxText.ReturnFolderPath(mapInfos);
				FoxTextFileName.Clear();
				FoxTextFileName = getFoxText.ReturnFileName(mapInfos);
				SingletonMonoBehaviour<SoundManager>.Instance.StopSound(null);
				SingletonMonoBehaviour<SoundManager>.Instance.BGMFadeOut();
				SingletonMonoBehaviour<SoundManager>.Instance.StopVoice();
				SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();
				SingletonMonoBehaviour<SoundManager>.Instance.StopSE();
				base.GetComponent<Animator>().SetBool("InfoFoxResult", true);
				base.GetComponent<Animator>().SetBool("TapWait", true);
			}
		}

		public void CallInfoFoxLoad(bool UseInfoParam = true)
		{
			if (UseInfoParam)
			{
				StartCoroutine(InfoFoxLoad());
			}
			else
			{
				StartCoroutine(InfoFoxLoad(false));
			}
		}

		private IEnumerator InfoFoxLoad(bool UseInfoParam = true)
		{
			List<string> BundleList2 = new List<string>();
			string infoFoxPath = AssetPathUtil.GetInfoFoxPath();
			string infoFoxPrefabPath = infoFoxPath + "InfoFox.prefab";
			string textDataPath = AssetPathUtil.GetTextDataPath();
			List<string> HtmlPath = new List<string>();
			BundleList2.Add(infoFoxPrefabPath);
			// HtmlPath is built in the same order as FoxTextFileName, so index j matches in the
			// read-back loop below.
			if (UseInfoParam)
			{
				for (int i = 0; i < FoxTextFileName.Count; i++)
				{
					// Path shape: text data root + folder + "/swr_" + file name + ".html".
					HtmlPath.Add(textDataPath + FoxTextFolderPath + "/swr_" + FoxTextFileName[i] + ".html");
					BundleList2.Add(HtmlPath[i]);
				}
			}
			Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
			StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
			yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList2, Assets));
			GameObject infoFoxPrefab = Assets[infoFoxPrefabPath] as GameObject;
			InfoFoxIns = UnityEngine.Object.Instantiate<GameObject>(infoFoxPrefab);
			// The fox gets this object as its result owner, and its text list is cleared before
			// new pages are added.
			InfoFoxIns.GetComponent<InfoFox>().QuestResultObj = base.gameObject;
			InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().FoxText.Clear();
			List<string> htmls = new List<string>();
			if (UseInfoParam)
			{
				for (int j = 0; j < FoxTextFileName.Count; j++)
				{
					htmls.Add(Assets[HtmlPath[j]].ToString());
					InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().FoxText.Add(htmls[j]);
				}
			}
			else
			{
				// Without info pages it uses the FoxText list and turns off UseInfoFlag on the
				// navigation animator.
				for (int k = 0; k < FoxText.Count; k++)
				{
					InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().FoxText.Add(FoxText[k]);
				}
				InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().TutorialNaviAnim.GetComponent<Animator>().SetBool("UseInfoFlag", false);
			}
		}

		public void FinishFoxAction()
		{
			EventLayerMaster maxLayerNum = EventLayerMasterTable.getMaxLayerNum(playerData.event_id, playerData.event_field_id);
			bool isFinish = base.GetComponent<Animator>().GetBool("IsFinish");
			bool isGoBackToHome = base.GetComponent<Animator>().GetBool("GoBackToHomeFlag");
			// Does nothing once the event is finished. Below the last layer it goes Home or exits
			// toward the next layer. At the last layer it marks the event finished.
			if (!isFinish)
			{
				if (playerData.event_layer_num < maxLayerNum.Layer_num)
				{
					if (isGoBackToHome)
					{
						goBackToHomeAction();
						return;
					}
					base.GetComponent<Animator>().SetBool("ExitFlg", true);
					isShowResult = true;
				}
				else
				{
					base.GetComponent<Animator>().SetBool("IsFinish", true);
				}
			}
		}

		public void FadeInBlack()
		{
			StartCoroutine(Fade.FadeIn());
		}

		public void FadeOutBlack()
		{
			StartCoroutine(Fade.FadeOut());
		}

		public void DoShowItem()
		{
			CommonItemManager commonItemManager = SingletonMonoBehaviour<ConfManager>.Instance.GetComponent<CommonItemManager>();
			StartCoroutine(commonItemManager.initCommonSpriteWithoutAssets());
		}

		public void setEventResultSound()
		{
			// Reads PlayerData from ConfManager in a local of the same name as the field.
			PlayerData playerData = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
			int layerNum = 0;
			EventLayerMaster maxLayerNum = EventLayerMasterTable.getMaxLayerNum(playerData.event_id);
			if (0 < playerData.event_id)
			{
				layerNum = playerData.event_layer_num;
				AudioClip audioClip;
				// The last layer and every fifth layer use RankSE[0], and the rest use RankSE[1].
				// With a top layer of 50: layer 15 gives [0], 16 gives [1] and 50 gives [0].
				if (layerNum == maxLayerNum.Layer_num)
				{
					audioClip = (ResultSoundContent.clip = RankSE[0]);
				}
				else if (layerNum % 5 == 0)
				{
					audioClip = (ResultSoundContent.clip = RankSE[0]);
				}
				else
				{
					audioClip = (ResultSoundContent.clip = RankSE[1]);
				}
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(audioClip);
			}
		}
	}
}
