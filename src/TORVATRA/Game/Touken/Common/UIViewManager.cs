/*
 * Switches between full-screen UI views built from prefabs under "Touken/Scenes/Build/", keeping
 * one instance per prefab path in uiviewObjectsDic. On start it either opens Home through the
 * SceneManager singleton or places SceneManager's NextSceneObj under this object.
 * GetAndInstantiatePrefab loads a prefab into PoolManager if needed, then instantiates or
 * reactivates the view. It then replaces the previous view with a fresh inactive copy. Finally it
 * records the new name and hands off to SceneManager. The debug methods chain optional server
 * calls before opening Home.
 */
namespace TORVATRA.Game.Touken.Common{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using TORVATRA.Game.Touken.API;

    public class UIViewManager:SingletonMonoBehaviour<UIViewManager> {
		public  GameObject[] uiviewObjects;
		public  GameObject NowAndNextSceneObj;
		public string currentUIViewName = string.Empty;
		public Dictionary<string,GameObject> uiviewObjectsDic = new Dictionary<string,GameObject>();
		public static List<GameObject> ViewChangeDestroyList = new List<GameObject>();
		bool MainFlag;
		public string PrevsceneName = string.Empty;
		public GameObject DebugObj;
		#region MonoBehaviour
		void Start(){
			//mainを起動
			if (SingletonMonoBehaviour<SceneManager>.Instance.MainFlag) {
				// Delegates to SceneManager.EnableUIView. This class does not itself load the view
				// here.
				EnableUIView("Home");
			}else{
				// When SceneManager's MainFlag is not set, no view name is opened. Instead
				// SceneManager's NextSceneObj is cloned under this object, with local layout kept.
				GameObject mSceneViewObj = Instantiate(SingletonMonoBehaviour<SceneManager>.Instance.NextSceneObj) as GameObject;
				mSceneViewObj.transform.SetParent(transform ,false);
			}
		}
		//UIViewを有効にする
		public void EnableUIView(string uiviewName) {
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView(uiviewName, false);
		}
		/// <summary>
		/// The Mask stays active from the start until the swap ends. Both the fade and any asset
		/// load are awaited before the view is shown.
		/// </summary>
		public IEnumerator GetAndInstantiatePrefab(string uiviewName) {
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
			// With MainFlag set, the fade-out is skipped once and the flag is cleared. Later calls
			// fade again.
			if (!MainFlag) {
				yield return StartCoroutine ( SingletonMonoBehaviour<SceneManager>.Instance.FadeOutStart( null, "FadeFlag" ) );
			}else{
				MainFlag = false;
			}
			// Started without yield, so the logo runs alongside the loading below rather than
			// blocking it.
			StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogo());
			// The view name maps straight to a prefab path; for example "Home" becomes
			// "Touken/Scenes/Build/Home.prefab". The same path is the key in both uiviewObjectsDic
			// and the PoolManager pool.
			string secenePath = "Touken/Scenes/Build/" + uiviewName + ".prefab";
			if( uiviewObjectsDic.ContainsKey( secenePath ) ){
				uiviewObjectsDic[ secenePath ].SetActive( true );
			}else{
				// A path is loaded through AssetBundleManager only the first time. After
				// PoolManager.Add stores it, later calls read the pool directly.
				if (!SingletonMonoBehaviour<PoolManager>.Instance.Pool.ContainsKey(secenePath)) {
					Dictionary<string, Object> Assets = new Dictionary<string, Object>();
					List<string> BundleList = new List<string>();
					BundleList.Add(secenePath);
					yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
					SingletonMonoBehaviour<PoolManager>.Instance.Add(Assets);
				}
				GameObject ScenePrefab = SingletonMonoBehaviour<PoolManager>.Instance.Pool[secenePath] as GameObject;
				GameObject SceneObj = GameObject.Instantiate( ScenePrefab );
				SceneObj.transform.SetParent(transform ,false);
				
				if( !uiviewObjectsDic.ContainsKey( secenePath ) ){
					uiviewObjectsDic.Add ( secenePath , SceneObj );
				}
			}
			PrevsceneName = currentUIViewName;
			if( PrevsceneName != string.Empty ){
				// Rebuilt from PrevsceneName the same way as secenePath, so the lookups below hit
				// the entry stored for the old view.
				string PrevSecenePath = "Touken/Scenes/Build/" + PrevsceneName + ".prefab";
				
				Destroy ( uiviewObjectsDic[PrevSecenePath] );
				uiviewObjectsDic.Remove( PrevSecenePath );
				GameObject Prefab = SingletonMonoBehaviour<PoolManager>.Instance.Pool[PrevSecenePath] as GameObject;
				// Deactivating the pooled prefab makes the clone below start inactive. The old
				// view is thus kept as a hidden fresh copy, and a later call reactivates it
				// through the ContainsKey branch.
				Prefab.gameObject.SetActive ( false );
				GameObject NowAndNextSceneObj = GameObject.Instantiate( Prefab );
				NowAndNextSceneObj.transform.SetParent ( transform , false );
				uiviewObjectsDic.Add( PrevSecenePath , NowAndNextSceneObj );
			}

			// Set only after the old view is swapped, so the next call treats this view as the
			// previous one.
			currentUIViewName = uiviewName;
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
			SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("Main", false);
		}
		#endregion
		#region Debug 
		public void DebugChenge( bool ExpenditionFlag = false , bool DutyFlag = false ){
			// Starts DebugPrefab and returns at once, without waiting for the server calls.
			StartCoroutine( DebugPrefab( ExpenditionFlag , DutyFlag ) );
		}
		/// <summary>
		/// Each flag triggers one debug server call. The calls wait in order, conquest before
		/// dutyfinish, and Home opens only after both finish.
		/// </summary>
		public IEnumerator DebugPrefab( bool ExpenditionFlag = false , bool DutyFlag = false){
			ToukenAppServerRequest toukenAppServerRequest = new ToukenAppServerRequest(this);
			if( ExpenditionFlag ){
				yield return StartCoroutine( toukenAppServerRequest.api("/dummylogin/conquest", null , true ) );
			}
			if( DutyFlag ){
				yield return StartCoroutine( toukenAppServerRequest.api("/dummylogin/dutyfinish", null , true ) );
			}
			// Disposed after both optional calls have finished. Home is enabled only after that.
			toukenAppServerRequest.Dispose();
			EnableUIView("Home");
		}
		#endregion
	}
}
