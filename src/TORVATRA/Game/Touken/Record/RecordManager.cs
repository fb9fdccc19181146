/*
 * Loads and shows the player's profile screen. On enable it takes PlayerData and the shared
 * RecordData. A coroutine then requests /user/profile, maps the JSON into a Record stored in
 * RecordData, and fills every Text field from that Record and from master tables. Next it loads
 * the header, BGM, SE and secretary voice assets in one batch, hands them to the header and the
 * edit button, switches music and voice, and fades the scene in. The voice clip is kept in a field
 * so that OnDestroy can stop it by name.
 */
using UnityEngine;
using System.Collections;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.API;
using LitJson;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Conf;
using System;
using TORVATRA.Game.Touken.Boot;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Util;
using System.Collections.Generic;

namespace TORVATRA.Game.Touken.Record{
	public class RecordManager : TORVATRAMonoBehaviour{
		JsonData json;
		public ToukenAppServerRequest toukenAppServerRequest;
        public HeaderContentsManager Header;
        /// <summary>
        /// OnEnable replaces this with the instance held by ConfRecordManager, so the parsed
        /// profile outlives this screen.
        /// </summary>
        public RecordData recordData;
        public PlayerData playerData;
        public ExpGauge expGage;
        public RecordMessage record_message;

		public GameObject CreatePrefab;
        public Text player_name;
        public Text level;
        public Text exp;
        public Text world_text;
        public Text created_at_text;
        public Text elapseDate_text;
        public Text introduction_text;
        public Text sword_num_text;
        public Text equip_num_text;
        public Text horse_num_text;
        public Text party_num_text;
        public Text forge_slot_text;
        public Text repair_slot_text;
        public Text furniture_num_text;
        public Text complete_sword_num;
        public Text complete_dagger_num;
        public Text complete_short_num;
        public Text complete_normal_num;
        public Text complete_long_num;
        public Text complete_large_num;
        public Text complete_spear_num;
        public Text complete_partisan_num;
        public Text complete_polar_num;
        public Text max_charcoal_text;
        public Text max_steel_text;
        public Text max_coolant_text;
        public Text max_stone_text;
        public Text scene_num_text;
        public Text battle_num_text;
        public Text battle_win_num;
        public Text battle_lose;
        public Text battle_win_percentage;
        public Text practice_num_text;
        public Text practice_win_num;
        public Text practice_lose_num;
        public Text practice_win_percentage;
        public Text conquest_num_text;
        public Text conquest_success_num;
        public Text conquest_fail_num;
        public Text conquest_success_percentage;
        public Text user_id;

        public AudioClip BGM;

        /// <summary>
        /// Passed to VoicePathUtil together with the secretary to choose this screen's voice file.
        /// </summary>
        private const int RECORD_VOICE_ID = 40;
        /// <summary>
        /// Set only after the assets load; it stays null if the object is destroyed earlier, and
        /// OnDestroy then skips stopping it.
        /// </summary>
        private AudioClip voice;

        public GameObject editButton;
        
        /// <summary>
        /// PlayerData and RecordData must be taken before Initialize, since SetPlayerStatus reads
        /// both once the request returns.
        /// </summary>
        public void OnEnable() {
            playerData = ConfManager.Instance.PlayerData;
            recordData = ConfRecordManager.Instance.RecordData;
            Initialize ();
		}

		void OnDestroy(){
		    if (voice != null){
		        // The sound is stopped by the clip's name, so the voice does not keep playing
		        // after this object is gone.
		        SoundManager.Instance.StopSound(voice.name);
		    }
		}
        public void Initialize(){
            StartCoroutine(ServerReqest());
        }

        private IEnumerator ServerReqest()
        {
            // A new request object is created for each load, so a re-enable sends a fresh profile
            // request.
            toukenAppServerRequest = new ToukenAppServerRequest(this);
            // Waits for the request to finish before reading its JSON; nothing below runs until
            // then.
            yield return StartCoroutine(toukenAppServerRequest.api("/user/profile", null, true));
            json = toukenAppServerRequest.getReceiveJsonData();
			// Serializes the response back to text and maps it onto Record's public fields by
			// name.
			API.Record Record = JsonMapper.ToObject <API.Record> (json.ToJson ());
			// The Record is stored before the screen is filled, so SetPlayerStatus and anything
			// else reading RecordData see the same profile.
			recordData.Record = Record;
			SetPlayerStatus ();

            //HedaerBundleの取得
            var bgmPath = AssetPathUtil.GetBGMPath(2);
		    string sePath1 = AssetPathUtil.GetSEPath(3, true);

            // Path of the secretary's voice for this screen, chosen by playerData.secretary and
            // RECORD_VOICE_ID.
            var swordVoicePath = VoicePathUtil.GetVoicePath("Record", playerData.secretary, RECORD_VOICE_ID);

            List<string> BundleList = new List<string>();
		    // The header's own bundles go into the batch first, followed by the BGM, SE and voice
		    // paths.
		    List<string> HeaderPathList = Header.HeaderBundlePath();
		    foreach (string Path in HeaderPathList)
		    {
		        BundleList.Add(Path);
		    }
            BundleList.Add(bgmPath);
            BundleList.Add(sePath1);
            BundleList.Add(swordVoicePath);
            // LoadAssets fills this with assets keyed by bundle path; each lookup below needs its
            // path present, or the Dictionary indexer throws KeyNotFoundException.
            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();

            SingletonMonoBehaviour<Common.AssetBundleManager>.Instance.InitCount(BundleList);
            // The progress check starts without being waited on, so it runs alongside the load
            // below.
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
            yield return StartCoroutine(SingletonMonoBehaviour<Common.AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
            
            // The as cast yields null, rather than throwing, when an asset is not an AudioClip.
            BGM = Assets[bgmPath] as AudioClip;
            voice = Assets[swordVoicePath] as AudioClip;
            Header.Initialize(Assets);
            Header.headerButton.SE = Assets[sePath1] as AudioClip;
            Header.globalMenu.SE = Assets[sePath1] as AudioClip;
            // The edit button gets its click sound only here, after loading; ChangeButton plays
            // whatever is set when the button is clicked.
            editButton.GetComponent<RecordButton>().ButtonSounds = Assets[sePath1] as AudioClip;

            // The order matters: the BGM starts, the voice volume is restored and other SE are
            // stopped, and only then does the screen voice play and the fade-in begin.
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(BGM);
            //ボイスの音量を小さくしていたら元に戻す
            SingletonMonoBehaviour<SoundManager>.Instance.StopVoice();
            //SEを流してたら止める
            SingletonMonoBehaviour<SoundManager>.Instance.StopSound(null);
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(voice, "VOICE");
            SingletonMonoBehaviour<SceneManager>.Instance.FadeIn(null, "FadeFlag");
        }

        /// <summary>
        /// Fills all Text fields from recordData.Record, playerData and master tables; it must run
        /// after recordData.Record is set, as ServerReqest does.
        /// </summary>
        public void SetPlayerStatus(){
            player_name.GetComponent<Text>().text = playerData.name;
            record_message.getIntroduction();
            level.GetComponent<Text>().text = recordData.Record.level.ToString();
            // Baseline from the level master; exp and next_exp are shown relative to it.
            int player_exp = this.getExp(recordData.Record.level);
            // At or above the master's top level the text is fixed to 0/0, but the gauge below is
            // still set from the raw values.
            if (recordData.Record.level >= LevelMasterTable.MAX_LEVEL) {
                exp.GetComponent<Text> ().text = "0/0";

            } else {
				// Example: baseline 100, exp 160 and next_exp 250 show 60/150.
				exp.GetComponent<Text>().text = (recordData.Record.exp - player_exp).ToString() + "/" + (recordData.Record.next_exp - player_exp).ToString();
            }
            expGage.Exp(recordData, player_exp);
            world_text.GetComponent<Text>().text = recordData.Record.world.ToString();

            // DateTime.Parse uses the current culture; the result is shown as year, month and day
            // joined with 年, 月 and 日.
            var created_at_string = DateTime.Parse(recordData.Record.created_at.ToString());
            created_at_text.GetComponent<Text>().text = created_at_string.Year.ToString() + "年" + created_at_string.Month.ToString() + "月" + created_at_string.Day.ToString() + "日";
            System.TimeSpan day;

			// Time elapsed from creation to the server's now; Days keeps whole days only, so 1 day
			// and 12 hours shows as 1日.
			day = DateTime.Parse (recordData.Record.now) - DateTime.Parse (recordData.Record.created_at);
            elapseDate_text.GetComponent<Text>().text = day.Days.ToString() + "日";

            sword_num_text.GetComponent<Text>().text = recordData.Record.sword_num.ToString() + "/" + recordData.Record.max_sword + "口";
			equip_num_text.GetComponent<Text> ().text = recordData.Record.complete.equip.ToString() + "/" + recordData.Record.equip_max.ToString() + "兵";


			// The horse total is the number of horse entries in the equip master, not a field of
			// Record.
			EquipMaster[] HouseList = this.getMaxHouseNum();
			horse_num_text.GetComponent<Text> ().text = recordData.Record.complete.horse.ToString() + "/" + HouseList.Length.ToString() + "頭";
			party_num_text.GetComponent<Text> ().text = recordData.Record.party_num.ToString() + "/" + recordData.Record.max_party + "隊";
			forge_slot_text.GetComponent<Text> ().text = recordData.Record.forge_slot.ToString() + "/" + recordData.Record.max_forge.ToString() + "軒";
			repair_slot_text.GetComponent<Text> ().text = recordData.Record.repair_slot.ToString() + "/"+ recordData.Record.max_repair.ToString() + "室";
			// The furniture total is the length of the array that the furniture master returns.
			FurnitureMaster[] FunitureList = getMaxFunitureNum ();
			furniture_num_text.GetComponent<Text> ().text = recordData.Record.complete.furniture.ToString() + "/" + FunitureList.Length + "種";

            // The array from SwordMasterTable.getPlayerSword gives the overall total; getSwordType
            // splits it by Type 1 to 7, for dagger through partisan.
            SwordMaster[] Sword = SwordMasterTable.getPlayerSword();
            complete_sword_num.GetComponent<Text>().text = recordData.Record.complete.sword.ToString() + "/" + Sword.Length + "口";
            complete_dagger_num.GetComponent<Text>().text = recordData.Record.complete.dagger.ToString() + "/" + this.getSwordType(Sword, 1) + "口";
            complete_short_num.GetComponent<Text>().text = recordData.Record.complete.@short.ToString() + "/" + this.getSwordType(Sword, 2) + "口";
            complete_normal_num.GetComponent<Text>().text = recordData.Record.complete.normal.ToString() + "/" + this.getSwordType(Sword, 3) + "口";
            complete_long_num.GetComponent<Text>().text = recordData.Record.complete.@long.ToString() + "/" + this.getSwordType(Sword, 4) + "口";
            complete_large_num.GetComponent<Text>().text = recordData.Record.complete.large.ToString() + "/" + this.getSwordType(Sword, 5) + "口";
            complete_spear_num.GetComponent<Text>().text = recordData.Record.complete.spear.ToString() + "/" + this.getSwordType(Sword, 6) + "口";
            complete_partisan_num.GetComponent<Text>().text = recordData.Record.complete.partisan.ToString() + "/" + this.getSwordType(Sword, 7) + "口";
            // One resource cap from the level master is shown for all four resources.
            int value = getResource(recordData.Record.level);
            max_charcoal_text.GetComponent<Text>().text = value.ToString();
            max_steel_text.GetComponent<Text>().text = value.ToString();
            max_coolant_text.GetComponent<Text>().text = value.ToString();
            max_stone_text.GetComponent<Text>().text = value.ToString();

            SceneMaster maxScene = SceneMasterTable.getMaxSceneId();
            // The denominator comes from SceneMasterTable.getMaxCount.
            scene_num_text.GetComponent<Text>().text = recordData.Record.complete.scene.ToString() + "/" + SceneMasterTable.getMaxCount();
            battle_num_text.GetComponent<Text>().text = recordData.Record.summary.battle.ToString() + "戦";
            battle_win_num.GetComponent<Text>().text = recordData.Record.summary.battle_win.ToString() + "勝";
            // Comparing the string with "0" is the same as testing battle == 0; this branch keeps
            // the percentage from dividing by zero.
            if (recordData.Record.summary.battle.ToString() == "0")
            {
                battle_lose.GetComponent<Text>().text = "0負";
                battle_win_percentage.GetComponent<Text>().text = "0%";
            }else if(recordData.Record.summary.battle_win.ToString() == "0")
            {
                // With no wins the percentage is fixed at 0%; losses are always battles minus
                // wins.
                battle_lose.GetComponent<Text>().text = (recordData.Record.summary.battle - recordData.Record.summary.battle_win).ToString() + "負";
                battle_win_percentage.GetComponent<Text>().text = "0%";
            }else
            { 
                battle_lose.GetComponent<Text>().text = (recordData.Record.summary.battle - recordData.Record.summary.battle_win).ToString() + "負";
                // Integer division truncates: 7 wins of 9 battles give 700 / 9 = 77, shown as 77%.
                battle_win_percentage.GetComponent<Text>().text = (recordData.Record.summary.battle_win * 100 / recordData.Record.summary.battle).ToString() + "%";
            } 
            practice_num_text.GetComponent<Text>().text = recordData.Record.summary.practice.ToString() + "戦";
            practice_win_num.GetComponent<Text>().text = recordData.Record.summary.practice_win.ToString() + "勝";
            // Same three cases as for battles, applied to the practice counts.
            if (recordData.Record.summary.practice.ToString() == "0")
            {
                practice_lose_num.GetComponent<Text>().text = "0負";
                practice_win_percentage.GetComponent<Text>().text = "0%";
            }else if(recordData.Record.summary.practice_win.ToString() == "0")
            {
                practice_lose_num.GetComponent<Text>().text = (recordData.Record.summary.practice - recordData.Record.summary.practice_win).ToString() + "負";
                practice_win_percentage.GetComponent<Text>().text = "0%";
            }else
            { 
                practice_lose_num.GetComponent<Text>().text = (recordData.Record.summary.practice - recordData.Record.summary.practice_win).ToString() + "負";
                practice_win_percentage.GetComponent<Text>().text = (recordData.Record.summary.practice_win * 100 / recordData.Record.summary.practice).ToString() + "%";
            }
            conquest_num_text.GetComponent<Text>().text = recordData.Record.summary.conquest.ToString() + "回";
            conquest_success_num.GetComponent<Text>().text = recordData.Record.summary.conquest_success.ToString() + "成功";
            // Same three cases again for conquests, with failures counted as conquests minus
            // successes.
            if (recordData.Record.summary.conquest.ToString() == "0")
            {
                conquest_fail_num.GetComponent<Text>().text = "0失敗";
                conquest_success_percentage.GetComponent<Text>().text = "0%";
            }else if(recordData.Record.summary.conquest_success.ToString() == "0")
            {
                conquest_fail_num.GetComponent<Text>().text = (recordData.Record.summary.conquest - recordData.Record.summary.conquest_success).ToString() + "失敗";
                conquest_success_percentage.GetComponent<Text>().text = "0%";
            }else
            { 
                conquest_fail_num.GetComponent<Text>().text = (recordData.Record.summary.conquest - recordData.Record.summary.conquest_success).ToString() + "失敗";
                conquest_success_percentage.GetComponent<Text>().text = (recordData.Record.summary.conquest_success * 100 / recordData.Record.summary.conquest).ToString() + "%";
            }

            //ログインユーザのUIDを表示
            user_id.text = "UID:" + Auth.playingUserId;
            
        }
		
		//レベルから、次のレベルに必要な経験値を取ってくる（required）
		public int getExp(int player_level)
		{
			// Same lookup as RecordCreatePrefabs.getExp: the level master's Exp for the given
			// level, used here as the baseline.
			Master.LevelMaster data = Master.LevelMasterTable.getData (player_level);
			return data.Exp;
		} 

		/// <summary>
		/// Resource_limit from the level's master row; SetPlayerStatus shows it for each of the
		/// four resource caps.
		/// </summary>
		public int getResource(int player_level)
        {
            Master.LevelMaster data = Master.LevelMasterTable.getData(player_level);
            return data.Resource_limit;
		}
		
		/// <summary>
		/// Counts the entries whose Type equals type_num with a linear scan; an empty array gives
		/// 0.
		/// </summary>
		public int getSwordType(SwordMaster[] swords, int type_num){
			int count = 0;
			for (int i = 0; i < swords.Length; i++) {
				if(swords[i].Type == type_num){
					count++;
				}
			}
			return count;
		}
		
		/// <summary>
		/// Returns the horse entries of the equip master; SetPlayerStatus uses only its length.
		/// </summary>
		public EquipMaster[] getMaxHouseNum(){
			return Master.EquipMasterTable.getHorse ();
        }

        /// <summary>
        /// 最大家具数
        /// FurnitureMasterの種類数を返す
        /// </summary>
        /// <returns></returns>
        public FurnitureMaster[] getMaxFunitureNum ()
        {
			// SetPlayerStatus shows only the length of this array, as the furniture total.
			return Master.FurnitureMasterTable.getFurnitureTypeNum ();
		}
    }
}
