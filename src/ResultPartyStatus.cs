/*
 * Fills a quest result screen's party panels from battle JSON, then animates per-member injury
 * labels and headcounts. SetPartyInfo draws each occupied slot onto the next free icon, sets its
 * damage icon and records which status holders need a label. SetPartyDownLayer and SetSwordExp
 * follow the same compact icon order. ShowPartyStatus runs the player and enemy label coroutines
 * side by side, and ShowStatusCheck calls showResult on the sibling QuestResultScriptManager once
 * both have set their flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.ViewHelper;

public class ResultPartyStatus : MonoBehaviour {

	/// <summary>
	/// Slots are keyed "1" to "6" in the JSON, while the icon, status and exp arrays are indexed 0
	/// to 5.
	/// </summary>
	private const int SLOT_NUM_MAX = 6;
	public JsonData data;
	public JsonData enemyResultdata;
	public string JsonDataString;
	public SwordInfoSprite mSwordInfo;
	public GameObject[] partyIcons;
	public Dictionary<int,string> playerSwordStatus = new Dictionary<int,string>();
	public Dictionary<int,string> enemySwordStatus = new Dictionary<int,string>();
	/// <summary>
	/// Keyed by slot number, not icon position: SetPartyInfo adds the status holder of each injured
	/// member, and the Show coroutines put one label under each.
	/// </summary>
	public Dictionary<int,GameObject> playerSwordStatusContent = new Dictionary<int,GameObject>();
	public Dictionary<int,GameObject> enemySwordStatusContent = new Dictionary<int,GameObject>();
	public GameObject statusPrefab;
	private bool playerStatusFlag;
	private bool enemyStatusFlag;
	/// <summary>
	/// Assigned by ShowPartyStatus, and the Show coroutines read results through it, so they must
	/// be started from there.
	/// </summary>
	private QuestResultScriptManager QrsM;

	public void Initialize()
	{
		// Must run before SetPartyInfo is repeated, because Dictionary.Add throws when a slot key
		// is already present.
		playerSwordStatus.Clear();
		enemySwordStatus.Clear();
		playerSwordStatusContent.Clear();
		enemySwordStatusContent.Clear();
	}
	
	// 部隊構成情報をパース～UIにセット
	public void SetPartyInfo( JsonData data, GameObject[] partyIcons, GameObject[] partyStatus = null, bool enemyFlag = false, JsonData Json = null, GameObject[] partyExpContent = null) {
		// Hp, status and serial id come from data, while Json supplies the sword id for enemies
		// and the level, serious face and symbol for the player, so Json must be non-null in both
		// cases.
		mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;
		
		// Icon position advances only for present slots: with slots 1, 3 and 4 filled, they land
		// on icons 0, 1 and 2.
		var memberIdx = 1;
		for( var i = 1; i <= SLOT_NUM_MAX; ++i ) {
			var idx = i.ToString();
			
			if( !data["party"]["slot"].Contains( idx ) ) {
				continue;
			}
			
			int serial_id = 0;
			int sword_id =0;
			serial_id = int.Parse( data["party"]["slot"][ idx]["serial_id"].ToString() );
			
			if (!enemyFlag) {
				sword_id = int.Parse( data["party"]["slot"][ idx]["sword_id"].ToString() );
			} else {
				// For enemies the sword id is read from Json's party entry with the same slot key,
				// not from data.
				sword_id = int.Parse(Json["party"][idx]["sword_id"].ToString());
			}
			
			int nowHp = 0;
			int maxHp = 0;
			nowHp = int.Parse( data["party"]["slot"][ idx]["hp"].ToString() );
			maxHp = int.Parse( data["party"]["slot"][ idx]["hp_max"].ToString() );
			
			GameObject mItems = partyIcons[memberIdx - 1];

			// Player members, and enemies in practice, get the injured portrait when getInjury
			// returns 2 or more; other enemies get the normal one.
			if(!enemyFlag || GetComponent<QuestResultScriptManager>().isPractice) {
				if(PartyHelper.getInjury(nowHp, maxHp) >= 2 || PartyHelper.getInjury(nowHp, maxHp) >= 4) {
					mItems.GetComponent<FormationStatus>().InitSetSwordImage(sword_id, true, false, false);
				} else {
					mItems.GetComponent<FormationStatus>().InitSetSwordImage(sword_id, false, false, true);
				}
			} else {
				mItems.GetComponent<FormationStatus>().InitSetSwordImage(sword_id, false, false, true);
			}
			
            // Only player members whose Json entry has is_serious serialized as "True" get the
            // serious face from the loaded asset for their sword id.
            if (!enemyFlag && Json["party"][idx].Contains("is_serious") && Json["party"][idx]["is_serious"].ToString() == "True")
            {
                var assetBundle = FormationStatus.mAssets[sword_id] as GameObject;
                mItems.GetComponent<FormationStatus>().mCharaFace.sprite = assetBundle.GetComponent<SwordInfoAssetBundle>().mSerious;
            }
			
			// symbol 1 shows only the rank-up mark, 2 shows both the rank-up mark and the symbol,
			// and 0 shows neither; each is skipped when its object is unset.
			if (!enemyFlag && Json["party"][idx].Contains("symbol")) {
                if (mItems.GetComponent<FormationStatus>().mRankUp != null)
                {
				    mItems.GetComponent<FormationStatus>().mRankUp.SetActive(int.Parse(Json["party"][idx]["symbol"].ToString()) >= 1);
                }

                if (mItems.GetComponent<FormationStatus>().mSymbol != null)
                {
				    mItems.GetComponent<FormationStatus>().mSymbol.SetActive(int.Parse(Json["party"][idx]["symbol"].ToString()) == 2);
                }
			}
			
			mItems.GetComponent<FormationStatus>().mCharaName.text = SwordMasterTable.getData(sword_id).Name;
			if (partyStatus != null) {
				partyStatus[memberIdx - 1].name = SwordMasterTable.getData(sword_id).Name;
			}
			// Rarity and Type are 1-based, so rarity 1 picks element 0 of the background arrays.
			mItems.GetComponent<FormationStatus>().mCharaBack.sprite = mSwordInfo.mCharaBack[SwordMasterTable.getData(sword_id).Rarity - 1];
			// Level text is set for the player only; enemy icons keep whatever mLv already shows.
			if (mItems.GetComponent<FormationStatus>().mLv != null && !enemyFlag) {
				mItems.GetComponent<FormationStatus>().mLv.text = Json["party"][idx]["level"].ToString();
			}
			mItems.GetComponent<FormationStatus>().mSwordTypeBack.sprite = mSwordInfo.mSwordTypeBg[SwordMasterTable.getData(sword_id).Rarity - 1];
			mItems.GetComponent<FormationStatus>().mSwordTypeName.sprite = mSwordInfo.mSwordTypeName[SwordMasterTable.getData(sword_id).Type - 1];
			
			var tmpStatus = mItems.transform.FindChild("StatusIcon").gameObject;
			// Status codes pick damage sprites as follows: 1 gives element 0, 2 gives 1, 3 and 4
			// both give 2, and 5 gives 3. Each of these members also has its status holder
			// recorded by slot for the label animation.
			if (data["party"]["slot"][idx]["status"].ToString() == "1") {
				if (partyStatus != null) {
					if (enemyFlag) {
						enemySwordStatusContent.Add(int.Parse(idx), partyStatus[memberIdx - 1]);
					} else {
						playerSwordStatusContent.Add(int.Parse(idx), partyStatus[memberIdx - 1]);
					}
				}
				tmpStatus.GetComponent<Image>().sprite = mSwordInfo.mDamage[0];
			} else if (data["party"]["slot"][idx]["status"].ToString() == "2") {
				if (partyStatus != null) {
					if (enemyFlag) {
						enemySwordStatusContent.Add(int.Parse(idx), partyStatus[memberIdx - 1]);
					} else {
						playerSwordStatusContent.Add(int.Parse(idx), partyStatus[memberIdx - 1]);
					}
				}
				tmpStatus.GetComponent<Image>().sprite = mSwordInfo.mDamage[1];
			} else if (data["party"]["slot"][idx]["status"].ToString() == "3") {
				if (partyStatus != null) {
					if (enemyFlag) {
						enemySwordStatusContent.Add(int.Parse(idx), partyStatus[memberIdx - 1]);
					} else {
						playerSwordStatusContent.Add(int.Parse(idx), partyStatus[memberIdx - 1]);
					}
				}
				tmpStatus.GetComponent<Image>().sprite = mSwordInfo.mDamage[2];
			} else if (data["party"]["slot"][idx]["status"].ToString() == "4") {
				if (partyStatus != null) {
					if (enemyFlag) {
						enemySwordStatusContent.Add(int.Parse(idx), partyStatus[memberIdx - 1]);
					} else {
						playerSwordStatusContent.Add(int.Parse(idx), partyStatus[memberIdx - 1]);
					}
				}
				tmpStatus.GetComponent<Image>().sprite = mSwordInfo.mDamage[2];
			} else if (data["party"]["slot"][idx]["status"].ToString() == "5") {
				if (partyStatus != null) {
					if (enemyFlag) {
						enemySwordStatusContent.Add(int.Parse(idx), partyStatus[memberIdx - 1]);
					} else {
						playerSwordStatusContent.Add(int.Parse(idx), partyStatus[memberIdx - 1]);
					}
				}
				tmpStatus.GetComponent<Image>().sprite = mSwordInfo.mDamage[3];
			} else {
				// Any other code, such as "0", hides the status icon and records no label.
				tmpStatus.SetActive(false);
			}
			memberIdx++;
		}
		
		// memberIdx - 1 equals the number of filled slots, so with three members icons 3 to 5 are
		// hidden; null entries are skipped.
		for (var i = memberIdx = memberIdx - 1; i < SLOT_NUM_MAX; ++i ) {
			var mItems = partyIcons[i];
			if(mItems != null) {
				mItems.SetActive(false);
				if( mItems.GetComponent<FormationStatus>().mCharaName != null ) {
					mItems.GetComponent<FormationStatus>().mCharaName.text = string.Empty;
					mItems.transform.parent.gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the down layer at the compact position of each member with status 5. Other members
	/// keep their current state, and positions past the member count are hidden.
	/// </summary>
	public void SetPartyDownLayer(JsonData jsonResult, GameObject[] partyDownLayer) {
		
		int memberIdx = 1;
		// Position follows the order in which Keys yields the slots, not the slot numbers
		// themselves.
		foreach( string swordIdx in jsonResult["party"]["slot"].Keys )
		{
			if(int.Parse(jsonResult["party"]["slot"][swordIdx]["status"].ToString()) == 5)
			{
				partyDownLayer[memberIdx - 1].SetActive(true);
			}
			memberIdx++;
		}
		for (var i = memberIdx = memberIdx - 1; i < SLOT_NUM_MAX; ++i ) {
			partyDownLayer[i].SetActive(false);
		}
	}
	
	// レベルアップ表示
	public void SetLvUp(GameObject member, int setLevel) {
		if (member.GetComponent<FormationStatus>().mLv != null) {
			member.GetComponent<FormationStatus>().mLv.text = setLevel.ToString();
		}
	}
	
	/// <summary>
	/// Fills the next-level and gained exp texts for each filled slot in compact order, then hides
	/// the unused rows.
	/// </summary>
	public void SetSwordExp(JsonData swordData, JsonData resultData, Text[] nextExp, Text[] getExp, GameObject[] partyExpContent) {
		var memberIdx = 1;
		for (var i = 1; i <= SLOT_NUM_MAX; ++i) {
			var idx = i.ToString();
			
			// Slots are chosen by resultData, but swordData must have a party entry for every such
			// slot key.
			if( !resultData["party"]["slot"].Contains( idx ) ) {
				continue;
			}
			
			var mNextExp = nextExp[memberIdx - 1];
			var mGetExp = getExp[memberIdx - 1];
			
			// Level 99 is treated as the cap and shows 0 remaining.
			if (swordData["party"][idx]["level"].ToString() != "99") {
				var serial_id = int.Parse( swordData["party"][idx]["sword_id"].ToString() );
				// Remaining exp is the next level's Sword_exp for the sword's grow type minus
				// current exp: at level 10 with exp 1200, and 1500 needed for level 11, it shows
				// 300.
				mNextExp.text = (SwordLevelMasterTable.getData(int.Parse(swordData["party"][idx]["level"].ToString()) + 1, SwordMasterTable.getData(serial_id).Grow_type).Sword_exp - int.Parse(swordData["party"][idx]["exp"].ToString())).ToString();
			} else {
				mNextExp.text = "0";
			}
			mGetExp.text = resultData["party"]["slot"][idx]["get_exp"].ToString();
			memberIdx++;
		}
		
		// Same compact tail as in SetPartyInfo, so partyExpContent must also hold six entries.
		for (var i = memberIdx = memberIdx - 1 ; i < SLOT_NUM_MAX; i++) {
			nextExp[i].gameObject.SetActive(false);
			getExp[i].gameObject.SetActive(false);
			partyExpContent[i].gameObject.SetActive(false);
		}
	}
	
	public void ShowPartyStatus() {
		QrsM = GetComponent<QuestResultScriptManager>();
		JsonData Json = QrsM.jsonResult;
		// The player and enemy sequences run at the same time; ShowStatusCheck polls their flags
		// and calls showResult once both finish.
		StartCoroutine(ShowPlayerStatus(playerSwordStatus, playerSwordStatusContent));
		StartCoroutine(ShowEnemyStatus(enemySwordStatus, enemySwordStatusContent));
		StartCoroutine(ShowStatusCheck());
	}
	
	/// <summary>
	/// For each recorded player slot, spawns a label under its status holder and waits for it to
	/// finish before the next. It then rolls random headcounts for about one second and settles on
	/// the real life, soldier and retire values.
	/// </summary>
	public IEnumerator ShowPlayerStatus(Dictionary<int,string> playerStatus, Dictionary<int,GameObject> playerStatusContent)
	{
		foreach(int key in playerStatusContent.Keys)
		{
			// 階層にPlayerStatus.Valueから子を作成
			GameObject obj = playerStatusContent[key];
			GameObject statusObj = (GameObject)GameObject.Instantiate(statusPrefab);
			StatusInParam param = statusObj.GetComponent<StatusInParam>();
			
			// Parentを対象の刀剣に設定
			statusObj.transform.SetParent(obj.transform,false);
			
			// StatusInString（OunかCrash）から判断しTextに代入
			param.Oun.text = ChengeTextStatus(QrsM.jsonResult["player"],key.ToString());
			param.Oun.color = ChengeTextColor(QrsM.jsonResult["player"],key.ToString());
			
			// Status 4 also fills the Crash text with the status-3 label in red and plays CrashIn;
			// other codes play OunIn.
			if(QrsM.jsonResult["player"]["party"]["slot"][ key.ToString()]["status"].ToString() == "4") {
				param.Crash.text = ChengeTextStatus(QrsM.jsonResult["player"],key.ToString(),true);
				param.Crash.color = ChengeTextColor(QrsM.jsonResult["player"],key.ToString(),true);
				// StatusAnimationスタート
				statusObj.GetComponent<Animator>().SetTrigger("CrashIn");
			} else {
				// StatusAnimationスタート
				statusObj.GetComponent<Animator>().SetTrigger("OunIn");
			}
			// end is set by StatusInParam.MoveEnd, so until that is called this coroutine waits
			// here and showResult does not run.
			while(!param.end)
			{
				yield return null;
			}
		}
		float actiontime = 1f;
		var CountUpSurvivalNumHundred = 0;
		var CountUpSoldierNumHundred = 0;
		var CountUpNumOne = 0;
		// Advances one frame per pass until the frame times add up past one second, about sixty
		// passes at 60 fps.
		while ( actiontime >= 0)
		{
			int survivalNumMax = int.Parse(QrsM.jsonResult["player"]["life_max"].ToString());
			// The int Random.Range excludes its maximum, so a life_max of 100 shows 0 to 99, and a
			// max of 0 shows 0.
			CountUpSurvivalNumHundred = Random.Range(0, survivalNumMax);
			
			int soldierNumMax = int.Parse(QrsM.jsonResult["player"]["soldier_max"].ToString());
			CountUpSoldierNumHundred = Random.Range(0, soldierNumMax);
			
			CountUpNumOne = Random.Range(0, QrsM.jsonResult["player"]["party"]["slot"].Count );
			
			actiontime -= Time.deltaTime;
			QrsM.PlayerSurvivalNum.text = CountUpSurvivalNumHundred.ToString();
			QrsM.PlayerSoldierNum.text = CountUpSoldierNumHundred.ToString();
			QrsM.PlayerDeathNum.text = CountUpNumOne.ToString();
			yield return null;
		}
		QrsM.PlayerSurvivalNum.text = QrsM.jsonResult["player"]["life"].ToString();
		QrsM.PlayerSoldierNum.text = QrsM.jsonResult["player"]["soldier"].ToString();
		QrsM.PlayerDeathNum.text = QrsM.jsonResult["player"]["retire"].ToString();
		playerStatusFlag = true;
		yield break;
	}
	
	/// <summary>
	/// Mirror of ShowPlayerStatus for the enemy side, reading the "enemy" result and writing the
	/// Enemy texts; its parameters hold enemy data despite their names.
	/// </summary>
	public IEnumerator ShowEnemyStatus(Dictionary<int,string> playerStatus, Dictionary<int,GameObject> playerStatusContent)
	{
		foreach(int key in playerStatusContent.Keys)
		{
			// 階層にPlayerStatus.Valueから子を作成
			GameObject obj = playerStatusContent[key];
			GameObject statusObj = (GameObject)GameObject.Instantiate(statusPrefab);
			StatusInParam param = statusObj.GetComponent<StatusInParam>();
			
			// Parentを対象の刀剣に設定
			statusObj.transform.SetParent(obj.transform,false);
			
			// StatusInString（OunかCrash）から判断しTextに代入
			param.Oun.text = ChengeTextStatus(QrsM.jsonResult["enemy"],key.ToString());
			param.Oun.color = ChengeTextColor(QrsM.jsonResult["enemy"],key.ToString());
			
			if(QrsM.jsonResult["enemy"]["party"]["slot"][ key.ToString()]["status"].ToString() == "4") {
				param.Crash.text = ChengeTextStatus(QrsM.jsonResult["enemy"],key.ToString(),true);
				param.Crash.color = ChengeTextColor(QrsM.jsonResult["enemy"],key.ToString(),true);
				// StatusAnimationスタート
				statusObj.GetComponent<Animator>().SetTrigger("CrashIn");
			} else {
				// StatusAnimationスタート
				statusObj.GetComponent<Animator>().SetTrigger("OunIn");
			}
			while(!param.end)
			{
				yield return null;
			}
		}
		
		float actiontime = 1f;
		var CountUpSurvivalNumHundred = 0;
		var CountUpSoldierNumHundred = 0;
		var CountUpNumOne = 0;
		while ( actiontime >= 0)
		{
			int survivalNumMax = int.Parse(QrsM.jsonResult["enemy"]["life_max"].ToString());
			CountUpSurvivalNumHundred = Random.Range(0, survivalNumMax);
			int soldierNumMax = int.Parse(QrsM.jsonResult["enemy"]["soldier_max"].ToString());
			CountUpSoldierNumHundred = Random.Range(0, soldierNumMax);
			CountUpNumOne = Random.Range(0, QrsM.jsonResult["enemy"]["party"]["slot"].Count );
			actiontime -= Time.deltaTime;
			QrsM.EnemySurvivalNum.text = CountUpSurvivalNumHundred.ToString();
			QrsM.EnemySoldierNum.text = CountUpSoldierNumHundred.ToString();
			QrsM.EnemyDeathNum.text = CountUpNumOne.ToString();
			yield return null;
		}
		QrsM.EnemySurvivalNum.text = QrsM.jsonResult["enemy"]["life"].ToString();
		QrsM.EnemySoldierNum.text = QrsM.jsonResult["enemy"]["soldier"].ToString();
		QrsM.EnemyDeathNum.text = QrsM.jsonResult["enemy"]["retire"].ToString();
		enemyStatusFlag = true;
		yield break;
	}

	//負傷状態の表示文字列
	private string ChengeTextStatus(JsonData json,string key,bool flag = false)
	{
		// Maps status codes 1 to 5 to their bracketed labels; any other code gives an empty
		// string.
		string TexttmpStatus = string.Empty;
		if (json["party"]["slot"][ key]["status"].ToString() == "1") {
			TexttmpStatus = "【軽傷】";
		} else if (json["party"]["slot"][ key]["status"].ToString() == "2") {
			TexttmpStatus = "【中傷】";
		} else if (json["party"]["slot"][ key]["status"].ToString() == "3") {
			TexttmpStatus = "【重傷】";
		} else if (json["party"]["slot"][ key]["status"].ToString() == "4") {
			TexttmpStatus = "【戦線崩壊】\u3000";
		} else if (json["party"]["slot"][ key]["status"].ToString() == "5") {
			TexttmpStatus = "【破壊】";
		}
		// flag replaces any label with the status-3 label, as used for the Crash text.
		if(flag)
		{
			TexttmpStatus = "【重傷】";
		}
		return TexttmpStatus;
	}
	private Color32 ChengeTextColor(JsonData json,string key,bool flag = false)
	{
		// Unknown codes fall back to white, and every colour here, including the fallback, has
		// alpha 0.
		Color32 tmpStatus = new Color32(255,255,255,0);
		if (json["party"]["slot"][ key]["status"].ToString() == "1") {
			//黄色
			tmpStatus = new Color32(239,197,4,0);
		} else if (json["party"]["slot"][ key]["status"].ToString() == "2") {
			//オレンジ
			tmpStatus = new Color32(254,126,3,0);
		} else if (json["party"]["slot"][ key]["status"].ToString() == "3") {
			//赤
			tmpStatus = new Color32(255,0,0,0);
		} else if (json["party"]["slot"][ key]["status"].ToString() == "4") {
			//灰色
			tmpStatus = new Color32(219,219,219,0);
		} else if (json["party"]["slot"][ key]["status"].ToString() == "5") {
			//グレー
			tmpStatus = new Color32(169,169,169,0);
		}
		if(flag)
		{
			tmpStatus = new Color32(255,0,0,0);
		}
		return tmpStatus;
	}
	
	/// <summary>
	/// Finishes the result screen only after both label sequences have raised their flags, checking
	/// once per frame.
	/// </summary>
	public IEnumerator ShowStatusCheck()
	{
		while(!playerStatusFlag || !enemyStatusFlag)
		{
			yield return null;
		}
		GetComponent<QuestResultScriptManager>().showResult();
	}
	
}
