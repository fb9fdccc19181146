/*
 * Plays back a server-computed battle as a timed chain of UI effects. InitBattle requests the
 * result, AES-decrypts its hex payload and parses the JSON into the json* fields. It then works
 * out which prefabs, sprites and voices the battle needs, loads them into charaAssets and builds
 * the start canvas. Later public steps set Animator bools and spawn effects that get this
 * GameObject through BattleScriptAttacher.ScriptObj: member entry, the ranged phase, per-turn
 * melee and the finish. The damage loops play at most one effect per call and keep their place in
 * shared cursor and shouldPlay* fields, so they must be called again after each effect.
 */
using TORVATRA.Game.Touken.Battle.Conf;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Effect.BreakEffect;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.PreBattle;
using TORVATRA.Game.Touken.QuestMap;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.ViewHelper;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Battle
{
	/// <summary>
	/// All battle state sits in instance fields rather than being passed between steps, so each
	/// step depends on what the earlier steps left behind. InitBattle must finish before any other
	/// step runs, because the others read charaAssets, memberSerialDic's sources and the json*
	/// fields that it fills.
	/// </summary>
	public class BattleScript : SingletonMonoBehaviour<BattleScript>
	{
		public int debugDoubleFileNumber;

		public int debugSeriousOneOnOneFileNumber;

		/// <summary>
		/// Supplies the practice and tutorial mode flags and caches the decrypted battle JSON
		/// string. InitBattle reads it; EndBattle, ReturnQuestMap and ResetObjectsOnPractice clear
		/// the string so the next battle decrypts a fresh response.
		/// </summary>
		public BattleConf BattleConf;

		public bool isPractice;

		public bool isTutorial;

		/// <summary>
		/// Receives the decrypted JSON text during InitBattle so it can be inspected in the
		/// Inspector.
		/// </summary>
		public string debugBattleJsonLog = string.Empty;

		/// <summary>
		/// When non-empty, it is parsed in place of the server response before decryption. It must
		/// therefore hold an object with hex "iv" and "data" fields, not plain battle JSON.
		/// </summary>
		public string debugBattleJsonEncrypt = string.Empty;

		public PreBattle.PreBattle PreBattle;

		public GameObject QuestResultScriptObj;

		public GameObject BattleResult;

		public GameObject CheckTutorialPrefab;

		public SwordInfoSprite mSwordInfo;

		[SerializeField]
		private CommonItemSprite assetItemSprites;

		[SerializeField]
		private GameObject ScreenCanvas;

		[SerializeField]
		private GameObject WorldSpaceCanvas;

		/// <summary>
		/// The serialized prefab fields are overwritten in InitBattle with prefabs from the loaded
		/// bundles. The six optional effect prefabs (scratch, resurrection, serious, two-sword,
		/// break, one-on-one) are only loaded and assigned when still null and the battle needs
		/// them.
		/// </summary>
		[SerializeField]
		private GameObject BattleStartPrefab;

		[SerializeField]
		private GameObject BattleMemberPrefab;

		[SerializeField]
		private GameObject DamageNumPrefab;

		[SerializeField]
		private GameObject CriticalNumPrefab;

		[SerializeField]
		private GameObject PlayerDamageEffectPrefab;

		[SerializeField]
		private GameObject EnemyDamageEffectPrefab;

		[SerializeField]
		private GameObject EnsenCutInPrefab;

		[SerializeField]
		private GameObject EnsenAttackPrefab;

		[SerializeField]
		private GameObject ShirahasenPrefab;

		[SerializeField]
		private GameObject CriticalAttackPrefab;

		[SerializeField]
		private GameObject AttackEffectPrefab;

		[SerializeField]
		private GameObject AttackerPrefab;

		[SerializeField]
		private GameObject DamageScratchPrefab;

		/// <summary>
		/// ShirahasenDamageScratchLoop plays the one-on-one effect only when this is not null, so a
		/// battle without one-on-one data never needs it.
		/// </summary>
		[SerializeField]
		private GameObject OneOnOnePrefab;

		[SerializeField]
		private GameObject ResurrectionPrefab;

		[SerializeField]
		private GameObject SeriousPrefab;

		[SerializeField]
		private GameObject TwoSwordAttackPrefab;

		[SerializeField]
		private GameObject FinishPrefab;

		/// <summary>
		/// Template for the advance notice. The public field below holds the inactive instance that
		/// InitBattle creates from it when the finish data has is_powerful set.
		/// </summary>
		[SerializeField]
		private GameObject KebiishiAdvanceNotice;

		public GameObject kebiishiAdvanceNotice;

		[SerializeField]
		private GameObject BreakSwordPrefab;

		public QuestResultScriptManager QuestResultScript;

		public GameObject BattleStartInstance;

		public GameObject BattleMemberInstance;

		private ToukenAppServerRequest toukenAppServerRequest;

		/// <summary>
		/// After InitBattle, this holds the parsed decrypted battle object. Its top-level keys
		/// drive the parse loop.
		/// </summary>
		private JsonData json;

		private Exception exception;

		/// <summary>
		/// Array of melee turns. Each element is read for "atk", "double", "def", "one_on_one" and
		/// the per-side "player"/"enemy" pushback maps.
		/// </summary>
		private JsonData jsonBattle;

		private JsonData jsonResult;

		/// <summary>
		/// Ranged-phase data: optional "bow", "gun" and "stone" objects with player/enemy attacks,
		/// a "party" status map keyed by slot number, and a "serious" serial list.
		/// </summary>
		private JsonData jsonFirstAtk;

		private JsonData jsonOneOnOne;

		private JsonData jsonFinish;

		private JsonData jsonPlayer;

		private JsonData jsonEnemy;

		/// <summary>
		/// Each ranged flag is true once that attack type has been played or was found absent.
		/// EnsenAttackStart plays one unfinished type per call, in bow, gun, stone order.
		/// </summary>
		private bool ensenBowFinished;

		private bool ensenGunFinished;

		private bool ensenStoneFinished;

		/// <summary>
		/// Index into jsonBattle of the turn being played. It is -1 before the first turn, and
		/// MemberAttackStart increments it before reading the turn.
		/// </summary>
		private int currentTurnNum;

		private JsonData jsonCurrentTurn;

		/// <summary>
		/// Maps a member serial id to its PlayerP slot: 0–5 for the player party, 6–11 for the
		/// enemy. InitMemberStatus builds it, and its Add throws if a serial id repeats.
		/// </summary>
		private Dictionary<int, int> memberSerialDic;

		/// <summary>
		/// Position (party entry order) of the last member whose scratch or break effect played in
		/// the ranged phase. Entries at or before it are not replayed.
		/// </summary>
		private int currentEnsenScratchIndex;

		/// <summary>
		/// Index of the last "def" entry of the current turn that ShirahasenDamageScratchLoop has
		/// examined. Each call resumes after it.
		/// </summary>
		private int currentDefIndex;

		/// <summary>
		/// Index of the last "def" entry whose scratch or break effect played this turn. It stops
		/// the same defender from triggering twice.
		/// </summary>
		private int currentDefScratchIndex;

		/// <summary>
		/// Serial id of a member whose resurrection effect plays on the next loop call; -1 means
		/// none pending.
		/// </summary>
		private int shouldPlayResurrectionSerialID;

		/// <summary>
		/// Status 6 or 7 paired with the pending resurrection. 6 uses the Injury pose, amulet
		/// sprite 0 and restores HP to 1; 7 uses the Battle pose, sprite 1 and full HP.
		/// </summary>
		private int shouldPlayResurrectionStatus;

		/// <summary>
		/// Queue of serial ids awaiting the serious effect. shouldPlaySeriousIndex is the next
		/// position to play, and -1 with a null array means the queue is empty.
		/// </summary>
		private int[] shouldPlaySeriousSerialIDs;

		private int shouldPlaySeriousIndex;

		/// <summary>
		/// Serial id of the current turn's two-sword partner, or 0 when the turn is a normal single
		/// attack.
		/// </summary>
		private int shouldPlayTwoSwordAttackSerialID;

		/// <summary>
		/// Parsed from one_on_one.result. Above zero, OneOnOneResultStart pushes player slots by
		/// +10 and enemy slots by -10; otherwise the directions are reversed.
		/// </summary>
		private int oneOnOneResult;

		/// <summary>
		/// Set from the current turn's one_on_one value in ShirahasenDamageScratchLoop, and cleared
		/// once the one-on-one effect has been spawned.
		/// </summary>
		private bool shouldPlayOneOnOne;

		/// <summary>
		/// In a tutorial, set after the first serious effect so that the next loop call opens the
		/// tutorial overlay; isPlayedTutorial2 keeps that from happening twice.
		/// </summary>
		private bool shouldPlayTutorial2;

		private bool isPlayedTutorial2;

		/// <summary>
		/// Both guards make AttackerStart and the body of EnsenAttackStart ignore calls made while
		/// an attack is already being set up. ShirahasenDamageScratchLoop clears the melee guard.
		/// </summary>
		private bool isPlayingEnsenAttack;

		private bool isPlayingShirahasenAttack;

		private string charaAssetsPath = "Touken/Prefabs/Characters/";

		private string horseAssetsPath = "Touken/Textures/SdHorses/";

		/// <summary>
		/// Every asset path requested for this battle. The same list is later passed to
		/// BundleListUnload, so anything added here is unloaded with the battle.
		/// </summary>
		private List<string> bundleList;

		/// <summary>
		/// Loaded assets keyed by the exact path strings put in bundleList. Every lookup below must
		/// rebuild an identical string, or it throws KeyNotFoundException.
		/// </summary>
		private Dictionary<string, UnityEngine.Object> charaAssets;

		private Dictionary<string, UnityEngine.Object> effectsAssets = new Dictionary<string, UnityEngine.Object>();

		private string effectsAssetPath = "Touken/Prefabs/Effects/Battle/";

		/// <summary>
		/// True when the finish data says the sortie is not finished. It is handed to the quest
		/// result in EndBattle.
		/// </summary>
		private bool hasNextSquare;

		/// <summary>
		/// Copied from ToukenAppServerRequest.examFlag. When set, injury and serious sprites are
		/// replaced by the plain battle sprite.
		/// </summary>
		private bool isExam;

		public GameObject eventSystem;

		public List<GameObject> damageNumPrefabList;

		/// <summary>
		/// Effect Animator mapped to its GameObject, filled through SetBattleEffects and torn down
		/// by BattleEffectDestroy. Adding the same Animator twice throws.
		/// </summary>
		public Dictionary<Animator, GameObject> BattleEffects;

		/// <summary>
		/// Reports whether the master data Type is 2 or 3. Only such swords load the two-sword
		/// prefabs and voice 900.
		/// </summary>
		public bool isTwoSwordAttackId(int swordId)
		{
			SwordMaster data = SwordMasterTable.getData(swordId);
			if (data.Type == 2 || data.Type == 3)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Coroutine that prepares a battle. It posts formation_id to the endpoint for the current
		/// mode, decrypts and parses the reply, and collects the serial and sword ids per effect
		/// kind in two passes. It then builds bundleList, waits for the load, wires sprites into
		/// the loaded prefabs, and shows the start canvas with formation art and the advantage
		/// flags.
		/// </summary>
		public IEnumerator InitBattle(int formation_id)
		{
			damageNumPrefabList = new List<GameObject>();
			BattleEffects = new Dictionary<Animator, GameObject>();
			// Input stays off while loading. TutorialPlayLoop and EndBattle turn it back on.
			eventSystem.SetActive(false);
			int status = -1;
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("formation_id", formation_id.ToString());
			isPractice = BattleConf.isPractice;
			isTutorial = BattleConf.isTutorial;
			// Tutorial takes priority over practice: a tutorial that is also flagged as practice
			// still calls the tutorial endpoint.
			string accessURL = (!isTutorial) ? ((!isPractice) ? "/battle/battle" : "/battle/practicebattle") : "/tutorial/battle";
			toukenAppServerRequest = new ToukenAppServerRequest(this);
			// The progress indicator is started without waiting. It is switched off by the
			// ProgressCheck(false) call just before the asset load.
			StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(true));
			yield return StartCoroutine(toukenAppServerRequest.api(accessURL, dictionary, false));
			bundleList = new List<string>();
			isExam = ToukenAppServerRequest.examFlag;
			bundleList.Add(effectsAssetPath + "BattleStart/BattleStartCanvas.prefab");
			bundleList.Add(effectsAssetPath + "BattleStart/BattleMemberContentCanvas.prefab");
			bundleList.Add(effectsAssetPath + "BattleDamage/DamageNumContent.prefab");
			bundleList.Add(effectsAssetPath + "BattleDamage/CriticalNumContent.prefab");
			bundleList.Add(effectsAssetPath + "BattleDamage/PlayerDamageEffect.prefab");
			bundleList.Add(effectsAssetPath + "BattleDamage/EnemyDamageEffect.prefab");
			bundleList.Add(effectsAssetPath + "BattleStart/EnsenCutInCanvas.prefab");
			bundleList.Add(effectsAssetPath + "BattleStart/EnsenAttackContentCanvas.prefab");
			bundleList.Add(effectsAssetPath + "BattleMain/ShirahasenCanvas.prefab");
			bundleList.Add(effectsAssetPath + "BattleDamage/CriticalAttackContentCanvas.prefab");
			bundleList.Add(effectsAssetPath + "BattleDamage/AttackEffectContentCanvas.prefab");
			bundleList.Add(effectsAssetPath + "BattleMain/AttackerContentCanvas.prefab");
			bundleList.Add(effectsAssetPath + "BattleMain/FinishContentCanvas.prefab");
			jsonBattle = null;
			jsonResult = null;
			jsonFirstAtk = null;
			jsonOneOnOne = null;
			jsonFinish = null;
			jsonPlayer = null;
			jsonEnemy = null;
			int player_formation_id = -1;
			int enemy_formation_id = -1;
			// Fixed-size collectors, 12 for lists that can hold both six-member parties and 6 for
			// lists only filled from the player pass. Unused slots stay 0, so the Array.IndexOf
			// de-duplication treats an id of 0 as already present.
			int[] swordIdList = new int[12];
			int[] serialIdList = new int[12];
			int swordIdListIndex = 0;
			int[] horseIdList = new int[12];
			int horseIdListIndex = 0;
			// Status per party slot from first_atk.party; -1 means the slot had no ranged-phase
			// entry.
			int[] firstAtkPartyStatus = new int[6]
			{
				-1,
				-1,
				-1,
				-1,
				-1,
				-1
			};
			int[] attackSerialIdList = new int[12];
			int attackSerialIdListIndex = 0;
			int[] attackSwordIdList = new int[12];
			int attackSwordIdListIndex = 0;
			int[] criticalSerialIdList = new int[12];
			int criticalSerialIdListIndex = 0;
			int[] criticalSwordIdList = new int[6];
			int criticalSwordIdListIndex = 0;
			int[] damagedSerialIdList = new int[12];
			int damagedSerialIdListIndex = 0;
			int[] damagedSwordIdList = new int[6];
			int damagedSwordIdListIndex = 0;
			int[] minorInjuredSerialIdList = new int[12];
			int minorInjuredSerialIdListIndex = 0;
			int[] minorInjuredSwordIdList = new int[12];
			int minorInjuredSwordIdListIndex = 0;
			int[] mediumInjuredSwordIdList = new int[12];
			int mediumInjuredSwordIdListIndex = 0;
			int[] seriousSerialIdList = new int[12];
			int seriousSerialIdListIndex = 0;
			int[] seriousSwordIdList = new int[12];
			int seriousSwordIdListIndex = 0;
			int[] scratchSerialIdList = new int[12];
			int scratchSerialIdListIndex = 0;
			int[] scratchSwordIdList = new int[6];
			int scratchSwordIdListIndex = 0;
			int[] breakSerialIdList = new int[12];
			int breakSerialIdListIndex = 0;
			int[] breakSwordIdList = new int[6];
			int breakSwordIdListIndex = 0;
			int[] resurrectionSerialIdList = new int[12];
			int resurrectionSerialIdListIndex = 0;
			int[] resurrectionSwordIdList = new int[6];
			int resurrectionSwordIdListIndex = 0;
			bool hasDoubleEffect = false;
			int[] twoswordSerialIdList = new int[6];
			int twoswordSerialIdListIndex = 0;
			int[] twoswordSwordIdList = new int[6];
			int twoswordSwordIdListIndex = 0;
			int oneOnOneVoiceId = -1;
			int oneOnOnePlayerId = -1;
			int oneOnOneEnemyId = -1;
			string goyoAratameVoiceFilename = string.Empty;
			string goyoAratameVoicePath = string.Empty;
			// The raw response is a wrapper with hex "iv" and "data" fields. The battle JSON is
			// the decrypted data.
			json = toukenAppServerRequest.getReceiveJsonData();
			if (debugBattleJsonEncrypt != string.Empty)
			{
				json = JsonMapper.ToObject(debugBattleJsonEncrypt);
			}
			AesCryptography aesCryptography = new AesCryptography();
			byte[] binIV = aesCryptography.hexToBin(json["iv"].ToString());
			byte[] binData = aesCryptography.hexToBin(json["data"].ToString());
			byte[] binKey = Encoding.UTF8.GetBytes("AES_KEY_16_BYTES");
			byte[] decryptedBytes = aesCryptography.DecryptFromBin(binData, binIV, binKey);
			string decryptedText = Encoding.UTF8.GetString(decryptedBytes);
			// new char[1] holds a single '\0', so this strips trailing NUL characters left in the
			// decrypted buffer before parsing.
			string jsonString = decryptedText.TrimEnd(new char[1]);
			debugBattleJsonLog = jsonString;
			// A battle string already cached in BattleConf wins over the freshly decrypted text.
			// The fresh text is only stored and used when the cache is empty or null.
			if (BattleConf.battleJsonString == string.Empty || BattleConf.battleJsonString == null)
			{
				BattleConf.battleJsonString = jsonString;
				json = JsonMapper.ToObject(BattleConf.battleJsonString);
			}
			else
			{
				json = JsonMapper.ToObject(BattleConf.battleJsonString);
			}
			// The tutorial progress value is copied from the battle JSON only while the battle
			// tutorial step is not yet complete.
			if (!Tutorial.Tutorial.isCompelte((uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_BATTLE))
			{
				SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial = JsonUtil.toInt(json["tutorial"]);
			}
			if (!isTutorial && !isPractice)
			{
				PlayerData PlayerData = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
				PlayerData.event_sally_data_after = json["info"];
			}
			// status is read from the undecrypted wrapper response, not from the battle JSON.
			// Parsing only happens when the request raised no exception and status is 0.
			exception = toukenAppServerRequest.getExceptionData();
			if (exception == null && json != null)
			{
				JsonData receiveJsonData = toukenAppServerRequest.getReceiveJsonData();
				status = (int)receiveJsonData["status"];
				if (status == 0 && json is IDictionary)
				{
					// A single pass over the top-level keys, handled independently. "result" and
					// "info" both assign jsonResult, so whichever comes later in the object wins.
					foreach (DictionaryEntry entry in (IDictionary)json)
					{
						string entryKey = (string)entry.Key;
						if (entryKey == "battle")
						{
							jsonBattle = (JsonData)entry.Value;
							if (jsonBattle.IsArray)
							{
								for (int i = 0; i < jsonBattle.Count; i++)
								{
									// Each turn's attacker serial is collected once. The voice
									// loading later uses it to fetch attack voices 43/44.
									int atkSerialId = int.Parse(jsonBattle[i]["atk"].ToString());
									if (Array.IndexOf(attackSerialIdList, atkSerialId) < 0)
									{
										attackSerialIdList[attackSerialIdListIndex] = atkSerialId;
										attackSerialIdListIndex++;
									}
									string doubleStr = string.Empty;
									// "double" is only read once the TUTORIAL_REPAIR_START step is
									// complete. Before that, every turn is treated as a single
									// attack (doubleSerialId 0).
									if (Tutorial.Tutorial.isCompelte((uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_REPAIR_START))
									{
										doubleStr = jsonBattle[i]["double"].ToString();
									}
									// A positive partner serial marks the battle as having
									// two-sword attacks and adds both the partner and the attacker
									// to the two-sword list.
									int doubleSerialId = (!(doubleStr == string.Empty)) ? int.Parse(jsonBattle[i]["double"].ToString()) : 0;
									if (doubleSerialId > 0)
									{
										hasDoubleEffect = true;
										if (Array.IndexOf(twoswordSerialIdList, doubleSerialId) < 0)
										{
											twoswordSerialIdList[twoswordSerialIdListIndex] = doubleSerialId;
											twoswordSerialIdListIndex++;
										}
										if (Array.IndexOf(twoswordSerialIdList, atkSerialId) < 0)
										{
											twoswordSerialIdList[twoswordSerialIdListIndex] = atkSerialId;
											twoswordSerialIdListIndex++;
										}
									}
									// Per defender: a critical hit records the attacker. Status 1
									// records a minor injury, 2–4 a scratch, 5–7 a break, and 6–7
									// also a resurrection. Every serial in "serious" joins the
									// serious list.
									if (jsonBattle[i]["def"].IsArray && jsonBattle[i]["def"].Count > 0)
									{
										for (int j = 0; j < jsonBattle[i]["def"].Count; j++)
										{
											int critical = int.Parse(jsonBattle[i]["def"][j]["critical"].ToString());
											if (critical == 1 && Array.IndexOf(criticalSerialIdList, atkSerialId) < 0)
											{
												criticalSerialIdList[criticalSerialIdListIndex] = atkSerialId;
												criticalSerialIdListIndex++;
											}
											int defStatus = int.Parse(jsonBattle[i]["def"][j]["status"].ToString());
											int defSerialId = int.Parse(jsonBattle[i]["def"][j]["serial_id"].ToString());
											if (Array.IndexOf(damagedSerialIdList, defSerialId) < 0)
											{
												damagedSerialIdList[damagedSerialIdListIndex] = defSerialId;
												damagedSerialIdListIndex++;
											}
											if (defStatus == 1 && Array.IndexOf(minorInjuredSerialIdList, defSerialId) < 0)
											{
												minorInjuredSerialIdList[minorInjuredSerialIdListIndex] = defSerialId;
												minorInjuredSerialIdListIndex++;
											}
											if (defStatus == 2 || defStatus == 3 || defStatus == 4)
											{
												if (Array.IndexOf(scratchSerialIdList, defSerialId) < 0)
												{
													scratchSerialIdList[scratchSerialIdListIndex] = defSerialId;
													scratchSerialIdListIndex++;
												}
											}
											if (defStatus == 5 || defStatus == 6 || defStatus == 7)
											{
												if (Array.IndexOf(breakSerialIdList, defSerialId) < 0)
												{
													breakSerialIdList[breakSerialIdListIndex] = defSerialId;
													breakSerialIdListIndex++;
												}
											}
											if (defStatus == 6 || defStatus == 7)
											{
												if (Array.IndexOf(resurrectionSerialIdList, defSerialId) < 0)
												{
													resurrectionSerialIdList[resurrectionSerialIdListIndex] = defSerialId;
													resurrectionSerialIdListIndex++;
												}
											}
											for (int k = 0; k < jsonBattle[i]["def"][j]["serious"].Count; k++)
											{
												int seriousId = int.Parse(jsonBattle[i]["def"][j]["serious"][k].ToString());
												if (Array.IndexOf(seriousSerialIdList, seriousId) < 0)
												{
													seriousSerialIdList[seriousSerialIdListIndex] = seriousId;
													seriousSerialIdListIndex++;
												}
											}
										}
									}
								}
							}
						}
						// Reads the ranged phase. Its serious serials join the same list as melee
						// ones, and its party statuses fill firstAtkPartyStatus by slot.
						if (entryKey == "first_atk")
						{
							jsonFirstAtk = (JsonData)entry.Value;
							if (jsonFirstAtk is IDictionary)
							{
								bool hasFirstAtkSerious = jsonFirstAtk["serious"].IsArray && jsonFirstAtk["serious"].Count > 0;
								if (hasFirstAtkSerious)
								{
									for (int l = 0; l < jsonFirstAtk["serious"].Count; l++)
									{
										int seriousId = int.Parse(jsonFirstAtk["serious"][l].ToString());
										if (Array.IndexOf(seriousSerialIdList, seriousId) < 0)
										{
											seriousSerialIdList[seriousSerialIdListIndex] = seriousId;
											seriousSerialIdListIndex++;
										}
									}
								}
								if (jsonFirstAtk["party"] is IDictionary)
								{
									foreach (DictionaryEntry partyEntry in (IDictionary)jsonFirstAtk["party"])
									{
										string entryId = (string)partyEntry.Key;
										int memberStatus = int.Parse(jsonFirstAtk["party"][entryId]["status"].ToString());
										// Party keys are 1-based slot numbers. For example, key
										// "3" writes index 2, and a key of "0" or lower is clamped
										// to index 0.
										int partyIndex = int.Parse(entryId) - 1;
										partyIndex = ((partyIndex <= 0) ? 0 : partyIndex);
										firstAtkPartyStatus[partyIndex] = memberStatus;
									}
								}
							}
						}
						// Only normal sorties track whether the map continues. When the sortie
						// ends with non-zero episode and field ids, the stage-clear material
						// coroutine is started.
						if (entryKey == "finish")
						{
							jsonFinish = (JsonData)entry.Value;
							if (!isPractice && !isTutorial)
							{
								hasNextSquare = !bool.Parse(jsonFinish["is_finish"].ToString());
								if (bool.Parse(jsonFinish["is_finish"].ToString()))
								{
									int episodeId = int.Parse(jsonFinish["episode_id"].ToString());
									int fieldId = int.Parse(jsonFinish["field_id"].ToString());
									if (episodeId != 0 && fieldId != 0)
									{
										QuestMapScript questMap = PreBattle.ScriptObj.GetComponent<QuestMapScript>();
										StartCoroutine(questMap.setClearStageMaterial(episodeId, fieldId));
									}
								}
							}
							// An empty finish object switches BattleConf into practice mode. The
							// local isPractice flag is not changed; EndBattle passes the
							// BattleConf value on to the result.
							if (jsonFinish.Count != 0)
							{
								// Creates the advance-notice instance inactive under the screen
								// canvas so it can be shown later.
								if (bool.Parse(jsonFinish["is_powerful"].ToString()))
								{
									kebiishiAdvanceNotice = UnityEngine.Object.Instantiate(KebiishiAdvanceNotice);
									kebiishiAdvanceNotice.transform.parent = ScreenCanvas.transform;
									kebiishiAdvanceNotice.SetActive(false);
								}
								if (jsonFinish.Contains("play_movie"))
								{
									if (bool.Parse(jsonFinish["play_movie"].ToString()))
									{
										QuestMapScript questMap = PreBattle.ScriptObj.GetComponent<QuestMapScript>();
										questMap.isMovie = true;
									}
									else
									{
										QuestMapScript questMap = PreBattle.ScriptObj.GetComponent<QuestMapScript>();
										questMap.isMovie = false;
									}
								}
								if (jsonFinish.Contains("is_event_finish"))
								{
									if (bool.Parse(jsonFinish["is_event_finish"].ToString()))
									{
										QuestMapScript questMap = PreBattle.ScriptObj.GetComponent<QuestMapScript>();
										questMap.isEventFinish = true;
									}
									else
									{
										QuestMapScript questMap = PreBattle.ScriptObj.GetComponent<QuestMapScript>();
										questMap.isEventFinish = false;
									}
								}
							}
							else
							{
								BattleConf.isPractice = true;
							}
						}
						// Player members are de-duplicated by sword id, and serialIdList stays
						// parallel to swordIdList. Horses are skipped in the tutorial and for
						// horse id 0.
						if (entryKey == "player")
						{
							jsonPlayer = (JsonData)entry.Value;
							if (jsonPlayer["party"] is IDictionary)
							{
								foreach (DictionaryEntry partyEntry in (IDictionary)jsonPlayer["party"])
								{
									string entryId = (string)partyEntry.Key;
									int swordId = int.Parse(jsonPlayer["party"][entryId]["sword_id"].ToString());
									int serialId = int.Parse(jsonPlayer["party"][entryId]["serial_id"].ToString());
									if (Array.IndexOf(swordIdList, swordId) < 0)
									{
										swordIdList[swordIdListIndex] = swordId;
										serialIdList[swordIdListIndex] = serialId;
										swordIdListIndex++;
									}
									if (!isTutorial)
									{
										int horseId = int.Parse(jsonPlayer["party"][entryId]["horse_id"].ToString());
										if (Array.IndexOf(horseIdList, horseId) < 0 && horseId > 0)
										{
											horseIdList[horseIdListIndex] = horseId;
											horseIdListIndex++;
										}
									}
								}
							}
						}
						// Enemy members go into the same lists after or before the player ones,
						// depending on key order in the JSON. swordIdList[0] is therefore the
						// first member of whichever party key came first.
						if (entryKey == "enemy")
						{
							jsonEnemy = (JsonData)entry.Value;
							if (jsonEnemy["party"] is IDictionary)
							{
								foreach (DictionaryEntry partyEntry in (IDictionary)jsonEnemy["party"])
								{
									string entryId = (string)partyEntry.Key;
									int swordId = int.Parse(jsonEnemy["party"][entryId]["sword_id"].ToString());
									int serialId = int.Parse(jsonEnemy["party"][entryId]["serial_id"].ToString());
									if (Array.IndexOf(swordIdList, swordId) < 0)
									{
										swordIdList[swordIdListIndex] = swordId;
										serialIdList[swordIdListIndex] = serialId;
										swordIdListIndex++;
									}
									if (!isTutorial)
									{
										int horseId = int.Parse(jsonEnemy["party"][entryId]["horse_id"].ToString());
										if (Array.IndexOf(horseIdList, horseId) < 0 && horseId > 0)
										{
											horseIdList[horseIdListIndex] = horseId;
											horseIdListIndex++;
										}
									}
								}
							}
						}
						// Only the two serials are taken here. int.TryParse sets the out value to
						// 0 on failure, so an unparsable value becomes 0 rather than staying -1.
						if (entryKey == "one_on_one")
						{
							jsonOneOnOne = (JsonData)entry.Value;
							if (!jsonOneOnOne.IsArray && jsonOneOnOne is IDictionary)
							{
								foreach (DictionaryEntry oneOnOneEntry in (IDictionary)jsonOneOnOne)
								{
									if ((string)oneOnOneEntry.Key == "player")
									{
										int.TryParse(oneOnOneEntry.Value.ToString(), out oneOnOnePlayerId);
									}
									if ((string)oneOnOneEntry.Key == "enemy")
									{
										int.TryParse(oneOnOneEntry.Value.ToString(), out oneOnOneEnemyId);
									}
								}
							}
						}
						if (entryKey == "battle_voice" && entry.Value != null)
						{
							goyoAratameVoiceFilename = entry.Value.ToString();
						}
						if (entryKey == "secretary_hp" && entry.Value != null)
						{
							int secretary_hp = int.Parse(entry.Value.ToString());
							SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.secretary_hp = secretary_hp;
						}
						if (entryKey == "secretary_hp_max" && entry.Value != null)
						{
							int secretary_hp_max = int.Parse(entry.Value.ToString());
							SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.secretary_hp_max = secretary_hp_max;
						}
						// Rewards replace the quest map's item lists, and the Reward animation
						// flag is set only when at least one reward exists.
						if (entryKey == "result")
						{
							jsonResult = (JsonData)entry.Value;
							if (jsonResult.Contains("reward") && jsonResult["reward"] is IDictionary)
							{
								QuestMapScript questMap = PreBattle.ScriptObj.GetComponent<QuestMapScript>();
								questMap.getItemNum.Clear();
								questMap.getItemId.Clear();
								questMap.getItemType.Clear();
								if (jsonResult["reward"].Count != 0)
								{
									questMap.GetComponent<Animator>().SetBool("Reward", true);
									for (int m = 0; m < jsonResult["reward"].Count; m++)
									{
										questMap.getItemNum.Add(int.Parse(jsonResult["reward"][m]["item_num"].ToString()));
										questMap.getItemType.Add(int.Parse(jsonResult["reward"][m]["item_type"].ToString()));
										questMap.getItemId.Add(int.Parse(jsonResult["reward"][m]["item_id"].ToString()));
									}
								}
							}
							// Slots are read by position. For normal sorties, each slot's hp is
							// written back into the player's MemberInfo under its serial id.
							if (jsonResult.Contains("player") && jsonResult["player"].Contains("party") && jsonResult["player"]["party"].Contains("slot") && jsonResult["player"]["party"]["slot"] is IDictionary)
							{
								for (int slotIndex = 0; slotIndex < jsonResult["player"]["party"]["slot"].Count; slotIndex++)
								{
									string serial_id = jsonResult["player"]["party"]["slot"][slotIndex]["serial_id"].ToString();
									PlayerData conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
									if (!isTutorial && !isPractice)
									{
										conf.MemberInfo[serial_id]["hp"] = int.Parse(jsonResult["player"]["party"]["slot"][slotIndex]["hp"].ToString());
									}
								}
							}
						}
						if (entryKey == "scene")
						{
							JsonData sceneJson = (JsonData)entry.Value;
							for (int sceneIndex = 0; sceneIndex < sceneJson.Count; sceneIndex++)
							{
								SingletonMonoBehaviour<ConfManager>.Instance.AddHomePlaySceneID(int.Parse(sceneJson[sceneIndex].ToString()));
							}
						}
						// A fox-text notice is set up only when the first info entry has type "1"
						// and GetFoxText resolves a non-empty folder for its first file name.
						if (entryKey == "info")
						{
							jsonResult = (JsonData)entry.Value;
							if (jsonResult.Count != 0 && jsonResult[0].Contains("type") && jsonResult[0]["file_name"] is IDictionary)
							{
								QuestMapScript questMap = PreBattle.ScriptObj.GetComponent<QuestMapScript>();
								if (jsonResult[0]["type"].ToString() == "1")
								{
									string folderPath = questMap.gameObject.GetComponent<GetFoxText>().CheckFolderPath(jsonResult[0]["file_name"][0].ToString());
									if (folderPath != string.Empty)
									{
										questMap.FoxTextFolderPath = folderPath;
										questMap.FoxTextFileName.Clear();
										for (int fileIndex = 0; fileIndex < jsonResult[0]["file_name"].Count; fileIndex++)
										{
											questMap.FoxTextFileName.Add(jsonResult[0]["file_name"][fileIndex].ToString());
										}
										questMap.GetComponent<Animator>().SetBool("InfoFox", true);
									}
								}
							}
						}
					}
				}
			}
			// Second pass: turns the serial-keyed lists into sword-id lists using both parties'
			// data, which decides which pose, voice and effect assets get loaded. It requires both
			// "player" and "enemy" to have been present.
			bool hasSerious = false;
			bool hasScratch = false;
			bool hasBreak = false;
			bool hasResurrection = false;
			bool hasTwoSwordAttack = false;
			bool hasOneOnOne = false;
			if (jsonPlayer["party"] is IDictionary && jsonEnemy["party"] is IDictionary)
			{
				foreach (DictionaryEntry partyEntry in (IDictionary)jsonEnemy["party"])
				{
					string entryId = (string)partyEntry.Key;
					int partyIndex = int.Parse(entryId) - 1;
					int swordId = int.Parse(jsonEnemy["party"][entryId]["sword_id"].ToString());
					int serialId = int.Parse(jsonEnemy["party"][entryId]["serial_id"].ToString());
					int before_hp = int.Parse(jsonEnemy["party"][entryId]["hp"].ToString());
					int turn_end_hp = int.Parse(jsonEnemy["party"][entryId]["turn_end_hp"].ToString());
					int hp_max = int.Parse(jsonEnemy["party"][entryId]["hp_max"].ToString());
					// An enemy needs its Injury assets when the injury level is 2 or more either
					// before the turn or at its end, when it resurrects, or when its ranged status
					// is 2, 3, 4 or 7.
					if (PartyHelper.getInjury(turn_end_hp, hp_max) >= 2 || PartyHelper.getInjury(before_hp, hp_max) >= 2 || Array.IndexOf(resurrectionSerialIdList, serialId) >= 0 || firstAtkPartyStatus[partyIndex] == 2 || firstAtkPartyStatus[partyIndex] == 3 || firstAtkPartyStatus[partyIndex] == 4 || firstAtkPartyStatus[partyIndex] == 7)
					{
						mediumInjuredSwordIdList[mediumInjuredSwordIdListIndex] = swordId;
						mediumInjuredSwordIdListIndex++;
					}
					// The one-on-one enemy is counted as an attacker even if it never attacks, so
					// its Battle prefab gets loaded for the one-on-one cut-in.
					if (serialId == oneOnOneEnemyId)
					{
						hasOneOnOne = true;
						if (Array.IndexOf(attackSerialIdList, serialId) < 0)
						{
							attackSwordIdList[attackSwordIdListIndex] = swordId;
							attackSwordIdListIndex++;
						}
					}
					if (Array.IndexOf(attackSerialIdList, serialId) >= 0)
					{
						attackSwordIdList[attackSwordIdListIndex] = swordId;
						attackSwordIdListIndex++;
					}
				}
				foreach (DictionaryEntry partyEntry in (IDictionary)jsonPlayer["party"])
				{
					string entryId = (string)partyEntry.Key;
					int partyIndex = int.Parse(entryId) - 1;
					int swordId = int.Parse(jsonPlayer["party"][entryId]["sword_id"].ToString());
					int serialId = int.Parse(jsonPlayer["party"][entryId]["serial_id"].ToString());
					int before_hp = int.Parse(jsonPlayer["party"][entryId]["hp"].ToString());
					int turn_end_hp = int.Parse(jsonPlayer["party"][entryId]["turn_end_hp"].ToString());
					int hp_max = int.Parse(jsonPlayer["party"][entryId]["hp_max"].ToString());
					// Player members use a lower threshold (injury level 1) for the minor-injury
					// list. Members in either this list or the medium list load the injury voices
					// 47 and 48.
					if (PartyHelper.getInjury(turn_end_hp, hp_max) >= 1 || PartyHelper.getInjury(before_hp, hp_max) >= 1 || Array.IndexOf(minorInjuredSerialIdList, serialId) >= 0 || Array.IndexOf(resurrectionSerialIdList, serialId) >= 0 || firstAtkPartyStatus[partyIndex] == 1 || firstAtkPartyStatus[partyIndex] == 7)
					{
						minorInjuredSwordIdList[minorInjuredSwordIdListIndex] = swordId;
						minorInjuredSwordIdListIndex++;
					}
					if (PartyHelper.getInjury(turn_end_hp, hp_max) >= 2 || PartyHelper.getInjury(before_hp, hp_max) >= 2 || Array.IndexOf(resurrectionSerialIdList, serialId) >= 0 || firstAtkPartyStatus[partyIndex] == 2 || firstAtkPartyStatus[partyIndex] == 3 || firstAtkPartyStatus[partyIndex] == 4 || firstAtkPartyStatus[partyIndex] == 7)
					{
						mediumInjuredSwordIdList[mediumInjuredSwordIdListIndex] = swordId;
						mediumInjuredSwordIdListIndex++;
					}
					// Remembers the player's one-on-one sword so that only that sword loads the
					// Cutin sprite and voice 51.
					if (serialId == oneOnOnePlayerId)
					{
						oneOnOneVoiceId = swordId;
						hasOneOnOne = true;
						if (Array.IndexOf(attackSerialIdList, serialId) < 0)
						{
							attackSwordIdList[attackSwordIdListIndex] = swordId;
							attackSwordIdListIndex++;
						}
					}
					if (Array.IndexOf(attackSerialIdList, serialId) >= 0)
					{
						attackSwordIdList[attackSwordIdListIndex] = swordId;
						attackSwordIdListIndex++;
					}
					if (Array.IndexOf(criticalSerialIdList, serialId) >= 0)
					{
						criticalSwordIdList[criticalSwordIdListIndex] = swordId;
						criticalSwordIdListIndex++;
					}
					// A player counts as damaged when hit in melee or when its ranged status is 1.
					if (Array.IndexOf(damagedSerialIdList, serialId) >= 0 || firstAtkPartyStatus[partyIndex] == 1)
					{
						damagedSwordIdList[damagedSwordIdListIndex] = swordId;
						damagedSwordIdListIndex++;
					}
					if (Array.IndexOf(seriousSerialIdList, serialId) >= 0)
					{
						seriousSwordIdList[seriousSwordIdListIndex] = swordId;
						seriousSwordIdListIndex++;
						hasSerious = true;
					}
					if (Array.IndexOf(scratchSerialIdList, serialId) >= 0 || firstAtkPartyStatus[partyIndex] == 2 || firstAtkPartyStatus[partyIndex] == 3 || firstAtkPartyStatus[partyIndex] == 4)
					{
						scratchSwordIdList[scratchSwordIdListIndex] = swordId;
						scratchSwordIdListIndex++;
						hasScratch = true;
					}
					if (Array.IndexOf(breakSerialIdList, serialId) >= 0 || firstAtkPartyStatus[partyIndex] == 5 || firstAtkPartyStatus[partyIndex] == 6 || firstAtkPartyStatus[partyIndex] == 7)
					{
						breakSwordIdList[breakSwordIdListIndex] = swordId;
						breakSwordIdListIndex++;
						hasBreak = true;
					}
					if (Array.IndexOf(resurrectionSerialIdList, serialId) >= 0 || firstAtkPartyStatus[partyIndex] == 6 || firstAtkPartyStatus[partyIndex] == 7)
					{
						resurrectionSwordIdList[resurrectionSwordIdListIndex] = swordId;
						resurrectionSwordIdListIndex++;
						hasResurrection = true;
					}
					if (Array.IndexOf(twoswordSerialIdList, serialId) >= 0)
					{
						twoswordSwordIdList[twoswordSwordIdListIndex] = swordId;
						twoswordSwordIdListIndex++;
						hasTwoSwordAttack = true;
					}
				}
				// Each optional effect prefab is added only when the serialized field is empty and
				// some member needs it. The assignment block after the load uses the same
				// conditions, so both must stay in step.
				if (hasSerious || hasScratch || hasBreak || hasResurrection || hasTwoSwordAttack || hasOneOnOne)
				{
					if (DamageScratchPrefab == null && hasScratch)
					{
						bundleList.Add(effectsAssetPath + "BattleDamage/DamageScratchContentCanvas.prefab");
					}
					if (ResurrectionPrefab == null && hasResurrection)
					{
						bundleList.Add(effectsAssetPath + "BattleDamage/ResurrectionContentCanvas.prefab");
					}
					if (SeriousPrefab == null && hasSerious)
					{
						bundleList.Add(effectsAssetPath + "BattleDamage/SeriouslyDeadlyCanvas.prefab");
					}
					if (TwoSwordAttackPrefab == null && hasTwoSwordAttack)
					{
						bundleList.Add(effectsAssetPath + "BattleDamage/TwoSwordAttackContentCanvas.prefab");
					}
					if (BreakSwordPrefab == null && hasBreak)
					{
						bundleList.Add(effectsAssetPath + "BattleDamage/BreakSwordContent.prefab");
					}
					if (OneOnOnePrefab == null && hasOneOnOne)
					{
						bundleList.Add(effectsAssetPath + "BattleDamage/OneOnOneContentCanvas.prefab");
					}
				}
			}
			// The fallback opening voice belongs to the first collected sword. The special voice
			// path below is built from that same sword's Base_id.
			int startVoiceId = swordIdList[0];
			if (goyoAratameVoiceFilename != null && goyoAratameVoiceFilename != string.Empty)
			{
				int baseId = SwordMasterTable.getData(swordIdList[0]).Base_id;
				// The base id is zero-padded to six digits. For example, Base_id 123 gives
				// "Touken/Sounds/Voices/000123/Battle/".
				goyoAratameVoicePath = "Touken/Sounds/Voices/" + string.Format("{0:000000}", baseId) + "/Battle/";
				bundleList.Add(goyoAratameVoicePath + goyoAratameVoiceFilename + ".mp3");
			}
			for (int l = 0; l < horseIdListIndex; l++)
			{
				// Horse ids are padded to five digits. For example, 7 gives
				// ".../00007/Sd_Horse_00007.png".
				string horseIdStr = string.Format("{0:00000}", horseIdList[l]);
				bundleList.Add(horseAssetsPath + horseIdStr + "/Sd_Horse_" + horseIdStr + ".png");
			}
			// Every sword loads its icon by Image_id. Ids below 100000 load the full pose, sprite
			// and voice set chosen by the lists above. Ids of 100000 and above load only a Battle
			// prefab if they attack, and a Cutin prefab whenever any player one-on-one voice was
			// found.
			for (int swordIndex = 0; swordIndex < swordIdListIndex; swordIndex++)
			{
				int swordId = swordIdList[swordIndex];
				SwordMaster data = SwordMasterTable.getData(swordId);
				int image_id = data.Image_id;
				string swordIdStr = $"{image_id:000000}";
				bundleList.Add(charaAssetsPath + "Icons/" + swordIdStr + ".prefab");
				if (swordIdList[swordIndex] < 100000)
				{
					bundleList.Add(AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Common/Battle.prefab");
					bundleList.Add(AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + "_Battle.png");
					if (Array.IndexOf(mediumInjuredSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						bundleList.Add(AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Common/Injury.prefab");
						bundleList.Add(AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + "_Injury.png");
					}
					if (Array.IndexOf(seriousSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						bundleList.Add(AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Common/Serious.prefab");
						bundleList.Add(AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + "_Serious.png");
						bundleList.Add(AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + "_SeriousGlow.png");
					}
					if (Array.IndexOf(breakSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						bundleList.Add(AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + "_Break.png");
					}
					if (oneOnOneVoiceId == swordIdList[swordIndex] && oneOnOneVoiceId > 0)
					{
						bundleList.Add(AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + "_Cutin.png");
					}
					// The first sword loads voice 33 in practice, otherwise voice 42 unless a
					// battle_voice file replaces it. The start-voice assignment after the load
					// picks from the same cases.
					if (swordIndex == 0 && isPractice)
					{
						bundleList.Add(VoicePathUtil.GetVoicePath("Battle", swordIdList[swordIndex], 33));
					}
					else if (swordIndex == 0 && goyoAratameVoicePath == string.Empty)
					{
						bundleList.Add(VoicePathUtil.GetVoicePath("Battle", swordIdList[swordIndex], 42));
					}
					if (Array.IndexOf(attackSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						bundleList.Add(VoicePathUtil.GetVoicePath("Battle", swordIdList[swordIndex], 43));
						bundleList.Add(VoicePathUtil.GetVoicePath("Battle", swordIdList[swordIndex], 44));
					}
					if (Array.IndexOf(criticalSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						bundleList.Add(VoicePathUtil.GetVoicePath("Battle", swordIdList[swordIndex], 45));
					}
					if (Array.IndexOf(seriousSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						bundleList.Add(VoicePathUtil.GetVoicePath("Battle", swordIdList[swordIndex], 46));
					}
					if (Array.IndexOf(minorInjuredSwordIdList, swordIdList[swordIndex]) >= 0 || Array.IndexOf(mediumInjuredSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						bundleList.Add(VoicePathUtil.GetVoicePath("Battle", swordIdList[swordIndex], 47));
						bundleList.Add(VoicePathUtil.GetVoicePath("Battle", swordIdList[swordIndex], 48));
					}
					if (Array.IndexOf(scratchSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						bundleList.Add(VoicePathUtil.GetVoicePath("Battle", swordIdList[swordIndex], 49));
					}
					if (Array.IndexOf(breakSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						bundleList.Add(VoicePathUtil.GetVoicePath("Battle", swordIdList[swordIndex], 50));
					}
					if (oneOnOneVoiceId == swordIdList[swordIndex] && oneOnOneVoiceId > 0)
					{
						bundleList.Add(VoicePathUtil.GetVoicePath("Battle", oneOnOneVoiceId, 51));
					}
					// Voice 900 needs all three conditions: the battle has a double attack, the
					// sword's master Type allows two-sword, and this sword took part in one.
					if (hasDoubleEffect && isTwoSwordAttackId(swordIdList[swordIndex]) && Array.IndexOf(twoswordSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						bundleList.Add(VoicePathUtil.GetVoicePath("Battle", swordIdList[swordIndex], 900));
					}
				}
				else
				{
					if (Array.IndexOf(attackSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						bundleList.Add(AssetPathUtil.GetSwordPrefabPath(image_id) + "Common/Battle.prefab");
					}
					if (oneOnOneVoiceId > 0)
					{
						bundleList.Add(AssetPathUtil.GetSwordPrefabPath(image_id) + "Common/Cutin.prefab");
					}
				}
				// A second id check adds the SeriousGlow prefab and the two-sword prefabs. Injury
				// and Serious variants of the two-sword set follow the same lists as the single
				// poses.
				if (swordIdList[swordIndex] < 100000)
				{
					if (Array.IndexOf(seriousSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						bundleList.Add(AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Common/SeriousGlow.prefab");
					}
					if (hasDoubleEffect && isTwoSwordAttackId(swordIdList[swordIndex]) && Array.IndexOf(twoswordSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						bundleList.Add(AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/Battle.prefab");
						bundleList.Add(AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/BattleBig.prefab");
						bundleList.Add(AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/BattleBigWhite.prefab");
						if (Array.IndexOf(mediumInjuredSwordIdList, swordIdList[swordIndex]) >= 0)
						{
							bundleList.Add(AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/Injury.prefab");
							bundleList.Add(AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/InjuryBig.prefab");
							bundleList.Add(AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/InjuryBigWhite.prefab");
						}
						if (Array.IndexOf(seriousSwordIdList, swordIdList[swordIndex]) >= 0)
						{
							bundleList.Add(AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/Serious.prefab");
							bundleList.Add(AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/SeriousBig.prefab");
							bundleList.Add(AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/SeriousBigWhite.prefab");
						}
					}
				}
			}
			StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
			charaAssets = new Dictionary<string, UnityEngine.Object>();
			// LoadAssets fills charaAssets under the same path strings that were added to
			// bundleList. Every lookup below rebuilds those strings.
			yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(bundleList, charaAssets));
			BattleStartPrefab = (charaAssets[effectsAssetPath + "BattleStart/BattleStartCanvas.prefab"] as GameObject);
			BattleMemberPrefab = (charaAssets[effectsAssetPath + "BattleStart/BattleMemberContentCanvas.prefab"] as GameObject);
			DamageNumPrefab = (charaAssets[effectsAssetPath + "BattleDamage/DamageNumContent.prefab"] as GameObject);
			CriticalNumPrefab = (charaAssets[effectsAssetPath + "BattleDamage/CriticalNumContent.prefab"] as GameObject);
			PlayerDamageEffectPrefab = (charaAssets[effectsAssetPath + "BattleDamage/PlayerDamageEffect.prefab"] as GameObject);
			EnemyDamageEffectPrefab = (charaAssets[effectsAssetPath + "BattleDamage/EnemyDamageEffect.prefab"] as GameObject);
			EnsenCutInPrefab = (charaAssets[effectsAssetPath + "BattleStart/EnsenCutInCanvas.prefab"] as GameObject);
			EnsenAttackPrefab = (charaAssets[effectsAssetPath + "BattleStart/EnsenAttackContentCanvas.prefab"] as GameObject);
			ShirahasenPrefab = (charaAssets[effectsAssetPath + "BattleMain/ShirahasenCanvas.prefab"] as GameObject);
			CriticalAttackPrefab = (charaAssets[effectsAssetPath + "BattleDamage/CriticalAttackContentCanvas.prefab"] as GameObject);
			AttackEffectPrefab = (charaAssets[effectsAssetPath + "BattleDamage/AttackEffectContentCanvas.prefab"] as GameObject);
			AttackerPrefab = (charaAssets[effectsAssetPath + "BattleMain/AttackerContentCanvas.prefab"] as GameObject);
			FinishPrefab = (charaAssets[effectsAssetPath + "BattleMain/FinishContentCanvas.prefab"] as GameObject);
			// These assignments mirror the bundleList additions above. A prefab that was not added
			// would not be in charaAssets, and the lookup would throw.
			if (DamageScratchPrefab == null && hasScratch)
			{
				DamageScratchPrefab = (charaAssets[effectsAssetPath + "BattleDamage/DamageScratchContentCanvas.prefab"] as GameObject);
			}
			if (ResurrectionPrefab == null && hasResurrection)
			{
				ResurrectionPrefab = (charaAssets[effectsAssetPath + "BattleDamage/ResurrectionContentCanvas.prefab"] as GameObject);
			}
			if (SeriousPrefab == null && hasSerious)
			{
				SeriousPrefab = (charaAssets[effectsAssetPath + "BattleDamage/SeriouslyDeadlyCanvas.prefab"] as GameObject);
			}
			if (TwoSwordAttackPrefab == null && hasTwoSwordAttack)
			{
				TwoSwordAttackPrefab = (charaAssets[effectsAssetPath + "BattleDamage/TwoSwordAttackContentCanvas.prefab"] as GameObject);
			}
			if (BreakSwordPrefab == null && hasBreak)
			{
				BreakSwordPrefab = (charaAssets[effectsAssetPath + "BattleDamage/BreakSwordContent.prefab"] as GameObject);
			}
			if (OneOnOnePrefab == null && hasOneOnOne)
			{
				OneOnOnePrefab = (charaAssets[effectsAssetPath + "BattleDamage/OneOnOneContentCanvas.prefab"] as GameObject);
			}
			// Sets sprites on the loaded prefab assets themselves, so every later instance shows
			// them. The key uses the sword id padded to six digits where the load used Image_id,
			// so for ids below 100000 the two must match. In exam mode, the injury and serious
			// sprites fall back to the battle sprite.
			for (int swordIndex = 0; swordIndex < swordIdListIndex; swordIndex++)
			{
				string swordIdStr = $"{swordIdList[swordIndex]:000000}";
				if (swordIdList[swordIndex] < 100000)
				{
					(charaAssets[AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Common/Battle.prefab"] as GameObject).GetComponent<Image>().sprite = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + "_Battle.png"] as Sprite);
					if (Array.IndexOf(mediumInjuredSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						(charaAssets[AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Common/Injury.prefab"] as GameObject).GetComponent<Image>().sprite = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + ((!isExam) ? "_Injury.png" : "_Battle.png")] as Sprite);
					}
					if (Array.IndexOf(seriousSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						(charaAssets[AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Common/Serious.prefab"] as GameObject).GetComponent<Image>().sprite = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + ((!isExam) ? "_Serious.png" : "_Battle.png")] as Sprite);
						(charaAssets[AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Common/SeriousGlow.prefab"] as GameObject).GetComponent<Image>().sprite = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + ((!isExam) ? "_SeriousGlow.png" : "_Battle.png")] as Sprite);
					}
					if (hasDoubleEffect && isTwoSwordAttackId(swordIdList[swordIndex]) && Array.IndexOf(twoswordSwordIdList, swordIdList[swordIndex]) >= 0)
					{
						(charaAssets[AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/Battle.prefab"] as GameObject).GetComponent<Image>().sprite = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + "_Battle.png"] as Sprite);
						(charaAssets[AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/BattleBig.prefab"] as GameObject).GetComponent<Image>().sprite = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + "_Battle.png"] as Sprite);
						(charaAssets[AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/BattleBigWhite.prefab"] as GameObject).GetComponent<Image>().sprite = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + "_Battle.png"] as Sprite);
						if (Array.IndexOf(mediumInjuredSwordIdList, swordIdList[swordIndex]) >= 0)
						{
							(charaAssets[AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/Injury.prefab"] as GameObject).GetComponent<Image>().sprite = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + ((!isExam) ? "_Injury.png" : "_Battle.png")] as Sprite);
							(charaAssets[AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/InjuryBig.prefab"] as GameObject).GetComponent<Image>().sprite = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + ((!isExam) ? "_Injury.png" : "_Battle.png")] as Sprite);
							(charaAssets[AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/InjuryBigWhite.prefab"] as GameObject).GetComponent<Image>().sprite = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + ((!isExam) ? "_Injury.png" : "_Battle.png")] as Sprite);
						}
						if (Array.IndexOf(seriousSwordIdList, swordIdList[swordIndex]) >= 0)
						{
							(charaAssets[AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/Serious.prefab"] as GameObject).GetComponent<Image>().sprite = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + ((!isExam) ? "_Serious.png" : "_Battle.png")] as Sprite);
							(charaAssets[AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/SeriousBig.prefab"] as GameObject).GetComponent<Image>().sprite = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + ((!isExam) ? "_Serious.png" : "_Battle.png")] as Sprite);
							(charaAssets[AssetPathUtil.GetSwordPrefabPath(swordIdList[swordIndex]) + "Battle/TwoSwordAttack/SeriousBigWhite.prefab"] as GameObject).GetComponent<Image>().sprite = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordIdList[swordIndex]) + "Talk/" + swordIdStr + ((!isExam) ? "_Serious.png" : "_Battle.png")] as Sprite);
						}
					}
				}
			}
			// The start canvas is kept in a field because later steps swap its formation text and
			// EndBattle's cleanup destroys it.
			BattleStartInstance = InstantiatePrefabToCanvas(BattleStartPrefab);
			BattleStartInstance.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
			if (goyoAratameVoiceFilename != null && goyoAratameVoiceFilename != string.Empty)
			{
				BattleStartInstance.GetComponent<BattleStartCanvas>().StartVoiceObject.clip = (charaAssets[goyoAratameVoicePath + goyoAratameVoiceFilename + ".mp3"] as AudioClip);
			}
			else
			{
				// Falls back to voice 33 in practice or 42 otherwise, for startVoiceId. These keys
				// match the ones added for the first sword during loading.
				BattleStartInstance.GetComponent<BattleStartCanvas>().StartVoiceObject.clip = (charaAssets[VoicePathUtil.GetVoicePath("Battle", startVoiceId, (!isPractice) ? 42 : 33)] as AudioClip);
			}
			if (jsonPlayer is IDictionary)
			{
				// The formation ids stay -1 when a party object is absent, and become 0 when
				// TryParse fails. Either value leaves the advantage at 0 and the art at Bg1.
				int.TryParse(jsonPlayer["formation_id"].ToString(), out player_formation_id);
			}
			if (jsonEnemy is IDictionary)
			{
				int.TryParse(jsonEnemy["formation_id"].ToString(), out enemy_formation_id);
			}
			// Each formation beats one other and loses to another: 1>2, 2>4, 4>3, 3>5, 5>6, 6>1.
			// For example, player 4 against enemy 3 gives 1, so AdvFlg is set. Any pair not listed
			// leaves 0, and neither flag is touched.
			int advantageStatus = 0;
			advantageStatus = ((player_formation_id == 1 && enemy_formation_id == 2) ? 1 : advantageStatus);
			advantageStatus = ((player_formation_id == 1 && enemy_formation_id == 6) ? (-1) : advantageStatus);
			advantageStatus = ((player_formation_id == 2 && enemy_formation_id == 4) ? 1 : advantageStatus);
			advantageStatus = ((player_formation_id == 2 && enemy_formation_id == 1) ? (-1) : advantageStatus);
			advantageStatus = ((player_formation_id == 4 && enemy_formation_id == 3) ? 1 : advantageStatus);
			advantageStatus = ((player_formation_id == 4 && enemy_formation_id == 2) ? (-1) : advantageStatus);
			advantageStatus = ((player_formation_id == 3 && enemy_formation_id == 5) ? 1 : advantageStatus);
			advantageStatus = ((player_formation_id == 3 && enemy_formation_id == 4) ? (-1) : advantageStatus);
			advantageStatus = ((player_formation_id == 5 && enemy_formation_id == 6) ? 1 : advantageStatus);
			advantageStatus = ((player_formation_id == 5 && enemy_formation_id == 3) ? (-1) : advantageStatus);
			advantageStatus = ((player_formation_id == 6 && enemy_formation_id == 1) ? 1 : advantageStatus);
			advantageStatus = ((player_formation_id == 6 && enemy_formation_id == 5) ? (-1) : advantageStatus);
			if (advantageStatus > 0)
			{
				BattleStartInstance.GetComponent<Animator>().SetBool("AdvFlg", true);
				BattleStartInstance.GetComponent<Animator>().SetBool("DisaFlg", false);
			}
			else if (advantageStatus < 0)
			{
				BattleStartInstance.GetComponent<Animator>().SetBool("AdvFlg", false);
				BattleStartInstance.GetComponent<Animator>().SetBool("DisaFlg", true);
			}
			Sprite playerFormationSprite = BattleStartInstance.GetComponent<BattleStartCanvas>().PlayerFormationBg1;
			// Formation 1, and any id outside 2–6, keeps the Bg1 art picked before the switch.
			switch (player_formation_id)
			{
			case 2:
				playerFormationSprite = BattleStartInstance.GetComponent<BattleStartCanvas>().PlayerFormationBg2;
				break;
			case 3:
				playerFormationSprite = BattleStartInstance.GetComponent<BattleStartCanvas>().PlayerFormationBg3;
				break;
			case 4:
				playerFormationSprite = BattleStartInstance.GetComponent<BattleStartCanvas>().PlayerFormationBg4;
				break;
			case 5:
				playerFormationSprite = BattleStartInstance.GetComponent<BattleStartCanvas>().PlayerFormationBg5;
				break;
			case 6:
				playerFormationSprite = BattleStartInstance.GetComponent<BattleStartCanvas>().PlayerFormationBg6;
				break;
			}
			BattleStartInstance.GetComponent<BattleStartCanvas>().PlayerFormationBg.GetComponent<Image>().sprite = playerFormationSprite;
			Sprite enemyFormationSprite = BattleStartInstance.GetComponent<BattleStartCanvas>().EnemyFormationBg1;
			switch (enemy_formation_id)
			{
			case 2:
				enemyFormationSprite = BattleStartInstance.GetComponent<BattleStartCanvas>().EnemyFormationBg2;
				break;
			case 3:
				enemyFormationSprite = BattleStartInstance.GetComponent<BattleStartCanvas>().EnemyFormationBg3;
				break;
			case 4:
				enemyFormationSprite = BattleStartInstance.GetComponent<BattleStartCanvas>().EnemyFormationBg4;
				break;
			case 5:
				enemyFormationSprite = BattleStartInstance.GetComponent<BattleStartCanvas>().EnemyFormationBg5;
				break;
			case 6:
				enemyFormationSprite = BattleStartInstance.GetComponent<BattleStartCanvas>().EnemyFormationBg6;
				break;
			}
			BattleStartInstance.GetComponent<BattleStartCanvas>().EnemyFormationBg.GetComponent<Image>().sprite = enemyFormationSprite;
			BattleStartInstance.GetComponent<Animator>().SetBool("BattleStartFlg", true);
			GetComponent<Animator>().SetBool("BattleStartFlg", true);
			shouldPlayTutorial2 = false;
			isPlayedTutorial2 = false;
			// The mode flag on PreBattle's Animator follows the same priority as everywhere else,
			// except that practice is checked before tutorial here.
			if (isPractice)
			{
				PreBattle.GetComponent<Animator>().SetBool("PracticeFlag", true);
			}
			else if (isTutorial)
			{
				PreBattle.GetComponent<Animator>().SetBool("TutorialFlag", true);
			}
			else
			{
				PreBattle.GetComponent<Animator>().SetBool("QuestFlag", true);
			}
			// Rewinds the turn cursor so that the first MemberAttackStart reads turn 0.
			currentTurnNum = -1;
		}

		/// <summary>
		/// True when the given ranged type exists and either side has a non-empty object of
		/// attacks. A type present but with both sides empty counts as absent.
		/// </summary>
		public bool EnsenAttackIsEnable(string attackTypeString)
		{
			if (jsonFirstAtk is IDictionary && jsonFirstAtk[attackTypeString] is IDictionary)
			{
				bool hasPlayer = jsonFirstAtk[attackTypeString]["player"] is IDictionary && ((ICollection)jsonFirstAtk[attackTypeString]["player"]).Count > 0;
				bool hasEnemy = jsonFirstAtk[attackTypeString]["enemy"] is IDictionary && ((ICollection)jsonFirstAtk[attackTypeString]["enemy"]).Count > 0;
				if (hasPlayer || hasEnemy)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Shows one PlayerP slot per party member and fills its MemberStatus and sword info. It
		/// also builds memberSerialDic, which every later step uses to find a member by serial id.
		/// It must run after BattleMemberInstance is created.
		/// </summary>
		public void InitMemberStatus()
		{
			memberSerialDic = new Dictionary<int, int>();
			for (int i = 0; i < 12; i++)
			{
				GameObject obj = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[i];
				obj.SetActive(value: false);
			}
			if (jsonPlayer["party"] is IDictionary)
			{
				foreach (DictionaryEntry item in (IDictionary)jsonPlayer["party"])
				{
					string entryId = (string)item.Key;
					// Player key "1" maps to slot 0; enemy slots are offset by 6, so enemy key "2"
					// maps to slot 7.
					int memberIndex = int.Parse(entryId) - 1;
					JsonData memberJson = jsonPlayer["party"][entryId];
					int hp = int.Parse(jsonPlayer["party"][entryId]["hp"].ToString());
					int hp_max = int.Parse(jsonPlayer["party"][entryId]["hp_max"].ToString());
					GameObject member = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberIndex];
					member.SetActive(value: true);
					member.GetComponent<MemberStatus>().isEnemy = false;
					member.GetComponent<MemberStatus>().isSerious = false;
					// A member that starts the battle already injured is marked as having spoken
					// its injury voice, so later hits don't play it.
					member.GetComponent<MemberStatus>().hasPlayedMinorInjuredVoice = (PartyHelper.getInjury(hp, hp_max) >= 1);
					int type = int.Parse(memberJson["type"].ToString());
					member.GetComponent<MemberStatus>().type = type;
					int swordId = int.Parse(memberJson["sword_id"].ToString());
					member.GetComponent<MemberStatus>().swordId = swordId;
					string swordIdStr = $"{swordId:000000}";
					if (!isTutorial)
					{
						int horseId = int.Parse(memberJson["horse_id"].ToString());
						string horseIdStr = $"{horseId:00000}";
						if (horseId > 0)
						{
							member.GetComponent<MemberStatus>().mUmaIcon.GetComponent<Image>().sprite = (charaAssets[horseAssetsPath + horseIdStr + "/Sd_Horse_" + horseIdStr + ".png"] as Sprite);
						}
					}
					// Player icons are looked up by sword id, enemy icons by Image_id, while
					// loading used Image_id for both. The player's sword id and image id must
					// therefore give the same six-digit string.
					GameObject iconPrefab = charaAssets[charaAssetsPath + "Icons/" + swordIdStr + ".prefab"] as GameObject;
					// Exam mode rewrites the icon prefab asset in place so that injury and serious
					// icons reuse the battle image.
					if (isExam)
					{
						iconPrefab.GetComponent<SwordInfoAssetBundle>().mInjury = iconPrefab.GetComponent<SwordInfoAssetBundle>().mBattle;
						iconPrefab.GetComponent<SwordInfoAssetBundle>().mSerious = iconPrefab.GetComponent<SwordInfoAssetBundle>().mBattle;
					}
					mSwordInfo.SetBattleSwordInfo(member, memberJson, iconPrefab);
					memberSerialDic.Add(int.Parse(memberJson["serial_id"].ToString()), memberIndex);
				}
			}
			if (jsonEnemy["party"] is IDictionary)
			{
				foreach (DictionaryEntry item in (IDictionary)jsonEnemy["party"])
				{
					string entryId = (string)item.Key;
					int memberIndex = int.Parse(entryId) - 1 + 6;
					JsonData memberJson = jsonEnemy["party"][entryId];
					GameObject member = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberIndex];
					member.SetActive(value: true);
					member.GetComponent<MemberStatus>().isEnemy = true;
					// Enemies start flagged as having played the scratch effect, so no scratch
					// effect ever plays for them. ShirahasenCutInStart's pushback for members at 1
					// HP or less also applies to them.
					member.GetComponent<MemberStatus>().hasPlayedDamageScratchEffect = true;
					int type = int.Parse(memberJson["type"].ToString());
					member.GetComponent<MemberStatus>().type = type;
					int swordId = int.Parse(memberJson["sword_id"].ToString());
					member.GetComponent<MemberStatus>().swordId = swordId;
					SwordMaster data = SwordMasterTable.getData(swordId);
					int image_id = data.Image_id;
					string imageIdStr = $"{image_id:000000}";
					if (!isTutorial)
					{
						int horseId = int.Parse(memberJson["horse_id"].ToString());
						string horseIdStr = $"{horseId:00000}";
						if (horseId > 0)
						{
							member.GetComponent<MemberStatus>().mUmaIcon.GetComponent<Image>().sprite = (charaAssets[horseAssetsPath + horseIdStr + "/Sd_Horse_" + horseIdStr + ".png"] as Sprite);
						}
					}
					GameObject iconPrefab = charaAssets[charaAssetsPath + "Icons/" + imageIdStr + ".prefab"] as GameObject;
					if (isExam)
					{
						iconPrefab.GetComponent<SwordInfoAssetBundle>().mInjury = iconPrefab.GetComponent<SwordInfoAssetBundle>().mBattle;
						iconPrefab.GetComponent<SwordInfoAssetBundle>().mSerious = iconPrefab.GetComponent<SwordInfoAssetBundle>().mBattle;
					}
					mSwordInfo.SetBattleSwordInfo(member, memberJson, iconPrefab);
					memberSerialDic.Add(int.Parse(memberJson["serial_id"].ToString()), memberIndex);
				}
			}
		}

		/// <summary>
		/// In the tutorial, member entry waits for the tutorial overlay to close; otherwise the
		/// members enter at once.
		/// </summary>
		public void TutorialCheck1Start()
		{
			GetComponent<Animator>().SetBool("BattleStartFlg", false);
			GetComponent<Animator>().SetBool("TutorialCheck1StartFlg", true);
			if (isTutorial)
			{
				CheckTutorialPrefab.GetComponent<QuestMapManager>().questMapManager.setActive();
				StartCoroutine(TutorialPlayLoop());
			}
			else
			{
				BattleMemberInStart();
			}
		}

		/// <summary>
		/// Polls once per frame, with input enabled, until the overlay stops playing. It then
		/// resumes the melee loop if a second tutorial was pending, or else starts member entry.
		/// </summary>
		public IEnumerator TutorialPlayLoop()
		{
			eventSystem.SetActive(true);
			while (true)
			{
				if (!CheckTutorialPrefab.GetComponent<QuestMapManager>().questMapManager.isPlayingTutorial)
				{
					if (shouldPlayTutorial2)
					{
						shouldPlayTutorial2 = false;
						isPlayedTutorial2 = true;
						this.ShirahasenDamageScratchLoop();
					}
					else
					{
						BattleMemberInStart();
					}
					eventSystem.SetActive(false);
					break;
				}
				yield return null;
			}
		}

		/// <summary>
		/// Decides between the ranged and melee openings. Each ranged flag starts as true and is
		/// only cleared for types that have attacks, so types that are missing count as finished.
		/// </summary>
		public void BattleMemberInStart()
		{
			GetComponent<Animator>().SetBool("BattleMemberInStartFlg", true);
			GetComponent<Animator>().SetBool("BattleStartFlg", false);
			bool hasEnsen = false;
			ensenBowFinished = true;
			ensenGunFinished = true;
			ensenStoneFinished = true;
			if (jsonFirstAtk is IDictionary)
			{
				bool hasBow = EnsenAttackIsEnable("bow");
				bool hasGun = EnsenAttackIsEnable("gun");
				bool hasStone = EnsenAttackIsEnable("stone");
				hasEnsen = (hasBow || hasGun || hasStone);
				if (hasEnsen)
				{
					ensenBowFinished = !hasBow;
					ensenGunFinished = !hasGun;
					ensenStoneFinished = !hasStone;
				}
			}
			// Members must be set up here, after the canvas exists and before their Animators are
			// flagged, since InitMemberStatus decides which slots are active.
			BattleMemberInstance = InstantiatePrefabToCanvas(BattleMemberPrefab);
			BattleMemberInstance.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
			InitMemberStatus();
			for (int i = 0; i < BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP.Length; i++)
			{
				if (BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[i].activeSelf)
				{
					BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[i].GetComponent<Animator>().SetBool("BattleMemberInStartFlg", value: true);
					BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[i].GetComponent<Animator>().SetBool("EnsenInFlg", hasEnsen);
					BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[i].GetComponent<Animator>().SetBool("ShirahasenInFlg", !hasEnsen);
				}
			}
			Sprite image = (!hasEnsen) ? BattleStartInstance.GetComponent<BattleStartCanvas>().ShirahasenText : BattleStartInstance.GetComponent<BattleStartCanvas>().EnsenText;
			BattleStartInstance.GetComponent<BattleStartCanvas>().SelectFormationText.GetComponent<Image>().sprite = image;
			BattleStartInstance.GetComponent<BattleStartCanvas>().SelectFormationText.SetActive(value: true);
			isPlayingEnsenAttack = false;
			isPlayingShirahasenAttack = false;
		}

		/// <summary>
		/// The Animator bool acts as a run-once guard for the cut-in. resetAllFlags clears it so
		/// that the next battle can play again.
		/// </summary>
		public void EnsenCutInStart()
		{
			if (GetComponent<Animator>().GetBool("EnsenCutInStartFlg"))
			{
				return;
			}
			GetComponent<Animator>().SetBool("EnsenCutInStartFlg", true);
			GameObject cutIn = InstantiatePrefabToCanvas(EnsenCutInPrefab);
			cutIn.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
			// Rewinds the ranged-phase cursors and queues before EnsenDamageScratchLoop first
			// runs.
			currentEnsenScratchIndex = -1;
			currentDefScratchIndex = -1;
			shouldPlayResurrectionSerialID = -1;
			shouldPlaySeriousIndex = -1;
			shouldPlaySeriousSerialIDs = null;
			GetComponent<Animator>().SetBool("EnsenDamageScratchLoopFlg", value: false);
		}

		/// <summary>
		/// Plays the next unfinished ranged type and marks it done. Once every type is done and the
		/// damage loop hasn't started, it moves on to EnsenDamageScratchLoop first.
		/// </summary>
		public void EnsenAttackStart()
		{
			if (ensenBowFinished && ensenGunFinished && ensenStoneFinished && !GetComponent<Animator>().GetBool("EnsenDamageScratchLoopFlg"))
			{
				EnsenDamageScratchLoop();
			}
			if (!isPlayingEnsenAttack)
			{
				isPlayingEnsenAttack = true;
				GetComponent<Animator>().SetBool("EnsenAttackStartFlg", true);
				if (jsonFirstAtk is IDictionary)
				{
					bool hasBow = jsonFirstAtk["bow"] is IDictionary;
					bool hasGun = jsonFirstAtk["gun"] is IDictionary;
					bool hasStone = jsonFirstAtk["stone"] is IDictionary;
					string attackType = null;
					string attackFlag = null;
					// Picks the first unfinished type in bow, gun, stone order. When none is left,
					// the else branch below marks all three done.
					if (hasBow && !ensenBowFinished)
					{
						attackType = "bow";
						attackFlag = "ArrowAttackFlg";
					}
					else if (hasGun && !ensenGunFinished)
					{
						attackType = "gun";
						attackFlag = "GunAttackFlg";
					}
					else if (hasStone && !ensenStoneFinished)
					{
						attackType = "stone";
						attackFlag = "StoneAttackFlg";
					}
					if (attackType != null && attackFlag != null)
					{
						bool hasPlayerAttack = jsonFirstAtk[attackType]["player"] is IDictionary && ((ICollection)jsonFirstAtk[attackType]["player"]).Count > 0;
						bool hasEnemyAttack = jsonFirstAtk[attackType]["enemy"] is IDictionary && ((ICollection)jsonFirstAtk[attackType]["enemy"]).Count > 0;
						if (hasPlayerAttack || hasEnemyAttack)
						{
							GameObject ensenAttack = InstantiatePrefabToCanvas(EnsenAttackPrefab);
							ensenAttack.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
							// The canvas's Player part is shown for the enemy side's attack and
							// its Enemy part for the player side's attack. ToNextFlg is set on
							// exactly one part: Player when the enemy attacks, and Enemy only when
							// the player attacks alone.
							ensenAttack.GetComponent<EnsenAttackContentCanvas>().Player.SetActive(hasEnemyAttack);
							ensenAttack.GetComponent<EnsenAttackContentCanvas>().Enemy.SetActive(hasPlayerAttack);
							if (hasEnemyAttack)
							{
								ensenAttack.GetComponent<EnsenAttackContentCanvas>().Player.GetComponent<Animator>().enabled = true;
								ensenAttack.GetComponent<EnsenAttackContentCanvas>().Player.GetComponent<Animator>().SetBool("ToNextFlg", value: true);
								ensenAttack.GetComponent<EnsenAttackContentCanvas>().Player.GetComponent<Animator>().SetBool(attackFlag, value: true);
							}
							if (hasPlayerAttack)
							{
								ensenAttack.GetComponent<EnsenAttackContentCanvas>().Enemy.GetComponent<Animator>().enabled = true;
								ensenAttack.GetComponent<EnsenAttackContentCanvas>().Enemy.GetComponent<Animator>().SetBool("ToNextFlg", hasPlayerAttack && !hasEnemyAttack);
								ensenAttack.GetComponent<EnsenAttackContentCanvas>().Enemy.GetComponent<Animator>().SetBool(attackFlag, value: true);
							}
							// Pass 0 handles the player side's attack entries and pass 1 the enemy
							// side's. A side without attacks is skipped.
							for (int i = 0; i < 2; i++)
							{
								string side = string.Empty;
								if (i == 0 && hasPlayerAttack)
								{
									side = "player";
								}
								else
								{
									if (i != 1 || !hasEnemyAttack)
									{
										continue;
									}
									side = "enemy";
								}
								foreach (DictionaryEntry item in (IDictionary)jsonFirstAtk[attackType][side])
								{
									string entryKey = (string)item.Key;
									JsonData attackJson = jsonFirstAtk[attackType][side][entryKey];
									// The member found by serial_id is the one hit or dodging. A
									// hit schedules damage and shake at 0.3 s and a status refresh
									// at 1.3 s.
									int serialId = int.Parse(attackJson["serial_id"].ToString());
									bool isDodge = bool.Parse(attackJson["is_dodge"].ToString());
									bool hasDef = attackJson["def"].IsArray && attackJson["def"].Count > 0;
									if (hasDef && !isDodge)
									{
										JsonData defJson = attackJson["def"];
										GameObject member = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberSerialDic[serialId]];
										GameObject damagePrefab = DamageNumPrefab;
										SetEvent((UnityAction)delegate
										{
											member.GetComponent<MemberStatus>().PlayDamage(member, defJson, damagePrefab, null, false);
										}, 0.3f);
										if (!member.GetComponent<MemberStatus>().isEnemy)
										{
											member.GetComponent<PlayerPCanvas>().DamageVoiceObject.clip = null;
											if (member.GetComponent<MemberStatus>().isMinorInjury() && !member.GetComponent<MemberStatus>().isInjury())
											{
												if (!member.GetComponent<MemberStatus>().hasPlayedMinorInjuredVoice)
												{
													// Range(-10, 10) splits about evenly: positive picks
													// voice 47, otherwise 48. The voice plays at most
													// once per member and only while minor but not full
													// injury.
													float random = UnityEngine.Random.Range(-10f, 10f);
													int voiceNo = (!(random > 0f)) ? 48 : 47;
													AudioClip clip = (charaAssets[VoicePathUtil.GetVoicePath("Battle", member.GetComponent<MemberStatus>().swordId, voiceNo)] as AudioClip);
													member.GetComponent<PlayerPCanvas>().DamageVoiceObject.clip = clip;
													member.GetComponent<MemberStatus>().hasPlayedMinorInjuredVoice = true;
												}
												else
												{
													member.GetComponent<PlayerPCanvas>().DamageVoiceObject.clip = null;
												}
											}
										}
										SetEvent((UnityAction)delegate
										{
											member.GetComponent<MemberStatus>().mMemberEffectAnimator.SetBool("DamageShakeDelayStartFlg", value: true);
										}, 0.3f);
										SetEvent((UnityAction)delegate
										{
											mSwordInfo.UpdateBattleSwordStatus(member);
										}, 1.3f);
									}
									else if (isDodge)
									{
										GameObject dodgeMember = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberSerialDic[serialId]];
										bool isEnemy = dodgeMember.GetComponent<MemberStatus>().isEnemy;
										dodgeMember.GetComponent<MemberStatus>().mMemberEffectAnimator.SetBool("AvoidDelayStartFlg", value: true);
										dodgeMember.GetComponent<MemberStatus>().mMemberEffectAnimator.SetBool("PlayerAvoidStartFlg", !isEnemy);
										dodgeMember.GetComponent<MemberStatus>().mMemberEffectAnimator.SetBool("EnemyAvoidStartFlg", isEnemy);
									}
								}
							}
						}
						if (attackType == "bow")
						{
							ensenBowFinished = true;
						}
						else if (attackType == "gun")
						{
							ensenGunFinished = true;
						}
						else if (attackType == "stone")
						{
							ensenStoneFinished = true;
						}
					}
					else
					{
						ensenBowFinished = true;
						ensenGunFinished = true;
						ensenStoneFinished = true;
					}
				}
				isPlayingEnsenAttack = false;
			}
		}

		/// <summary>
		/// Plays at most one ranged-phase follow-up per call and returns, in this order: a pending
		/// resurrection, the next party member's scratch or break, the next serious effect. When
		/// nothing is left, it starts the melee cut-in or finishes.
		/// </summary>
		public void EnsenDamageScratchLoop()
		{
			GetComponent<Animator>().SetBool("EnsenDamageScratchLoopFlg", value: true);
			GetComponent<Animator>().SetBool("EnsenAttackStartFlg", value: false);
			if (shouldPlayResurrectionSerialID >= 0)
			{
				GameObject resurrection = InstantiatePrefabToCanvas(ResurrectionPrefab);
				resurrection.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
				resurrection.GetComponent<Animator>().SetBool("EnsenBreakFlg", value: true);
				GameObject member = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberSerialDic[shouldPlayResurrectionSerialID]];
				// Status 6 resurrects in the Injury pose at 1 HP; status 7 in the Battle pose at
				// full HP. The amulet sprite is cleared when fewer than two are set.
				string poseName = (shouldPlayResurrectionStatus != 6) ? "Battle" : "Injury";
				GameObject charaPrefab = charaAssets[AssetPathUtil.GetSwordPrefabPath(member.GetComponent<MemberStatus>().swordId) + "Common/" + poseName + ".prefab"] as GameObject;
				InstantiatePrefabToObject(charaPrefab, resurrection.GetComponent<ResurrectionContentCanvas>().BackChara);
				InstantiatePrefabToObject(charaPrefab, resurrection.GetComponent<ResurrectionContentCanvas>().Chara);
				GameObject blackChara = InstantiatePrefabToObject(charaPrefab, resurrection.GetComponent<ResurrectionContentCanvas>().CharaBlack);
				blackChara.GetComponent<Image>().color = new Color(0f, 0f, 0f);
				Sprite[] amuletSprite = resurrection.GetComponent<ResurrectionContentCanvas>().AmuletSprite;
				resurrection.GetComponent<ResurrectionContentCanvas>().Amulet.GetComponent<Image>().sprite = ((amuletSprite.Length <= 1) ? null : amuletSprite[(shouldPlayResurrectionStatus != 6) ? 1 : 0]);
				resurrection.GetComponent<ResurrectionContentCanvas>().RotateAmulet.GetComponent<Image>().sprite = resurrection.GetComponent<ResurrectionContentCanvas>().RotateAmuletSprite[(shouldPlayResurrectionStatus != 6) ? 1 : 0];
				resurrection.GetComponent<Animator>().SetBool("ResurrectionStartFlg", value: true);
				shouldPlayResurrectionSerialID = -1;
				member.GetComponent<MemberStatus>().mHp = ((shouldPlayResurrectionStatus != 6) ? member.GetComponent<MemberStatus>().mMaxHp : 1);
				SetEvent((UnityAction)delegate
				{
					mSwordInfo.UpdateBattleSwordStatus(member);
				}, 1f);
			}
			else
			{
				JsonData partyJson = jsonFirstAtk["party"];
				// order counts party entries in iteration order. It is compared with
				// currentEnsenScratchIndex so that a member already handled is not picked again.
				int order = -1;
				if (partyJson is IDictionary)
				{
					foreach (DictionaryEntry item in (IDictionary)partyJson)
					{
						order++;
						string entryId = (string)item.Key;
						JsonData memberJson = partyJson[entryId];
						int memberStatus = int.Parse(memberJson["status"].ToString());
						int memberIndex = int.Parse(entryId) - 1;
						memberIndex = ((memberIndex <= 0) ? 0 : memberIndex);
						if (memberIndex >= currentEnsenScratchIndex || memberStatus >= 2)
						{
							GameObject member = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberIndex];
							int serialID = member.GetComponent<MemberStatus>().serialID;
							bool isDamageEffect = bool.Parse(memberJson["is_damage_effect"].ToString());
							if (!isDamageEffect && memberStatus < 2)
							{
								continue;
							}
							bool isScratch = memberStatus == 2 || memberStatus == 3 || memberStatus == 4;
							bool isBreak = memberStatus == 5 || memberStatus == 6 || memberStatus == 7;
							// A break with status 6 or 7 leaves its serial pending, so the
							// resurrection plays on the call after the break effect returns.
							shouldPlayResurrectionSerialID = ((memberStatus != 6 && memberStatus != 7) ? (-1) : serialID);
							shouldPlayResurrectionStatus = ((memberStatus != 6 && memberStatus != 7) ? (-1) : memberStatus);
							bool isEnemy = member.GetComponent<MemberStatus>().isEnemy;
							int swordId = member.GetComponent<MemberStatus>().swordId;
							if (!isEnemy && currentEnsenScratchIndex < order && isScratch && isDamageEffect && !member.GetComponent<MemberStatus>().hasPlayedDamageScratchEffect)
							{
								currentEnsenScratchIndex = order;
								member.GetComponent<MemberStatus>().hasPlayedDamageScratchEffect = true;
								GameObject scratch = InstantiatePrefabToCanvas(DamageScratchPrefab);
								member.GetComponent<MemberStatus>().hasPlayedDamageScratchEffect = true;
								scratch.GetComponent<DamageScratchContentCanvas>().DamageVoiceObject.clip = (charaAssets[VoicePathUtil.GetVoicePath("Battle", member.GetComponent<MemberStatus>().swordId, 49)] as AudioClip);
								GameObject battleChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(member.GetComponent<MemberStatus>().swordId) + "Common/Battle.prefab"] as GameObject;
								GameObject injuryChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(member.GetComponent<MemberStatus>().swordId) + "Common/Injury.prefab"] as GameObject;
								InstantiatePrefabToObject(battleChara, scratch.GetComponent<DamageScratchContentCanvas>().Chara);
								InstantiatePrefabToObject(injuryChara, scratch.GetComponent<DamageScratchContentCanvas>().CharaDamage);
								GameObject redChara = InstantiatePrefabToObject(injuryChara, scratch.GetComponent<DamageScratchContentCanvas>().CharaDamageRed);
								redChara.GetComponent<Image>().color = new Color(102f, 0f, 0f);
								scratch.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
								scratch.GetComponent<Animator>().SetBool("EnsenDamageScratchFlg", value: true);
								// Status 2 sets SlanderFlg, and 3 or 4 set SeriousFlg, on the
								// scratch animation.
								scratch.GetComponent<Animator>().SetBool("SlanderFlg", memberStatus == 2);
								scratch.GetComponent<Animator>().SetBool("SeriousFlg", memberStatus == 3 || memberStatus == 4);
								return;
							}
							if (!isEnemy && currentEnsenScratchIndex < order && isBreak)
							{
								currentEnsenScratchIndex = order;
								member.GetComponent<MemberStatus>().hasPlayedDamageScratchEffect = true;
								GameObject breakSword = InstantiatePrefabToCanvas(BreakSwordPrefab);
								breakSword.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
								breakSword.GetComponent<Animator>().SetBool("EnsenBreakFlg", value: true);
								string swordIdStr = $"{swordId:000000}";
								Texture2D texture = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordId) + "Talk/" + swordIdStr + "_Break.png"] as Sprite).texture;
								breakSword.GetComponent<BreakSword>().InitWithTexture(texture);
								breakSword.GetComponent<BreakSwordCanvas>().BreakVoiceObject.clip = (charaAssets[VoicePathUtil.GetVoicePath("Battle", member.GetComponent<MemberStatus>().swordId, 50)] as AudioClip);
								return;
							}
						}
					}
				}
				// The serious queue is built once from first_atk.serious, then drained one effect
				// per call.
				if (shouldPlaySeriousIndex < 0)
				{
					bool hasSerious = jsonFirstAtk["serious"].IsArray && jsonFirstAtk["serious"].Count > 0;
					if (hasSerious)
					{
						int seriousCount = jsonFirstAtk["serious"].Count;
						shouldPlaySeriousSerialIDs = new int[seriousCount];
						shouldPlaySeriousIndex = 0;
						for (int i = 0; i < jsonFirstAtk["serious"].Count; i++)
						{
							shouldPlaySeriousSerialIDs[i] = int.Parse(jsonFirstAtk["serious"][i].ToString());
						}
					}
					else
					{
						shouldPlaySeriousIndex = -1;
						shouldPlaySeriousSerialIDs = null;
					}
				}
				if (shouldPlaySeriousIndex >= 0 && shouldPlaySeriousSerialIDs != null)
				{
					if (shouldPlaySeriousIndex < shouldPlaySeriousSerialIDs.Length)
					{
						int serialId = shouldPlaySeriousSerialIDs[shouldPlaySeriousIndex];
						GameObject seriousEffect = InstantiatePrefabToCanvas(SeriousPrefab);
						seriousEffect.GetComponent<Animator>().SetBool("EnsenSeriousFlg", value: true);
						GameObject seriousMember = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberSerialDic[serialId]];
						seriousMember.GetComponent<MemberStatus>().isSerious = true;
						SetEvent((UnityAction)delegate
						{
							mSwordInfo.UpdateBattleSwordStatus(seriousMember);
						}, 3f);
						seriousEffect.GetComponent<SeriouslyDeadlyCanvas>().SeriouslyVoiceObject.clip = (charaAssets[VoicePathUtil.GetVoicePath("Battle", seriousMember.GetComponent<MemberStatus>().swordId, 46)] as AudioClip);
						GameObject seriousChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(seriousMember.GetComponent<MemberStatus>().swordId) + "Common/Serious.prefab"] as GameObject;
						GameObject seriousBigChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(seriousMember.GetComponent<MemberStatus>().swordId) + "Common/Serious.prefab"] as GameObject;
						GameObject seriousBlackChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(seriousMember.GetComponent<MemberStatus>().swordId) + "Common/Serious.prefab"] as GameObject;
						GameObject seriousGlowChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(seriousMember.GetComponent<MemberStatus>().swordId) + "Common/SeriousGlow.prefab"] as GameObject;
						InstantiatePrefabToObject(seriousChara, seriousEffect.GetComponent<SeriouslyDeadlyCanvas>().Serious);
						InstantiatePrefabToObject(seriousBigChara, seriousEffect.GetComponent<SeriouslyDeadlyCanvas>().SeriousBig);
						GameObject blackChara = InstantiatePrefabToObject(seriousBlackChara, seriousEffect.GetComponent<SeriouslyDeadlyCanvas>().SeriousBlack);
						blackChara.GetComponent<Image>().color = new Color(0f, 0f, 0f);
						InstantiatePrefabToObject(seriousGlowChara, seriousEffect.GetComponent<SeriouslyDeadlyCanvas>().SeriousGlow);
						seriousEffect.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
						shouldPlaySeriousIndex++;
						return;
					}
					shouldPlaySeriousIndex = -1;
					shouldPlaySeriousSerialIDs = null;
				}
				// A battle with no melee array goes straight to the finish.
				if (jsonBattle.IsArray)
				{
					if (!GetComponent<Animator>().GetBool("ShirahasenCutInStartFlg"))
					{
						ShirahasenCutInStart();
					}
					return;
				}
				FinishStart();
			}
		}

		/// <summary>
		/// Run-once start of melee. Members at 1 HP or less that have had a scratch or break effect
		/// (enemies always count) are knocked back by -10 after 0.1 s with their Animator off,
		/// except in practice. Other active members are fixed in place.
		/// </summary>
		public void ShirahasenCutInStart()
		{
			if (GetComponent<Animator>().GetBool("ShirahasenCutInStartFlg"))
			{
				return;
			}
			GetComponent<Animator>().SetBool("ShirahasenCutInStartFlg", true);
			GameObject shirahasen = InstantiatePrefabToCanvas(ShirahasenPrefab);
			shirahasen.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
			for (int i = 0; i < BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP.Length; i++)
			{
				if (BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[i].GetComponent<MemberStatus>().mHp <= 1 && BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[i].GetComponent<MemberStatus>().hasPlayedDamageScratchEffect && !isPractice)
				{
					BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[i].GetComponent<Animator>().enabled = false;
					int backPos = -10;
					GameObject memberD = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[i];
					SetEvent((UnityAction)delegate
					{
						memberD.GetComponent<MemberStatus>().PlayBackward(memberD, backPos);
					}, 0.1f);
				}
				else if (BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[i].activeSelf)
				{
					BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[i].GetComponent<Animator>().SetBool("EnsenInFixFlg", value: true);
				}
			}
			Sprite image = BattleStartInstance.GetComponent<BattleStartCanvas>().ShirahasenText;
			BattleStartInstance.GetComponent<BattleStartCanvas>().SelectFormationText.GetComponent<Image>().sprite = image;
			// Rewinds every cursor and queue so that melee starts at turn 0 with nothing pending
			// from the ranged phase.
			currentTurnNum = -1;
			currentEnsenScratchIndex = -1;
			currentDefScratchIndex = -1;
			currentDefIndex = -1;
			shouldPlayResurrectionSerialID = -1;
			shouldPlaySeriousIndex = -1;
			shouldPlaySeriousSerialIDs = null;
		}

		/// <summary>
		/// Advances to the next turn and starts its attack. An empty turn array finishes at once,
		/// and a non-array does nothing.
		/// </summary>
		public void MemberAttackStart()
		{
			GetComponent<Animator>().SetBool("ShirahasenDamageScratchLoopFlg", value: false);
			GetComponent<Animator>().SetBool("MemberAttackStartFlg", value: true);
			GetComponent<Animator>().SetBool("MemberAttackLoopFlg", value: false);
			jsonCurrentTurn = null;
			if (jsonBattle.IsArray)
			{
				if (jsonBattle.Count < 1)
				{
					FinishStart();
				}
				else
				{
					if (currentTurnNum < jsonBattle.Count)
					{
						currentTurnNum++;
					}
					// currentTurnNum goes from -1 to 0 on the first call. MemberAttackLoop only
					// calls back here while the cursor is below the last index.
					jsonCurrentTurn = jsonBattle[currentTurnNum];
					AttackerStart();
				}
			}
		}

		/// <summary>
		/// Builds the attacker cut-in (a two-sword canvas or the single attacker plus its attack
		/// effect). It then schedules damage, status refresh and pushback for each defender and
		/// picks the attack voice. The guard ignores repeat calls until ShirahasenDamageScratchLoop
		/// clears it.
		/// </summary>
		public void AttackerStart()
		{
			if (!isPlayingShirahasenAttack)
			{
				isPlayingShirahasenAttack = true;
				damageNumPrefabList = new List<GameObject>();
				GetComponent<Animator>().SetBool("AttackerStartFlg", value: true);
				int attackerSerialId = int.Parse(jsonCurrentTurn["atk"].ToString());
				string doubleStr = string.Empty;
				if (Tutorial.Tutorial.isCompelte((uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_REPAIR_START))
				{
					doubleStr = jsonCurrentTurn["double"].ToString();
				}
				int doubleSerialId = (!(doubleStr == string.Empty)) ? int.Parse(jsonCurrentTurn["double"].ToString()) : 0;
				shouldPlayTwoSwordAttackSerialID = ((doubleSerialId <= 0) ? 0 : doubleSerialId);
				bool isTwoSwordAttack = doubleSerialId > 0;
				GameObject attacker = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberSerialDic[attackerSerialId]];
				int dir = (!attacker.GetComponent<MemberStatus>().isEnemy) ? 1 : 0;
				bool isPlayerSide = dir != 0;
				int type = attacker.GetComponent<MemberStatus>().type;
				GameObject attackerCanvas = null;
				if (shouldPlayTwoSwordAttackSerialID > 0)
				{
					GameObject partner = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberSerialDic[shouldPlayTwoSwordAttackSerialID]];
					GameObject twoSword = InstantiatePrefabToCanvas(TwoSwordAttackPrefab);
					twoSword.GetComponent<TwoSwordAttackCanvas>().LeftCharVoiceObject.clip = (charaAssets[VoicePathUtil.GetVoicePath("Battle", attacker.GetComponent<MemberStatus>().swordId, 900)] as AudioClip);
					twoSword.GetComponent<TwoSwordAttackCanvas>().RightCharVoiceObject.clip = (charaAssets[VoicePathUtil.GetVoicePath("Battle", partner.GetComponent<MemberStatus>().swordId, 900)] as AudioClip);
					twoSword.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
					// The pose prefers Serious, then Injury, then Battle. Two-sword puts the
					// attacker on the left and the partner on the right, each with voice 900.
					string attackerPose = (!attacker.GetComponent<MemberStatus>().isSerious) ? ((!attacker.GetComponent<MemberStatus>().isInjury()) ? "Battle" : "Injury") : "Serious";
					string partnerPose = (!partner.GetComponent<MemberStatus>().isSerious) ? ((!partner.GetComponent<MemberStatus>().isInjury()) ? "Battle" : "Injury") : "Serious";
					GameObject leftChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(attacker.GetComponent<MemberStatus>().swordId) + "Battle/TwoSwordAttack/" + attackerPose + ".prefab"] as GameObject;
					GameObject leftBigChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(attacker.GetComponent<MemberStatus>().swordId) + "Battle/TwoSwordAttack/" + attackerPose + "Big.prefab"] as GameObject;
					GameObject leftBigWhiteChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(attacker.GetComponent<MemberStatus>().swordId) + "Battle/TwoSwordAttack/" + attackerPose + "BigWhite.prefab"] as GameObject;
					GameObject rightChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(partner.GetComponent<MemberStatus>().swordId) + "Battle/TwoSwordAttack/" + partnerPose + ".prefab"] as GameObject;
					GameObject rightBigChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(partner.GetComponent<MemberStatus>().swordId) + "Battle/TwoSwordAttack/" + partnerPose + "Big.prefab"] as GameObject;
					GameObject rightBigWhiteChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(partner.GetComponent<MemberStatus>().swordId) + "Battle/TwoSwordAttack/" + partnerPose + "BigWhite.prefab"] as GameObject;
					InstantiatePrefabToObject(leftChara, twoSword.GetComponent<TwoSwordAttackCanvas>().LeftCutinSecondChar);
					InstantiatePrefabToObject(leftBigChara, twoSword.GetComponent<TwoSwordAttackCanvas>().LeftCharBig);
					InstantiatePrefabToObject(leftBigWhiteChara, twoSword.GetComponent<TwoSwordAttackCanvas>().LeftCharBigWhite);
					InstantiatePrefabToObject(rightChara, twoSword.GetComponent<TwoSwordAttackCanvas>().RightCutinSecondChar);
					InstantiatePrefabToObject(rightBigChara, twoSword.GetComponent<TwoSwordAttackCanvas>().RightCharBig);
					InstantiatePrefabToObject(rightBigWhiteChara, twoSword.GetComponent<TwoSwordAttackCanvas>().RightCharBigWhite);
				}
				else
				{
					attackerCanvas = InstantiatePrefabToCanvas(AttackerPrefab);
					attackerCanvas.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
					string pose = (!attacker.GetComponent<MemberStatus>().isSerious) ? ((!attacker.GetComponent<MemberStatus>().isInjury()) ? "Battle" : "Injury") : "Serious";
					// Ids of 100000 and above always use the Battle pose and load by Image_id,
					// matching what InitBattle loaded for them.
					pose = ((attacker.GetComponent<MemberStatus>().swordId >= 100000) ? "Battle" : pose);
					int swordId = attacker.GetComponent<MemberStatus>().swordId;
					int image_id = SwordMasterTable.getData(swordId).Image_id;
					GameObject charaPrefab = charaAssets[AssetPathUtil.GetSwordPrefabPath(image_id) + "Common/" + pose + ".prefab"] as GameObject;
					InstantiatePrefabToObject(charaPrefab, (!isPlayerSide) ? attackerCanvas.GetComponent<AttackerContentCanvas>().EnemyChar : attackerCanvas.GetComponent<AttackerContentCanvas>().PlayerChar);
					attackerCanvas.GetComponent<AttackerContentCanvas>().Player.SetActive(isPlayerSide);
					attackerCanvas.GetComponent<AttackerContentCanvas>().Enemy.SetActive(!isPlayerSide);
					if (isPlayerSide)
					{
						attackerCanvas.GetComponent<AttackerContentCanvas>().Player.GetComponent<Animator>().enabled = true;
					}
					else
					{
						attackerCanvas.GetComponent<AttackerContentCanvas>().Enemy.GetComponent<Animator>().enabled = true;
					}
					GameObject attackEffect = InstantiatePrefabToCanvas(AttackEffectPrefab);
					bool hasDef = jsonCurrentTurn["def"].IsArray && jsonCurrentTurn["def"].Count > 0;
					bool hasCritical = false;
					if (hasDef)
					{
						hasCritical = false;
						for (int i = 0; i < jsonCurrentTurn["def"].Count; i++)
						{
							JsonData defJson = jsonCurrentTurn["def"][i];
							bool isCritical = int.Parse(defJson["critical"].ToString()) > 0;
							hasCritical = (isCritical ? true : hasCritical);
						}
					}
					// On a critical hit, the first child's sound is cleared on PlayerEffect,
					// whichever side attacks.
					if (hasCritical)
					{
						attackEffect.GetComponent<AttackEffectContentCanvas>().PlayerEffect.transform.GetChild(0).GetComponent<AnimationSound>().clip = null;
					}
					attackEffect.GetComponent<AttackEffectContentCanvas>().PlayerEffect.SetActive(isPlayerSide);
					attackEffect.GetComponent<AttackEffectContentCanvas>().EnemyEffect.SetActive(!isPlayerSide);
					if (isPlayerSide)
					{
						attackEffect.GetComponent<AttackEffectContentCanvas>().PlayerEffect.GetComponent<Animator>().enabled = true;
						attackEffect.GetComponent<AttackEffectContentCanvas>().PlayerEffect.GetComponent<Animator>().SetInteger("AtkType", type);
					}
					else
					{
						attackEffect.GetComponent<AttackEffectContentCanvas>().EnemyEffect.GetComponent<Animator>().enabled = true;
						attackEffect.GetComponent<AttackEffectContentCanvas>().EnemyEffect.GetComponent<Animator>().SetInteger("AtkType", type);
					}
				}
				attacker.GetComponent<MemberStatus>().PlayForward(attacker);
				bool hasDefenders = jsonCurrentTurn["def"].IsArray && jsonCurrentTurn["def"].Count > 0;
				if (!hasDefenders)
				{
					return;
				}
				bool hasCriticalHit = false;
				for (int j = 0; j < jsonCurrentTurn["def"].Count; j++)
				{
					JsonData defJson = jsonCurrentTurn["def"][j];
					int serialId = int.Parse(defJson["serial_id"].ToString());
					// Defenders with no damage entries get no damage, voice or refresh.
					bool hasDamage = defJson["damage"].IsArray && defJson["damage"].Count > 0;
					if (!hasDamage)
					{
						continue;
					}
					GameObject member = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberSerialDic[serialId]];
					if (!member.GetComponent<MemberStatus>().isEnemy)
					{
						member.GetComponent<PlayerPCanvas>().DamageVoiceObject.clip = null;
					}
					bool isCritical = int.Parse(defJson["critical"].ToString()) > 0;
					hasCriticalHit = (isCritical ? true : hasCriticalHit);
					if (isTwoSwordAttack)
					{
						GameObject damagePrefab = DamageNumPrefab;
						bool hasSoldierDamage = false;
						// Any positive soldier1–soldier3 value in any damage entry switches the
						// two-sword hit animation from the player variant to the Tosou variant.
						for (int k = 0; k < defJson["damage"].Count; k++)
						{
							JsonData damageJson = defJson["damage"][k];
							for (int l = 0; l < 3; l++)
							{
								int soldierDamage = int.Parse(damageJson["soldier" + (l + 1)].ToString());
								if (soldierDamage > 0)
								{
									hasSoldierDamage = true;
								}
							}
						}
						GameObject effectPrefab = (!member.GetComponent<MemberStatus>().isEnemy) ? PlayerDamageEffectPrefab : EnemyDamageEffectPrefab;
						string stateName = (!hasSoldierDamage) ? "TwoSwordPlayerAttackFlg" : "TwoSwordTosouAttackFlg";
						member.GetComponent<MemberStatus>().PlayDamage(member, defJson["damage"], damagePrefab, effectPrefab, isTwoSwordAttack: true);
						member.GetComponent<MemberStatus>().mMemberEffectAnimator.SetBool(stateName, value: true);
						member.GetComponent<MemberStatus>().mMemberEffectAnimator.SetBool("TwoSwordAttackStartFlg", value: true);
					}
					else
					{
						GameObject damagePrefab = (!isCritical) ? DamageNumPrefab : CriticalNumPrefab;
						GameObject effectPrefab = (!member.GetComponent<MemberStatus>().isEnemy) ? PlayerDamageEffectPrefab : EnemyDamageEffectPrefab;
						// The shake is chosen from the HP held before PlayDamage is applied for
						// this hit.
						if (member.GetComponent<MemberStatus>().mHp > 0)
						{
							member.GetComponent<MemberStatus>().mMemberEffectAnimator.SetBool("DamageShakeDelayStartFlg", value: true);
						}
						member.GetComponent<MemberStatus>().PlayDamage(member, defJson["damage"], damagePrefab, effectPrefab, isTwoSwordAttack: false);
						if (!member.GetComponent<MemberStatus>().isEnemy && member.GetComponent<MemberStatus>().isMinorInjury() && !member.GetComponent<MemberStatus>().isInjury())
						{
							if (!member.GetComponent<MemberStatus>().hasPlayedMinorInjuredVoice)
							{
								float random = UnityEngine.Random.Range(-10f, 10f);
								member.GetComponent<PlayerPCanvas>().DamageVoiceObject.clip = ((!(random > 0f)) ? (charaAssets[VoicePathUtil.GetVoicePath("Battle", member.GetComponent<MemberStatus>().swordId, 48)] as AudioClip) : (charaAssets[VoicePathUtil.GetVoicePath("Battle", member.GetComponent<MemberStatus>().swordId, 47)] as AudioClip));
								member.GetComponent<MemberStatus>().hasPlayedMinorInjuredVoice = true;
							}
							else
							{
								member.GetComponent<PlayerPCanvas>().DamageVoiceObject.clip = null;
							}
						}
					}
					// The status refresh waits 0.9 s for a normal hit and 4.6 s for a two-sword
					// attack. The pushback uses 0.97 s and 4.6 s.
					float time = (!isTwoSwordAttack) ? 0.9f : 4.6f;
					SetEvent((UnityAction)delegate
					{
						mSwordInfo.UpdateBattleSwordStatus(member);
					}, time);
				}
				for (int m = 0; m < 2; m++)
				{
					string key = (m != 0) ? "enemy" : "player";
					int serialOffset = (m != 0) ? 6 : 0;
					for (int n = 0; n < jsonCurrentTurn[key].Count; n++)
					{
						GameObject member = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[n + serialOffset];
						// Each side's map is keyed "1".."n" by slot. For example, enemy {"2": -10}
						// moves slot 7 by -10, and zero values are skipped.
						int backPos = int.Parse(jsonCurrentTurn[key][(n + 1).ToString()].ToString());
						if (backPos != 0)
						{
							float backTime = (!isTwoSwordAttack) ? 0.97f : 4.6f;
							SetEvent((UnityAction)delegate
							{
								member.GetComponent<MemberStatus>().PlayBackward(member, backPos);
							}, backTime);
						}
					}
				}
				// All three voice objects start disabled, so at most one is enabled below.
				// Two-sword turns have no attacker canvas and no voice here.
				if (attackerCanvas != null)
				{
					attackerCanvas.GetComponent<AttackerContentCanvas>().NormalVoicePatternA.gameObject.SetActive(value: false);
					attackerCanvas.GetComponent<AttackerContentCanvas>().NormalVoicePatternB.gameObject.SetActive(value: false);
					attackerCanvas.GetComponent<AttackerContentCanvas>().CriticalVoice.gameObject.SetActive(value: false);
				}
				// A critical hit by a player member spawns the critical effect and uses voice 45.
				// Otherwise voice 43 or 44 is chosen at random, with ids of 100000 and above left
				// silent.
				if (hasCriticalHit)
				{
					if (!attacker.GetComponent<MemberStatus>().isEnemy)
					{
						InstantiatePrefabToCanvas(CriticalAttackPrefab);
						attacker.GetComponent<MemberStatus>().hasPlayedCriticalEffect = true;
					}
					if (attackerCanvas != null && attacker.GetComponent<MemberStatus>().swordId < 100000 && !attacker.GetComponent<MemberStatus>().isEnemy)
					{
						attackerCanvas.GetComponent<AttackerContentCanvas>().CriticalVoice.clip = (charaAssets[VoicePathUtil.GetVoicePath("Battle", attacker.GetComponent<MemberStatus>().swordId, 45)] as AudioClip);
						attackerCanvas.GetComponent<AttackerContentCanvas>().CriticalVoice.gameObject.SetActive(value: true);
					}
				}
				else if (attackerCanvas != null && attacker.GetComponent<MemberStatus>().swordId < 100000 && !attacker.GetComponent<MemberStatus>().isEnemy)
				{
					float random = UnityEngine.Random.Range(-10f, 10f);
					if (random > 0f)
					{
						attackerCanvas.GetComponent<AttackerContentCanvas>().NormalVoicePatternA.clip = (charaAssets[VoicePathUtil.GetVoicePath("Battle", attacker.GetComponent<MemberStatus>().swordId, 43)] as AudioClip);
						attackerCanvas.GetComponent<AttackerContentCanvas>().NormalVoicePatternA.gameObject.SetActive(value: true);
					}
					else
					{
						attackerCanvas.GetComponent<AttackerContentCanvas>().NormalVoicePatternB.clip = (charaAssets[VoicePathUtil.GetVoicePath("Battle", attacker.GetComponent<MemberStatus>().swordId, 44)] as AudioClip);
						attackerCanvas.GetComponent<AttackerContentCanvas>().NormalVoicePatternB.gameObject.SetActive(value: true);
					}
				}
				// Rewinds the per-turn cursors and queues for ShirahasenDamageScratchLoop. A turn
				// without defenders returns earlier and skips this reset.
				currentDefIndex = -1;
				currentDefScratchIndex = -1;
				shouldPlayResurrectionSerialID = -1;
				shouldPlaySeriousIndex = -1;
				shouldPlaySeriousSerialIDs = null;
				shouldPlayOneOnOne = false;
				shouldPlayTutorial2 = false;
			}
		}

		/// <summary>
		/// Plays at most one melee follow-up per call: the tutorial pause, a pending resurrection,
		/// the next queued serious, a one-on-one, or the next defender's scratch or break. It then
		/// calls itself again to drain queued work, or moves on to MemberAttackLoop. An optional
		/// animator/object pair from the caller is stopped and destroyed first.
		/// </summary>
		public void ShirahasenDamageScratchLoop(Animator animator = null, GameObject obj = null)
		{
			isPlayingShirahasenAttack = false;
			GetComponent<Animator>().SetBool("ShirahasenDamageScratchLoopFlg", value: true);
			GetComponent<Animator>().SetBool("AttackerStartFlg", value: false);
			GetComponent<Animator>().SetBool("MemberAttackStartFlg", value: false);
			if (obj != null)
			{
				animator.enabled = false;
				UnityEngine.Object.Destroy(obj);
			}
			// Tutorial pause: TutorialPlayLoop later calls back here with isPlayedTutorial2 set.
			if (isTutorial && shouldPlayTutorial2)
			{
				CheckTutorialPrefab.GetComponent<QuestMapManager>().questMapManager.setActive();
				StartCoroutine(TutorialPlayLoop());
				return;
			}
			if (shouldPlayResurrectionSerialID >= 0)
			{
				GameObject resurrection = InstantiatePrefabToCanvas(ResurrectionPrefab);
				resurrection.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
				GameObject member = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberSerialDic[shouldPlayResurrectionSerialID]];
				string poseName = (shouldPlayResurrectionStatus != 6) ? "Battle" : "Injury";
				GameObject charaPrefab = charaAssets[AssetPathUtil.GetSwordPrefabPath(member.GetComponent<MemberStatus>().swordId) + "Common/" + poseName + ".prefab"] as GameObject;
				InstantiatePrefabToObject(charaPrefab, resurrection.GetComponent<ResurrectionContentCanvas>().BackChara);
				InstantiatePrefabToObject(charaPrefab, resurrection.GetComponent<ResurrectionContentCanvas>().Chara);
				GameObject blackChara = InstantiatePrefabToObject(charaPrefab, resurrection.GetComponent<ResurrectionContentCanvas>().CharaBlack);
				blackChara.GetComponent<Image>().color = new Color(0f, 0f, 0f);
				Sprite[] amuletSprite = resurrection.GetComponent<ResurrectionContentCanvas>().AmuletSprite;
				resurrection.GetComponent<ResurrectionContentCanvas>().Amulet.GetComponent<Image>().sprite = ((amuletSprite.Length <= 1) ? null : amuletSprite[(shouldPlayResurrectionStatus != 6) ? 1 : 0]);
				resurrection.GetComponent<ResurrectionContentCanvas>().RotateAmulet.GetComponent<Image>().sprite = resurrection.GetComponent<ResurrectionContentCanvas>().RotateAmuletSprite[(shouldPlayResurrectionStatus != 6) ? 1 : 0];
				resurrection.GetComponent<Animator>().SetBool("ResurrectionStartFlg", value: true);
				shouldPlayResurrectionSerialID = -1;
				member.GetComponent<MemberStatus>().mHp = ((shouldPlayResurrectionStatus != 6) ? member.GetComponent<MemberStatus>().mMaxHp : 1);
				SetEvent((UnityAction)delegate
				{
					mSwordInfo.UpdateBattleSwordStatus(member);
				}, 1f);
				return;
			}
			if (shouldPlaySeriousIndex >= 0 && shouldPlaySeriousSerialIDs != null)
			{
				if (shouldPlaySeriousIndex < shouldPlaySeriousSerialIDs.Length)
				{
					int serialId = shouldPlaySeriousSerialIDs[shouldPlaySeriousIndex];
					GameObject seriousEffect = InstantiatePrefabToCanvas(SeriousPrefab);
					GameObject member = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberSerialDic[serialId]];
					member.GetComponent<MemberStatus>().isSerious = true;
					SetEvent((UnityAction)delegate
					{
						mSwordInfo.UpdateBattleSwordStatus(member);
					}, 3f);
					seriousEffect.GetComponent<SeriouslyDeadlyCanvas>().SeriouslyVoiceObject.clip = (charaAssets[VoicePathUtil.GetVoicePath("Battle", member.GetComponent<MemberStatus>().swordId, 46)] as AudioClip);
					GameObject seriousChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(member.GetComponent<MemberStatus>().swordId) + "Common/Serious.prefab"] as GameObject;
					GameObject seriousBigChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(member.GetComponent<MemberStatus>().swordId) + "Common/Serious.prefab"] as GameObject;
					GameObject seriousBlackChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(member.GetComponent<MemberStatus>().swordId) + "Common/Serious.prefab"] as GameObject;
					GameObject seriousGlowChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(member.GetComponent<MemberStatus>().swordId) + "Common/SeriousGlow.prefab"] as GameObject;
					InstantiatePrefabToObject(seriousChara, seriousEffect.GetComponent<SeriouslyDeadlyCanvas>().Serious);
					InstantiatePrefabToObject(seriousBigChara, seriousEffect.GetComponent<SeriouslyDeadlyCanvas>().SeriousBig);
					GameObject blackChara = InstantiatePrefabToObject(seriousBlackChara, seriousEffect.GetComponent<SeriouslyDeadlyCanvas>().SeriousBlack);
					blackChara.GetComponent<Image>().color = new Color(0f, 0f, 0f);
					InstantiatePrefabToObject(seriousGlowChara, seriousEffect.GetComponent<SeriouslyDeadlyCanvas>().SeriousGlow);
					seriousEffect.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
					shouldPlaySeriousIndex++;
					if (isTutorial && !isPlayedTutorial2)
					{
						shouldPlayTutorial2 = true;
					}
					return;
				}
				shouldPlaySeriousSerialIDs = null;
				shouldPlaySeriousIndex = -1;
			}
			if (shouldPlayOneOnOne && OneOnOnePrefab != null)
			{
				int playerSerialId = -1;
				int enemySerialId = -1;
				oneOnOneResult = 0;
				if (jsonOneOnOne is IDictionary)
				{
					int.TryParse(jsonOneOnOne["player"].ToString(), out playerSerialId);
					int.TryParse(jsonOneOnOne["enemy"].ToString(), out enemySerialId);
					int.TryParse(jsonOneOnOne["result"].ToString(), out oneOnOneResult);
				}
				// Missing one-on-one serials end the battle. A failed parse gives 0, not a
				// negative value, so it does not take this branch.
				if (playerSerialId < 0 || enemySerialId < 0)
				{
					FinishStart();
					return;
				}
				GameObject playerMember = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberSerialDic[playerSerialId]];
				GameObject enemyMember = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberSerialDic[enemySerialId]];
				string playerPose = (!playerMember.GetComponent<MemberStatus>().isInjury()) ? "Battle" : "Injury";
				string enemyPose = (!enemyMember.GetComponent<MemberStatus>().isInjury()) ? "Battle" : "Injury";
				enemyPose = ((enemyMember.GetComponent<MemberStatus>().swordId >= 100000) ? "Battle" : enemyPose);
				GameObject playerChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(playerMember.GetComponent<MemberStatus>().swordId) + "Common/" + playerPose + ".prefab"] as GameObject;
				// Ids of 100000 and above use their Image_id path and take the cut-in sprite from
				// their Cutin prefab's Image instead of a Talk png.
				int enemyPathId = (enemyMember.GetComponent<MemberStatus>().swordId >= 100000) ? SwordMasterTable.getData(enemyMember.GetComponent<MemberStatus>().swordId).Image_id : enemyMember.GetComponent<MemberStatus>().swordId;
				GameObject enemyChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(enemyPathId) + "Common/" + enemyPose + ".prefab"] as GameObject;
				string playerIdStr = $"{playerMember.GetComponent<MemberStatus>().swordId:000000}";
				string enemyIdStr = $"{enemyMember.GetComponent<MemberStatus>().swordId:000000}";
				Sprite playerCutin = charaAssets[AssetPathUtil.GetSwordSpritePath(playerMember.GetComponent<MemberStatus>().swordId) + "Talk/" + playerIdStr + "_Cutin.png"] as Sprite;
				Sprite enemyCutin = (enemyMember.GetComponent<MemberStatus>().swordId >= 100000) ? (charaAssets[AssetPathUtil.GetSwordPrefabPath(enemyPathId) + "Common/Cutin.prefab"] as GameObject).GetComponent<Image>().sprite : (charaAssets[AssetPathUtil.GetSwordSpritePath(enemyMember.GetComponent<MemberStatus>().swordId) + "Talk/" + enemyIdStr + "_Cutin.png"] as Sprite);
				GameObject oneOnOne = InstantiatePrefabToCanvas(OneOnOnePrefab);
				oneOnOne.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
				oneOnOne.GetComponent<OneOnOneContentCanvas>().OneOnOneVoiceObject.transform.parent.GetComponent<Animator>().enabled = true;
				oneOnOne.GetComponent<OneOnOneContentCanvas>().OneOnOneVoiceObject.clip = (charaAssets[VoicePathUtil.GetVoicePath("Battle", playerMember.GetComponent<MemberStatus>().swordId, 51)] as AudioClip);
				InstantiatePrefabToObject(playerChara, oneOnOne.GetComponent<OneOnOneContentCanvas>().AttackerPlayerChara);
				InstantiatePrefabToObject(enemyChara, oneOnOne.GetComponent<OneOnOneContentCanvas>().AttackerEnemyChara);
				oneOnOne.GetComponent<OneOnOneContentCanvas>().CutinPlayerCharaIcon.GetComponent<Image>().sprite = playerCutin;
				oneOnOne.GetComponent<OneOnOneContentCanvas>().CutinEnemyCharaIcon.GetComponent<Image>().sprite = enemyCutin;
				shouldPlayOneOnOne = false;
				return;
			}
			bool hasDef = jsonCurrentTurn["def"].IsArray && jsonCurrentTurn["def"].Count > 0;
			if (!hasDef)
			{
				return;
			}
			// Re-read from the turn on each call that gets this far. The defender scan below
			// resumes after currentDefIndex.
			shouldPlayOneOnOne = (int.Parse(jsonCurrentTurn["one_on_one"].ToString()) > 0);
			for (int i = 0; i < jsonCurrentTurn["def"].Count; i++)
			{
				JsonData defJson = jsonCurrentTurn["def"][i];
				int defSerialId = int.Parse(defJson["serial_id"].ToString());
				if (i <= currentDefIndex)
				{
					continue;
				}
				currentDefIndex = i;
				bool hasSerious = defJson["serious"].IsArray && defJson["serious"].Count > 0;
				if (hasSerious)
				{
					int seriousCount = defJson["serious"].Count;
					shouldPlaySeriousSerialIDs = new int[seriousCount];
					shouldPlaySeriousIndex = 0;
					for (int j = 0; j < defJson["serious"].Count; j++)
					{
						shouldPlaySeriousSerialIDs[j] = int.Parse(defJson["serious"][j].ToString());
					}
				}
				else
				{
					shouldPlaySeriousIndex = -1;
					shouldPlaySeriousSerialIDs = null;
				}
				int defStatus = int.Parse(defJson["status"].ToString());
				// Slots 6–11 are enemies. Their scratch and break are never shown, so they are
				// only processed when they trigger serious effects.
				bool isEnemySide = memberSerialDic[defSerialId] > 5;
				if (isEnemySide && !hasSerious)
				{
					continue;
				}
				GameObject member = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberSerialDic[defSerialId]];
				bool isDamageEffect = bool.Parse(defJson["is_damage_effect"].ToString());
				// A player defender with status below 2, no damage effect flag and no serious list
				// needs no effect and is skipped.
				if (!isDamageEffect && defStatus < 2 && !hasSerious)
				{
					continue;
				}
				bool isScratch = defStatus == 2 || defStatus == 3 || defStatus == 4;
				bool isBreak = defStatus == 5 || defStatus == 6 || defStatus == 7;
				shouldPlayResurrectionSerialID = ((defStatus != 6 && defStatus != 7) ? (-1) : defSerialId);
				shouldPlayResurrectionStatus = ((defStatus != 6 && defStatus != 7) ? (-1) : defStatus);
				int swordId = member.GetComponent<MemberStatus>().swordId;
				if (!isEnemySide && currentDefScratchIndex < i)
				{
					if (isScratch)
					{
						if (isDamageEffect)
						{
							if (!member.GetComponent<MemberStatus>().hasPlayedDamageScratchEffect)
							{
								GameObject scratch = InstantiatePrefabToCanvas(DamageScratchPrefab);
								member.GetComponent<MemberStatus>().hasPlayedDamageScratchEffect = true;
								scratch.GetComponent<DamageScratchContentCanvas>().DamageVoiceObject.clip = (charaAssets[VoicePathUtil.GetVoicePath("Battle", member.GetComponent<MemberStatus>().swordId, 49)] as AudioClip);
								GameObject battleChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(member.GetComponent<MemberStatus>().swordId) + "Common/Battle.prefab"] as GameObject;
								GameObject injuryChara = charaAssets[AssetPathUtil.GetSwordPrefabPath(member.GetComponent<MemberStatus>().swordId) + "Common/Injury.prefab"] as GameObject;
								InstantiatePrefabToObject(battleChara, scratch.GetComponent<DamageScratchContentCanvas>().Chara);
								InstantiatePrefabToObject(injuryChara, scratch.GetComponent<DamageScratchContentCanvas>().CharaDamage);
								GameObject redChara = InstantiatePrefabToObject(injuryChara, scratch.GetComponent<DamageScratchContentCanvas>().CharaDamageRed);
								redChara.GetComponent<Image>().color = new Color(102f, 0f, 0f);
								scratch.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
								scratch.GetComponent<Animator>().SetBool("SlanderFlg", defStatus == 2);
								scratch.GetComponent<Animator>().SetBool("SeriousFlg", defStatus == 3 || defStatus == 4);
								currentDefScratchIndex = i;
								return;
							}
						}
					}
				}
				// A break plays even if the member already had a scratch this turn; only
				// currentDefScratchIndex prevents repeating the same defender.
				if (!isEnemySide && currentDefScratchIndex < i)
				{
					if (isBreak)
					{
						member.GetComponent<MemberStatus>().hasPlayedDamageScratchEffect = true;
						GameObject breakSword = InstantiatePrefabToCanvas(BreakSwordPrefab);
						breakSword.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
						breakSword.GetComponent<Animator>().SetBool("ShirahasenBreakFlg", value: true);
						string swordIdStr = $"{swordId:000000}";
						Texture2D texture = (charaAssets[AssetPathUtil.GetSwordSpritePath(swordId) + "Talk/" + swordIdStr + "_Break.png"] as Sprite).texture;
						breakSword.GetComponent<BreakSword>().InitWithTexture(texture);
						breakSword.GetComponent<BreakSwordCanvas>().BreakVoiceObject.clip = (charaAssets[VoicePathUtil.GetVoicePath("Battle", member.GetComponent<MemberStatus>().swordId, 50)] as AudioClip);
						currentDefScratchIndex = i;
						return;
					}
				}
				// Serious ids queued for this defender are played now by re-entering, which takes
				// the queue branch above.
				if (shouldPlaySeriousIndex >= 0 && shouldPlaySeriousSerialIDs != null)
				{
					ShirahasenDamageScratchLoop();
					return;
				}
			}
			if (shouldPlayOneOnOne)
			{
				ShirahasenDamageScratchLoop();
			}
			else
			{
				MemberAttackLoop();
			}
		}

		/// <summary>
		/// Runs action after time seconds using a coroutine on this behaviour. Unity stops such
		/// coroutines if this GameObject is disabled or destroyed, and the action is then dropped.
		/// </summary>
		private void SetEvent(UnityAction action, float time)
		{
			UnityEvent unityEvent = new UnityEvent();
			unityEvent.AddListener(action);
			StartCoroutine(WaitEffect(unityEvent, time));
		}

		private IEnumerator WaitEffect(UnityEvent effectEvent, float time)
		{
			yield return new WaitForSeconds(time);
			effectEvent.Invoke();
		}

		/// <summary>
		/// Moves to the next turn while one remains. For example, with 3 turns, finishing index 2
		/// fails 2 &lt; 2 and ends the battle.
		/// </summary>
		public void MemberAttackLoop()
		{
			GetComponent<Animator>().SetBool("MemberAttackLoopFlg", value: true);
			if (jsonBattle.IsArray)
			{
				if (currentTurnNum < jsonBattle.Count - 1)
				{
					MemberAttackStart();
				}
				else
				{
					FinishStart();
				}
			}
		}

		/// <summary>
		/// Pushes every member 10 units toward the losing side's direction at once, then starts the
		/// finish after 0.3 s. backPos is always ±10, so the zero check never skips.
		/// </summary>
		public void OneOnOneResultStart()
		{
			GetComponent<Animator>().SetBool("OneOnOneResultStartFlg", value: true);
			GetComponent<Animator>().SetBool("ShirahasenDamageScratchLoopFlg", value: false);
			if (memberSerialDic is IDictionary)
			{
				foreach (DictionaryEntry item in (IDictionary)memberSerialDic)
				{
					int memberIndex = memberSerialDic[(int)item.Key];
					GameObject memberD = BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[memberIndex];
					int direction = (oneOnOneResult > 0) ? ((memberIndex >= 6) ? (-1) : 1) : ((memberIndex >= 6) ? 1 : (-1));
					int backPos = direction * 10;
					if (backPos != 0)
					{
						SetEvent((UnityAction)delegate
						{
							memberD.GetComponent<MemberStatus>().PlayBackward(memberD, backPos);
						}, 0f);
					}
				}
			}
			SetEvent((UnityAction)delegate
			{
				FinishStart();
			}, 0.3f);
		}

		/// <summary>
		/// Clears every Animator bool this class sets, plus the two attack guards. The cut-in bools
		/// double as run-once guards, so without this the next battle would skip them.
		/// </summary>
		public void resetAllFlags()
		{
			isPlayingEnsenAttack = false;
			isPlayingShirahasenAttack = false;
			GetComponent<Animator>().SetBool("BattleStartFlg", value: false);
			GetComponent<Animator>().SetBool("TutorialCheck1StartFlg", value: false);
			GetComponent<Animator>().SetBool("BattleMemberInStartFlg", value: false);
			GetComponent<Animator>().SetBool("EnsenCutInStartFlg", value: false);
			GetComponent<Animator>().SetBool("EnsenAttackStartFlg", value: false);
			GetComponent<Animator>().SetBool("EnsenDamageScratchLoopFlg", value: false);
			GetComponent<Animator>().SetBool("ShirahasenCutInStartFlg", value: false);
			GetComponent<Animator>().SetBool("MemberAttackStartFlg", value: false);
			GetComponent<Animator>().SetBool("AttackerStartFlg", value: false);
			GetComponent<Animator>().SetBool("ShirahasenDamageScratchLoopFlg", value: false);
			GetComponent<Animator>().SetBool("MemberAttackLoopFlg", value: false);
			GetComponent<Animator>().SetBool("OneOnOneResultStartFlg", value: false);
			GetComponent<Animator>().SetBool("FinishStartFlg", value: false);
			GetComponent<Animator>().SetBool("BattleEndToWaitFlg", value: false);
		}

		/// <summary>
		/// Stops the BGM and spawns the finish canvas; EndBattle is the step that follows it.
		/// </summary>
		public void FinishStart()
		{
			GetComponent<Animator>().SetBool("FinishStartFlg", value: true);
			SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();
			GameObject finish = InstantiatePrefabToCanvas(FinishPrefab);
			finish.GetComponent<BattleScriptAttacher>().ScriptObj = base.gameObject;
		}

		/// <summary>
		/// Hands the battle JSON and mode flags to a new result screen before clearing BattleConf,
		/// re-enables input, and tears down effects in the background.
		/// </summary>
		public void EndBattle()
		{
			GetComponent<Animator>().SetBool("BattleEndToWaitFlg", value: true);
			resetAllFlags();
			QuestResultScriptObj.GetComponent<QuestResult.QuestResult>().battleScriptObj = base.gameObject;
			BattleResult = QuestResultScriptObj.GetComponent<QuestResult.QuestResult>().InstantiateResult();
			BattleResult.SetActive(value: true);
			BattleResult.GetComponent<QuestResultScriptManager>().battleJsonString = BattleConf.battleJsonString;
			BattleResult.GetComponent<QuestResultScriptManager>().isPractice = BattleConf.isPractice;
			BattleResult.GetComponent<QuestResultScriptManager>().isTutorial = BattleConf.isTutorial;
			BattleResult.GetComponent<QuestResultScriptManager>().SetCheckTutorial();
			// Result events use this component's mode flags, while the result manager gets
			// BattleConf's. These differ when an empty finish switched BattleConf to practice.
			if (base.GetComponent<BattleScript>().isPractice || base.GetComponent<BattleScript>().isTutorial)
			{
				BattleResult.GetComponent<Animator>().SetBool("ResultEventFlg", value: true);
			}
			BattleConf.battleJsonString = string.Empty;
			BattleConf.isTutorial = false;
			BattleConf.isPractice = false;
			BattleResult.GetComponent<QuestResultScriptManager>().prepareResult();
			BattleResult.GetComponent<QuestResultScriptManager>().questResult.hasNextSquare = hasNextSquare;
			eventSystem.SetActive(value: true);
			StartCoroutine(BattleEffectDestroy());
		}

		/// <summary>
		/// Waits 2 s, then destroys one recorded effect per frame, skipping Animators Unity already
		/// destroyed. Finally it removes the start and member canvases. The Keys loop throws if
		/// SetBattleEffects adds an entry while it runs.
		/// </summary>
		private IEnumerator BattleEffectDestroy()
		{
			yield return new WaitForSeconds(2f);
			foreach (Animator current in BattleEffects.Keys)
			{
				if (current == null)
				{
					continue;
				}
				current.enabled = false;
				UnityEngine.Object.DestroyImmediate(BattleEffects[current]);
				yield return null;
			}
			BattleStartInstance.SetActive(value: false);
			BattleMemberInstance.SetActive(value: false);
			UnityEngine.Object.DestroyImmediate(BattleStartInstance);
			UnityEngine.Object.DestroyImmediate(BattleMemberInstance);
			BattleEffects.Clear();
		}

		/// <summary>
		/// Leaves the result for the quest map and unloads this battle's bundles. It relies on
		/// BattleResult having been created by EndBattle.
		/// </summary>
		public void ReturnQuestMap()
		{
			PreBattle.ScriptObj.GetComponent<QuestMapScript>().ResetBackGroundMap();
			BattleResult.SetActive(value: false);
			BattleConf.battleJsonString = string.Empty;
			PreBattle.GetComponent<Animator>().SetBool("QuestFlag", value: true);
			ResetBattleAssetBundles();
			PreBattle.EndBattle();
		}

		public void ResetObjectsOnPractice()
		{
			UnityEngine.Object.DestroyImmediate(BattleStartInstance);
			UnityEngine.Object.DestroyImmediate(BattleMemberInstance);
			BattleResult.SetActive(value: false);
			BattleConf.battleJsonString = string.Empty;
			PreBattle.GetComponent<Animator>().SetBool("PracticeFlag", value: true);
			ResetBattleAssetBundles();
			PreBattle.EndBattle();
		}

		/// <summary>
		/// Unloads exactly the paths requested in InitBattle, so bundleList must not be replaced
		/// between the load and this call.
		/// </summary>
		public void ResetBattleAssetBundles()
		{
			SingletonMonoBehaviour<AssetBundleManager>.Instance.BundleListUnload(bundleList);
		}

		public void EnableCameraSpaceCanvas(bool enableCanvas)
		{
			ScreenCanvas.SetActive(enableCanvas);
		}

		private GameObject InstantiatePrefabToWorldSpaceCanvas(GameObject prefab)
		{
			GameObject instance = UnityEngine.Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
			Vector3 localScale = instance.transform.localScale;
			Vector2 anchoredPosition = instance.GetComponent<RectTransform>().anchoredPosition;
			instance.transform.SetParent(WorldSpaceCanvas.transform, worldPositionStays: false);
			instance.transform.localScale = localScale;
			instance.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
			return instance;
		}

		/// <summary>
		/// Reparents with worldPositionStays false and then restores the prefab's own localScale
		/// and anchoredPosition, so the instance keeps its authored layout under the screen canvas.
		/// The two sibling helpers do the same for another parent.
		/// </summary>
		private GameObject InstantiatePrefabToCanvas(GameObject prefab)
		{
			GameObject instance = UnityEngine.Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
			Vector3 localScale = instance.transform.localScale;
			Vector2 anchoredPosition = instance.GetComponent<RectTransform>().anchoredPosition;
			instance.transform.SetParent(ScreenCanvas.transform, worldPositionStays: false);
			instance.transform.localScale = localScale;
			instance.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
			return instance;
		}

		private GameObject InstantiatePrefabToObject(GameObject prefab, GameObject targetObject)
		{
			GameObject instance = UnityEngine.Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
			Vector3 localScale = instance.transform.localScale;
			Vector2 anchoredPosition = instance.GetComponent<RectTransform>().anchoredPosition;
			instance.transform.SetParent(targetObject.transform, worldPositionStays: false);
			instance.transform.localScale = localScale;
			instance.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
			return instance;
		}

		/// <summary>
		/// Disables the Animator before DestroyImmediate so that it runs no further updates or
		/// events on the object being destroyed.
		/// </summary>
		public void onDestroy(Animator animator, GameObject obj)
		{
			animator.enabled = false;
			UnityEngine.Object.DestroyImmediate(obj);
		}

		/// <summary>
		/// Records an effect for BattleEffectDestroy to remove after the battle. A second Add with
		/// the same Animator throws.
		/// </summary>
		public void SetBattleEffects(Animator animator, GameObject obj)
		{
			BattleEffects.Add(animator, obj);
		}
	}
}
