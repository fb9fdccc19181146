/*
 * Drives a debug boot that first asks the game server which application server to use, then logs
 * in and loads everything before revealing a view. Start posts the client version to /ver and
 * stores the returned url as the shared base URL, which _Authenticate and later requests read.
 * After a registered login, the asset bundle manager is pointed at the static server named in the
 * login result. Sound, preload bundles, master tables, ADV bundles and common sprites are then
 * loaded in that order. If login is refused, StopAllCoroutines halts the whole sequence, so the
 * fade-out and the ActiveViwe activation never happen.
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
	/// <summary>
	/// Boot Test Script
	/// </summary>
	public class DebugManager : SingletonMonoBehaviour<DebugManager>
	{
		// Authorization login Panel
		[SerializeField]
		private string userId;
		[SerializeField]
		private string passwd;
		[SerializeField]
		private GameObject	ActiveViwe;

		[SerializeField]
		private TORVATRA.Game.Touken.Conf.ToukenConf conf;
		
		[SerializeField]
		private TORVATRA.Game.Touken.Conf.PlayerData playerData;
		
		// Asset pre load AssetBundles
		[SerializeField]
		private List<string> PreLoadAssetBundles = new List<string>();
		
		
		// Initialization processing 
		private void Awake()
		{
		}
		
		// Confirmation of game version subsequent processing start-up
		private IEnumerator Start ()
		{
			//	Version confirmation
			ToukenAppServerRequest req = new ToukenAppServerRequest(this);
			// Device is sent as the fixed string "2" alongside the version that GetClientVersion
			// returns.
			var param = new Dictionary<string, string> ();
			param.Add ("app_ver"    , GetClientVersion() ); 
			param.Add ("device"    , "2" ); 
			// This request goes to conf.GameServerUrl rather than to the base URL, because the
			// base URL is only set from this reply.
			yield return StartCoroutine (req.postRequestSimple (conf.GameServerUrl + "/ver", param)); 
			//Data to be used only in setting the URL.
			JsonData data = req.getReceiveJsonData ();
			//Set the URL of the application server to be used by AP
			ToukenAppServerRequest.SetBaseUrl(data ["url"].ToString());
			req.Dispose ();
			
			// Subsequent general start
			yield return StartCoroutine (_Authenticate ());
			// This point is reached only if _Authenticate did not call StopAllCoroutines, that is,
			// after a registered login with no maintenance and no error.
			yield return StartCoroutine (Common.SingletonMonoBehaviour<SoundManager>.Instance.Initialize ());
			// Preload is skipped for an empty list, so PoolManager is not called with an empty
			// dictionary.
			if(PreLoadAssetBundles.Count > 0){
				yield return StartCoroutine (Preload ());
			}
			yield return StartCoroutine (LoadAllMasterData ());
			yield return StartCoroutine (Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.ADV.AdvManager>.Instance.AdvBundleDownload());
			// This requires a CommonItemManager on the same GameObject, because GetComponent looks
			// it up there.
			yield return StartCoroutine (this.gameObject.GetComponent<CommonItemManager>().initCommonSpriteWithoutAssets());
			
			SingletonMonoBehaviour<SceneManager>.Instance.FadeOut (null, "FadeFlag");
			// The view is activated last, after every load above has finished.
			ActiveViwe.SetActive(true);
		}
		
		/// <summary>
		/// The version name read from AndroidBundleVersionManager is also stored in the static
		/// ToukenAppServerRequest.clientVersion, so building the /ver parameters sets that field as
		/// a side effect. The "0.0" start value is replaced before it is ever returned.
		/// </summary>
		private string GetClientVersion(){
			string clientVersion = "0.0";
			clientVersion = TORVATRA.Game.Common.AndroidBundleVersionManager.GetVersionName();
			ToukenAppServerRequest.clientVersion = clientVersion;
			return clientVersion;
		}
		
	
		/// <summary>
		/// All table Load calls run after the "masterdata" bundle has finished loading into
		/// masterdataDic. This list also loads ItemImageMasterTable, which the boot sequence in
		/// DebugBoot does not.
		/// </summary>
		private IEnumerator LoadAllMasterData(){

			List<string> masterLoadList = new List<string> ();
			masterLoadList.Add ("masterdata");
			Dictionary<string, UnityEngine.Object> masterdataDic = new Dictionary<string, UnityEngine.Object> ();
			
			yield return StartCoroutine (SingletonMonoBehaviour<AssetBundleManager>.Instance.Load (masterLoadList, masterdataDic));
			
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
			
			Master.ItemImageMasterTable.Load(masterdataDic);
		}
		
		#region INTERNAL PROCEDURE
		
		private IEnumerator _Authenticate(){
			// Game server verification
			
			Auth auth = GetComponent<Auth>();
			auth.AppId = conf.AppId;
			// Reads the base URL that Start stored from the /ver reply, so this coroutine must run
			// after that request.
			auth.GameServerUrl = ToukenAppServerRequest.GetBaseUrl();
			auth.userId = userId;
			auth.passwd = passwd;
			
			yield return StartCoroutine(auth.Login());
			
			if (!auth.IsMaintenance && !auth.HasError){
				//When registered
				if( auth.IsRegisterd){
					yield return StartCoroutine(auth.LoginWorld());
					yield return StartCoroutine(LoginStart());
					
					// The asset bundle manager is initialized only here, after LoginStart, using
					// auth.StaticServerUrl plus the base path from UrlUtil.
					yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Initialize(auth.StaticServerUrl + Util.UrlUtil.GetAssetBundleBasePath(), ToukenAppServerRequest.AssetVer));
					
				}
				else{
					// An unregistered account stops every coroutine on this object, including
					// Start, once this coroutine reaches its next yield.
					base.StopAllCoroutines();
				}
			}
			else{
				base.StopAllCoroutines();
			}
			
			yield return null;
		}
		
		/// <summary>
		/// Loads the PreLoadAssetBundles list into one dictionary and passes the whole set to
		/// PoolManager in a single call.
		/// </summary>
		private IEnumerator Preload(){
			Dictionary<string, UnityEngine.Object> tmp = new Dictionary<string, UnityEngine.Object> ();
			yield return StartCoroutine (SingletonMonoBehaviour<AssetBundleManager>.Instance.Load (PreLoadAssetBundles, tmp));
			
			SingletonMonoBehaviour<PoolManager>.Instance.Add (tmp);
		}
		
		#endregion
		
		
		
		/// <summary>
		///  Login/start Playerinformation acquired
		/// </summary>
		public IEnumerator LoginStart(){
			JsonData Json;
			// The reply is read into Json inside the using block, and the request is disposed
			// before the fields below are filled from it.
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
			// The server's "now" value goes into a static field of SwordInfoSprite, so the value
			// is shared by every user of that class.
			SwordInfoSprite.mNowTime = Json["now"].ToString();						//Now store time.
			
			// duty_end_time was just reset to empty. An empty duty node (Count 0) leaves it empty,
			// while a duty node with finished_at copies that string.
			if(Json["duty"].Count > 0){
				playerData.duty_end_time = Json["duty"]["finished_at"].ToString();	//Analysis-level completion: Present
			}

			yield return null;
		}
	}
}
