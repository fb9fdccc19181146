/*
 * Runs the screen between choosing a practice opponent and the battle result. Enabling the object
 * sets the Update state to data loading, and Update dispatches on mRNo through an array of
 * handlers. SetData calls the practice scout API, loads the assets for the sword in slot 1, fades
 * in and builds the pre-battle object. UpdateResultChk then waits for the battle script's result
 * to reach its finish animation before showing the return toggle. ResultToPractice fades out and
 * switches back to the practice object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Practice
{
	public class PracticeBattleBefore : TORVATRAMonoBehaviour {
		//update番号
		private const int UPDATE_RNO_STAY_ =0;
		/// <summary>
		/// OnEnable sets this state. The next Update starts SetData once and moves to the idle
		/// state, and SetData itself sets the result check state when it finishes.
		/// </summary>
		private const int UPDATE_RNO_DATA_ =1;
		private const int UPDATE_RNO_FADEIN_ =2;
		private const int UPDATE_RNO_RESULT_CHK_ = 3;

		private const string ANIME_NAME_EM_SEARCH_ = "Base Layer.EnemySearch";
		public const string ANIME_FLG_PRACTICE_ = "PracticeFlag"; //敵索出

		private const string ANIME_STATE_NAME_END_ = "Base Layer.FinishResult"; //終了文アニメ姿勢名

		public Touken.API.PracticeData mPracticeData; //データコンテナ

		public GameObject mPractice;

		[SerializeField]
		private GameObject mScreenCanvas;
		[SerializeField]
		private Camera mScreenCamera;
		
		public GameObject mToggleObj; //戻るトグル親オブジェクト
		public UnityEngine.UI.Toggle mToggleReturn; //戻るトグル

		public GameObject mBattleScript; //戦闘スクリプトオブジェクト

		public GameObject mPreBattlePrefab; //PreBattlePrefab

		[HideInInspector]
		public GameObject mPreBattle; //Battleorkset
		public GameObject Panel;

		public AudioClip mSelectSe;//セレクト音

		private int mRNo; //Update管理番号

		private Conf.PlayerData PlayerData; //プレイヤーデータ

		/// <summary>
		/// Runs on every activation, so each time the object is switched on again the whole SetData
		/// sequence, including the scout request, runs afresh.
		/// </summary>
		void OnEnable() {
			mRNo = UPDATE_RNO_DATA_;
			PlayerData = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
		}

		void Update() {
			// The array is rebuilt every frame, and its order must match the UPDATE_RNO_
			// constants. If mRNo falls outside 0 to 3, Update does nothing.
			VOID_FUNC[] func = {
				UpdateStay,
				UpdateData,
				UpdateFadein,
				UpdateResultChk
			};
			if (mRNo >= 0 && mRNo < func.Length)
				func [mRNo] ();
		}

		private void UpdateStay() {}

		private void UpdateData() {
			// mRNo moves to idle right after the start, so later frames do not start SetData again
			// while it waits on the network and on asset loads.
			StartCoroutine(SetData());
			mRNo = UPDATE_RNO_STAY_;
		}
		/// <summary>
		/// 最初の画面の準備
		/// </summary>
		/// <returns>The data.</returns>
		private IEnumerator SetData() {
			//敵偵察API
			var param = new Dictionary<string, string>();
			// The selected party and opponent are zero-based statics, while the request and the
			// data dictionaries use one-based string keys. For example, selected party 0 becomes
			// party_no "1".
			param.Add("party_no", (PracticeParty.mSelectParty + 1).ToString());
			param.Add("target_id", mPracticeData.Practice.summary[(PracticeSelect.mSelectId + 1).ToString()].enemy_id);
			ToukenAppServerRequest req = new ToukenAppServerRequest(this);
			yield return StartCoroutine(req.api("/battle/practicescout", param, false)); //演習偵察スタート

			// This is read only after the request coroutine has finished. Its formation_id drives
			// the scout success flag, the formation text and SetAdvantage below.
			LitJson.JsonData result = req.getReceiveJsonData();

			//アセットバンドル用
			int sword_id = int.Parse(mPracticeData.Practice.sword[mPracticeData.Practice.party[(PracticeParty.mSelectParty + 1).ToString()].slot["1"].serial_id].sword_id); //剣ID
			// The sword in slot 1 of the selected party decides which prefab, talk sprite and
			// scout voice are loaded. Its damage state picks the Injury or Battle folder through
			// SecretaryDamageCheckToPath(true, ...).
			List<string> BundleList = new List<string>();
			string swordBattlePrefabPath = Util.AssetPathUtil.GetSwordPrefabPath(sword_id) + "Common/" + SecretaryDamageCheckToPath(true ,mPracticeData.Practice.sword[mPracticeData.Practice.party[(PracticeParty.mSelectParty + 1).ToString()].slot["1"].serial_id]) + ".prefab";
			string swordBattleSpritePath = Util.AssetPathUtil.GetSwordSpritePath(sword_id) + "Talk/" + Util.AssetPathUtil.toPadLeft(sword_id) + "_" + SecretaryDamageCheckToPath(true ,mPracticeData.Practice.sword[mPracticeData.Practice.party[(PracticeParty.mSelectParty + 1).ToString()].slot["1"].serial_id]) + ".png";
			string pinSpotShaderPath = "Touken/Shaders/PinSpot.shader";
			const int BGM_NUM_ = 5;
			string bgmPath = Util.AssetPathUtil.GetBGMPath(BGM_NUM_);

			//ボイスバンドル
			const int SCOUT_VOICE_NUM = 41;
			string ScoutVoicePath = Util.VoicePathUtil.GetVoicePath("QuestMap", sword_id, SCOUT_VOICE_NUM);

			BundleList.Add(swordBattlePrefabPath);
			BundleList.Add(swordBattleSpritePath);
			BundleList.Add(pinSpotShaderPath);
			BundleList.Add(bgmPath);
			BundleList.Add(ScoutVoicePath);
			Dictionary<string, Object> Assets = new Dictionary<string, Object>();
			// LoadAssets fills Assets keyed by the same path strings, which is why each path is
			// kept in a local and reused as the lookup key below.
			yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
			Shader PinSpotShader = Assets [pinSpotShaderPath] as Shader;
			// The scout prefab is created before the fade-in. It is only parented under the
			// pre-battle object once that object has been built.
			GameObject EnemySearch = Instantiate(Assets[swordBattlePrefabPath]) as GameObject;
			EnemySearch.GetComponent<UnityEngine.UI.Image>().sprite = Assets[swordBattleSpritePath] as Sprite;

			// フェードイン
			yield return StartCoroutine (SingletonMonoBehaviour<SceneManager>.Instance.FadeInStart());

			// Preset化
			mPreBattle = Instantiate(mPreBattlePrefab); //インスタンス化
			mPreBattle.GetComponent<Touken.PreBattle.PreBattle>().SelectionSE = mSelectSe;
			mPreBattle.transform.SetParent(Panel.transform, false);
			Touken.PreBattle.PreBattle pre_battle = mPreBattle.GetComponent<Touken.PreBattle.PreBattle>();
			// The back-key callbacks are reset before the pre-battle object takes over the screen.
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			pre_battle.ScriptObj = this.gameObject;
			pre_battle.SearchLightObject.GetComponent<MathSinScript>().ScreenCamera = mScreenCamera;
			mPreBattle.GetComponent<Animator>().SetBool(ANIME_FLG_PRACTICE_, true);

			pre_battle.BattleScriptObj = mBattleScript;
			// This links the pre-battle object and the battle script in both directions.
			// UpdateResultChk later reads BattleResult from this same battle script.
			mBattleScript.GetComponent<Touken.Battle.BattleScript>().PreBattle = pre_battle;

			EnemySearch.transform.SetParent(mPreBattle.GetComponent<Touken.PreBattle.PreBattle>().SearchEnemyContentParent.transform, false);
			// A formation_id of 0 leaves the scout flag false, shows 不明 as the formation, and is
			// also what SetAdvantage receives.
			pre_battle.SearchLightObject.GetComponent<MathSinScript>().ScoutScuccessFlag = ((result["formation_id"]).ToString() != "0");//0は偵していない

			int formation_id = int.Parse(result["formation_id"].ToString());
			if(formation_id == 0) {
				mPreBattle.GetComponent<Touken.PreBattle.PreBattle>().EnemyFormationText.GetComponent<Text>().text = "不明";
			} else {
				mPreBattle.GetComponent<Touken.PreBattle.PreBattle>().EnemyFormationText.GetComponent<Text>().text = Touken.Master.FormationMasterTable.getData(formation_id).Formation_name;
			}

			AudioClip BGM = Assets[bgmPath] as AudioClip;
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(BGM);
			AudioClip ScoutVoice = Assets[ScoutVoicePath] as AudioClip;
			SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(ScoutVoice);
			
			// This needs a QuestMapScript on this same object, through which each background in
			// the pre-battle formation list is reset.
			for(int i = 0; i < pre_battle.FormationListBackGround.Length; ++i) {
				this.GetComponent<Touken.QuestMap.QuestMapScript>().ResetFormationBackGround(pre_battle.FormationListBackGround[i]);
			}

			// 有利不利設定
			mPreBattle.GetComponent<Touken.PreBattle.PreBattle>().SetAdvantage(int.Parse(result["formation_id"].ToString()));
			
			// shader 変更
			pre_battle.SearchLightObject.GetComponent<MathSinScript>().ShaderObj.material.shader = PinSpotShader;

			// UpdateResultChk starts polling only from here, after all of the pre-battle setup is
			// in place.
			mRNo = UPDATE_RNO_RESULT_CHK_;
		}

		/// <summary>
		/// Uses the same start-then-idle pattern as UpdateData; FadeIn moves on to the result check
		/// when it is done.
		/// </summary>
		private void UpdateFadein() {
			StartCoroutine(FadeIn());
			mRNo = UPDATE_RNO_STAY_;
		}

		/// <summary>
		/// フェードイン
		/// </summary>
		/// <returns></returns>
		private IEnumerator FadeIn() {

			// フェードイン
			yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeInStart());

			mRNo = UPDATE_RNO_RESULT_CHK_;
		}

		/// <summary>
		/// 終了チェック
		/// </summary>
		private void UpdateResultChk() {
			//リザルト情報があるか？チェック
			if(mBattleScript.GetComponent<Touken.Battle.BattleScript>().BattleResult == null) {
				// Polled every frame until the battle script has a result object; nothing else
				// happens in this state before then.
				return;
			}

			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();

			//リザルト完了アニメか？チェック
			if(mBattleScript.GetComponent<Touken.Battle.BattleScript>().BattleResult.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash(ANIME_STATE_NAME_END_)) {
				return;
			}

			//戻るトグル出現
			mToggleReturn.enabled =true;
			mToggleObj.SetActive(true);

			// Going back to idle means the toggle is shown only once; from there, ResultToPractice
			// reacts to the player's input.
			mRNo = UPDATE_RNO_STAY_;
		}

		private delegate void VOID_FUNC();

		/// <summary>
		/// 戻る！
		/// </summary>
		public void ResultToPractice() {
			// The toggle is hidden and disabled before the coroutine starts, so it cannot start a
			// second fade-out.
			mToggleObj.SetActive(false);
			mToggleReturn.enabled =false;

			StartCoroutine(resultToPractice());
		}

		/// <summary>
		/// 戻るコルチン
		/// </summary>
		/// <returns></returns>
		private IEnumerator resultToPractice() {
			// フェードアウト
			yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeOutStart());

			//一旦isActiveを解除
			mBattleScript.GetComponent<Touken.Battle.BattleScript>().ResetObjectsOnPractice();

			// setactive
			Destroy(mBattleScript.GetComponent<Touken.Battle.BattleScript>().BattleResult);
			// Deactivating this object ends the Update polling. The next activation runs OnEnable
			// and loads everything again.
			gameObject.SetActive(false);
			mPractice.SetActive(true);

			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}
		/// <summary>
		/// フォルダを振り分ける変換			
		/// </summary>
		/// <returns>フォルダ名</returns>
		/// <param name="BattleFlag">If set to <c>true</c> battle flag.</param>
		/// <param name="sword">Sword.</param>
		private string SecretaryDamageCheckToPath(bool BattleFlag, API.Practice.cSword sword) {
			string Path = string.Empty;
			
			// hp and hp_max are strings in the sword data and are parsed here, so a non-numeric
			// value throws.
			int Damaged = ViewHelper.SwordData.DamageCheck(int.Parse(sword.hp), int.Parse(sword.hp_max)); //ダメージが度合い
			
			// A damage level of 1 or more picks Injury. A level of 0 or below picks Battle when
			// BattleFlag is true, and Normal otherwise. Every int falls into one of the branches,
			// so Path is always set.
			if (Damaged >= 1) {
				Path = "Injury";
			} else if (Damaged <= 0) {
				// 耐久地が0以下であれば通常発揮
				if(BattleFlag == true) {
					Path = "Battle";
				} else {
					Path = "Normal";
				}
			}
			
			return Path;
		}
	}
}
