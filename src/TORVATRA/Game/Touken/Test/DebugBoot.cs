/*
 * Runs a debug start-up sequence as a single coroutine. It logs in with the user id and password
 * set in the Inspector, preloads the listed asset bundles into the pool, loads every master table
 * from the "masterdata" bundle and downloads the ADV bundles. It then registers one sound, opens
 * the configured start view and destroys its own object. Each step waits for the one before it
 * through yield return StartCoroutine, so later steps can rely on the asset bundle manager and
 * player data set up earlier. A successful login fills the serialized PlayerData from the
 * /login/start response.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Boot;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using LitJson;
using TORVATRA.Game.Touken.Util;


namespace TORVATRA.Game.Touken.Test
{
	public class DebugBoot : SingletonMonoBehaviour<BootManager>
	{

		// Authorization login Panel
		[SerializeField]
		private string PlatformPlayerId;
		[SerializeField]
		private string userId;
		[SerializeField]
		private string passwd;
		[SerializeField]
		private string	StartViewName;


		[SerializeField]
		private TORVATRA.Game.Touken.Conf.ToukenConf conf;
		
		[SerializeField]
		private TORVATRA.Game.Touken.Conf.PlayerData playerData;
		
		// Asset pre load AssetBundles
		[SerializeField]
		private List<string> PreLoadAssetBundles = new List<string>();
		
		/// <summary>
		/// Steps run strictly in sequence. _Authenticate returns normally even when login is
		/// refused or the account is not registered, so preloading, master data loading and the
		/// rest still run in those cases.
		/// </summary>
		private IEnumerator Start ()
		{
			yield return StartCoroutine (_Authenticate ());

			yield return StartCoroutine (Preload ());

			yield return StartCoroutine (LoadAllMasterData ());

			yield return StartCoroutine (Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.ADV.AdvManager>.Instance.AdvBundleDownload());

			TORVATRA.Game.Media.SoundPool snd = TORVATRA.Game.Media.SoundPool.getInstance (4);
			snd.load ("03_selectsound_a.mp3", "jar:file://" + UnityEngine.Application.dataPath + "!/assets/sounds/03_selectsound_a.mp3");

			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView (StartViewName, false);

			// Destroying this object also stops any coroutine still running on this component, so
			// nothing may be left pending on it once the start view is enabled.
			Destroy (gameObject);
		}

		/// <summary>
		/// The single "masterdata" bundle is loaded into one name-to-object dictionary, and every
		/// table's Load then reads from that shared dictionary. The Load calls come after the
		/// yield, so the bundle has finished loading before any table reads it.
		/// </summary>
		private IEnumerator LoadAllMasterData(){
			List<string> masterLoadList = new List<string> ();
			masterLoadList.Add ("masterdata");
			Dictionary<string, UnityEngine.Object> masterdataDic = new Dictionary<string, UnityEngine.Object> ();

			yield return StartCoroutine (Common.SingletonMonoBehaviour<AssetBundleManager>.Instance.Load (masterLoadList, masterdataDic));

			
			Master.ConquestFieldMasterTable.Load(masterdataDic);
			Master.ConquestMasterTable.Load(masterdataDic);
			Master.ConquestRewardMasterTable.Load(masterdataDic);
			Master.ConsumableMasterTable.Load(masterdataDic);
			Master.EpisodeMasterTable.Load(masterdataDic);
			Master.EquipMasterTable.Load(masterdataDic);
			EventMasterTable.Load(masterdataDic);
			EventFieldMasterTable.Load(masterdataDic);
			EventLayerMasterTable.Load(masterdataDic);
			EventSquareMasterTable.Load(masterdataDic);
			Master.FieldMasterTable.Load(masterdataDic);
			Master.FieldSquareMasterTable.Load(masterdataDic);
			Master.FormationMasterTable.Load(masterdataDic);
			Master.FurnitureMasterTable.Load(masterdataDic);
			Master.LevelMasterTable.Load(masterdataDic);
			Master.MissionMasterTable.Load(masterdataDic);
			Master.MissionConditionMasterTable.Load(masterdataDic);
			Master.MissionRewardMasterTable.Load(masterdataDic);
			Master.SceneMasterTable.Load(masterdataDic);
			Master.ShopMasterTable.Load(masterdataDic);
			Master.SwordCompositionMasterTable.Load(masterdataDic);
			Master.SwordLevelMasterTable.Load(masterdataDic);
			Master.SwordMasterTable.Load(masterdataDic);
			Master.VoiceMasterTable.Load(masterdataDic);
		}

		#region INTERNAL PROCEDURE
		
		/// <summary>
		/// The asset bundle manager is initialized from conf.AssetBundleUrl before the login
		/// request. LoginWorld and LoginStart run only when the login reports no maintenance, no
		/// error and a registered account.
		/// </summary>
		private IEnumerator _Authenticate(){
			// Game server verification
			SetPlayerPrefs();
			
			// Asynchronous AssetBundle
			yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Initialize(conf.AssetBundleUrl, ToukenAppServerRequest.AssetVer));
			
			Auth auth = GetComponent<Auth>();
			auth.AppId = conf.AppId;
			// GetBaseUrl is read at this point, so the base URL must already be set before this
			// coroutine starts.
			auth.GameServerUrl = ToukenAppServerRequest.GetBaseUrl();
			auth.userId = userId;
			auth.passwd = passwd;
			
			yield return StartCoroutine(auth.Login());
			if(!auth.IsMaintenance && !auth.HasError && auth.IsRegisterd)
			{

					// LoginWorld finishes before LoginStart, so /login/start is only sent after
					// the world login has completed.
					yield return StartCoroutine(auth.LoginWorld());

					yield return StartCoroutine(LoginStart());

			}
			yield return null;
		}
	
		/// <summary>
		/// Every bundle in PreLoadAssetBundles goes into one temporary dictionary, and the whole
		/// set is handed to PoolManager in a single Add call. The manager is called even when the
		/// list is empty.
		/// </summary>
		private IEnumerator Preload(){
			Dictionary<string, UnityEngine.Object> tmp = new Dictionary<string, UnityEngine.Object> ();
			yield return StartCoroutine (Common.SingletonMonoBehaviour<AssetBundleManager>.Instance.Load (PreLoadAssetBundles, tmp));
			
			Common.SingletonMonoBehaviour<PoolManager>.Instance.Add (tmp);
		}
		#endregion
		
		/// <summary>
		///  Login/start Playerinformation acquired
		/// </summary>
		public IEnumerator LoginStart(){
			JsonData Json;
			// The response is read into Json before the using block disposes the request. All the
			// player fields below are filled from Json after that.
			using (ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				yield return StartCoroutine(req.api("/login/start", null, true));
				Json = req.getReceiveJsonData();
			}		
			//Character basic information
			playerData.name           = Json["name"].ToString();
			playerData.level          = JsonUtil.toInt(Json["level"]);
			playerData.exp            = JsonUtil.toInt(Json["exp"]);
			playerData.max_sword      = JsonUtil.toInt(Json["max_sword"]);
			playerData.max_equip      = JsonUtil.toInt(Json["max_equip"]);
			playerData.tutorial       = JsonUtil.toInt(Json["tutorial"]);
			playerData.secretary      = JsonUtil.toInt(Json["secretary"]);
			playerData.secretary_serial_id      = JsonUtil.toInt(Json["secretary_serial_id"]);
			playerData.secretary_hp   = JsonUtil.toInt(Json["secretary_hp"]);
			playerData.secretary_hp_max   = JsonUtil.toInt(Json["secretary_hp_max"]);
			
			//Amount possessed
			playerData.money          = JsonUtil.toInt(Json["currency"]["money"]);
			playerData.setItem(Json["item"]);
			playerData.UpdateItemNum(Json, "item");
			
			//Status of material
			playerData.bill          = JsonUtil.toInt(Json["resource"]["bill"]);
			playerData.charcoal       = JsonUtil.toInt(Json["resource"]["charcoal"]);
			playerData.steel         = JsonUtil.toInt(Json["resource"]["steel"]);
			playerData.coolant          = JsonUtil.toInt(Json["resource"]["coolant"]);
			playerData.file      = JsonUtil.toInt(Json["resource"]["file"]);
			
			//Number of items
			playerData.max_party      = JsonUtil.toInt(Json["max_party"]);
			playerData.forge_slot     = JsonUtil.toInt(Json["forge_slot"]);
			playerData.repair_slot    = JsonUtil.toInt(Json["repair_slot"]);
			
			//Inventory information
			playerData.setFurniture(Json["furniture"]);
			playerData.setNews(Json["news"]);
			playerData.setLeave(Json["leave"]);
			playerData.setBack(Json["back"]);
			
			//Inspection completion time
			playerData.duty_end_time = String.Empty;								//Analysis-level completion initialization: None
			// The server's current time is kept in a static field of SwordInfoSprite, so every
			// user of that class sees the same value.
			SwordInfoSprite.mNowTime = Json["now"].ToString();						//Now store time.
			
			// The end time was reset above, so a response whose duty node is empty leaves it
			// empty. For example, duty {} has Count 0 and keeps String.Empty, while a duty node
			// with finished_at copies that value.
			if(Json["duty"].Count > 0){
				playerData.duty_end_time = Json["duty"]["finished_at"].ToString();	//Analysis-level completion: Present
			}

			yield return null;
		}
	
		/// <summary>
		/// Initial settings of PlayerPrefs
		/// Save volume management value.
		/// </summary>
		public void SetPlayerPrefs()
		{
			// All three volumes are set to 0.4 without any check, overwriting previously saved
			// values each time _Authenticate runs.
			PlayerPrefs.SetFloat ("MUSIC", 0.4f);
			PlayerPrefs.SetFloat ("SE"   , 0.4f);
			PlayerPrefs.SetFloat ("VOICE", 0.4f);
		}
	}
}
