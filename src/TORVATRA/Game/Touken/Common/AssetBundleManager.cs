/*
 * Downloads, caches and loads Unity asset bundles, and hands the loaded assets back in
 * dictionaries that callers supply. Initialize builds a base URL and fetches the main
 * AssetBundleManifest bundle. It then reads a JSON listing of bundles with their CRC values and
 * asset paths, fills the lookup dictionaries, and starts pruning cached files that are no longer
 * listed. Load, LoadAssets and LoadScene resolve asset paths or bundle labels to bundle names and
 * load dependencies first. Each bundle is then opened from a cached file whose stored version
 * matches its CRC, or downloaded as a zip, unzipped into the temporary cache and versioned in
 * PlayerPrefs. Loaded bundles are kept as sound or scene bundles, new/old lists let
 * SetNewOldBundle and Refresh unload bundles no longer requested, and shared counters feed a
 * coroutine that publishes FloatProgress and TextProgress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Threading;
using LitJson;
using ICSharpCode.SharpZipLib.Zip;
using TORVATRA.Game.Touken.Util;


namespace TORVATRA.Game.Touken.Common
{
  /// <summary>
  /// Singleton component; Awake destroys any instance that is not AssetBundleManager.Instance, so
  /// all state below lives on one persistent object.
  /// </summary>
  public class AssetBundleManager : SingletonMonoBehaviour<AssetBundleManager>
  {
    private const string MAIN_MANIFEST_PATH = "MainManifest";
    private const string ANDROID_PATH_NAME = "android";
    private const string ANDROID_FILE_NAME = "Android";
    private const string IOS_PATH_NAME = "ios";
    private const string IOS_FILE_NAME = "iOS";

    /// <summary>
    /// Keys read from each bundle entry of the manifest JSON: its CRC number and its array of asset
    /// paths.
    /// </summary>
    private const string MANIFEST_CRC = "CRC";
    private const string MANIFEST_ASSETS = "Assets";
    /// <summary>
    /// Cache files are named by the MD5 of the bundle name without this extension, followed by this
    /// extension again.
    /// </summary>
    private const string BUNDLE_FILE_EXTENSION = ".unity3d";

    private const bool RELEASE_MEMORY = false;

    /// <summary>
    /// Target frame rates applied while a load runs and after it finishes.
    /// </summary>
    private const int LOADING_START_RATE = 60;
    private const int LOADING_END_RATE = 30;

    private string BundleURL;
    [NonSerialized]private string AssetBundlePath;

    [NonSerialized]private AssetBundleManifest MainManifest;
    private AssetBundle MainManifestAssetBundle;
    /// <summary>
    /// Bundle name (with .unity3d) to full download URL, filled by ManifestParamSet.
    /// </summary>
    private Dictionary<string, string> ManifestPath;
    /// <summary>
    /// Bundle name to CRC from the JSON; PreftoVersionCheck compares it with the number stored in
    /// PlayerPrefs to decide whether a cached file is current.
    /// </summary>
    private Dictionary<string, long> CRCVersion;
    /// <summary>
    /// Asset path as listed in the JSON (with its Assets/ prefix) to the name of the bundle that
    /// holds it.
    /// </summary>
    private Dictionary<string, string> BundlePath;
    /// <summary>
    /// Bundle name to its listed asset paths; the first entry's extension decides whether the
    /// bundle counts as sound or scene.
    /// </summary>
    private Dictionary<string, List<string>> AssetPath;
    [NonSerialized]private List<string> Path;

    private Dictionary<string, Hashtable> PoolObj;

    /// <summary>
    /// Set in Awake to temporaryCachePath + "/AssetBundle"; holds downloaded zips and the unzipped
    /// bundle files.
    /// </summary>
    private string cachePath = string.Empty;

    /// <summary>
    /// When true, Initialize ignores the URL it is given and reads from
    /// Application.streamingAssetsPath instead.
    /// </summary>
    public bool StreamingAssets;

    public List<string> AssetBundles;
    public List<string> AssetBundleNames;
    public IEnumerator AssetBundleCoroutine;

    public float FloatProgress = 0;
    public string TextProgress = string.Empty;


    /// <summary>
    /// Starts at 1 and grows by one for each bundle accepted from the JSON.
    /// </summary>
    public int AssetBundleCount = 1;

    /// <summary>
    /// Set by Error, which also stops all coroutines on this component and switches to the Error
    /// scene.
    /// </summary>
    public bool ErrorFlag;
    private bool downloadEndFlag;

    /// <summary>
    /// Progress state for the current request: Total bundles and Downloaded bundles, ObjectList
    /// expected assets and ObjectLoaded assets; BundleProgress and AssetProgress are the two
    /// fractions ProgressUpdate averages.
    /// </summary>
    private int Total;
    private int Downloaded;
    private int ObjectList;
    private int ObjectLoaded;
    private float BundleProgress;
    private float AssetProgress;

    private bool _DebugMode;

    /// <summary>
    /// Each download attempt that fails waits retryWaitTime seconds before the next, up to
    /// maxRetryCount attempts.
    /// </summary>
    public float retryWaitTime = 1;
    public int maxRetryCount = 5;
    private int retryCount = 0;

    public int maxLoadCount = 3;
    /// <summary>
    /// Counts cache hits in LoadCache; a frame is yielded after every 10.
    /// </summary>
    private int loadCount = 0;

    /// <summary>
    /// Loaded bundles by name: the sound dictionary holds bundles whose first asset is an .mp3, the
    /// scene dictionary all others; the name lists hold the same keys in load order.
    /// </summary>
    public Dictionary<string, AssetBundle> sceneBundleList;
    public Dictionary<string, AssetBundle> soundBundleList;
    public List<string> sceneBundleNameList;
    public List<string> soundBundleNameList;
    /// <summary>
    /// newX lists record bundles requested since the last SetNewOldBundle; oldX lists record what
    /// was requested or loaded before it, and Refresh unloads old entries absent from the new
    /// lists.
    /// </summary>
    private List<string> newSceneList;
    private List<string> oldSceneList;
    private List<string> newSoundList;
    private List<string> oldSoundList;
    private bool _IsInited;

    /// <summary>
    /// Filled either by the worker thread with cache file paths or from the saved "data" string;
    /// threadIsDone is set by the worker and polled by CahceCheck.
    /// </summary>
    string[] bundles;
    bool threadIsDone;

    /// <summary>
    /// Appended as a ?v= query to the manifest, JSON and zip URLs.
    /// </summary>
    private string AssetVer;
    /// <summary>
    /// Holds the running Refresh so a new refresh or SetNewOldBundle can stop it.
    /// </summary>
    private IEnumerator RefreshCoroutine;
    public bool DebugMode {
      get { return this._DebugMode; }
      set { this._DebugMode = value; }
    }

    /// <summary>
    /// Keeps a single persistent instance and makes sure the cache directory exists before any
    /// download writes into it.
    /// </summary>
    public void Awake() {
      if (this != AssetBundleManager.Instance)
      {
        Destroy(this);
        return;
      }
      DontDestroyOnLoad(this);
      this.cachePath = Application.temporaryCachePath + "/AssetBundle";

      if (!Directory.Exists(this.cachePath))
      {
        Directory.CreateDirectory(this.cachePath);
      }
    }

    /// <summary>
    /// Must complete before any load call, because every other method reads the dictionaries and
    /// MainManifest it fills. A second call first unloads everything from the previous one, which
    /// it detects by both name lists being non-null.
    /// </summary>
    public IEnumerator Initialize(string AssetBundleURL,string asset_ver) {
      this.AssetVer = asset_ver;
      if(this.sceneBundleNameList != null && this.soundBundleNameList != null)
      {
        AssetBundleManager.Instance.ClearAllAssetBundle();
      }
      this.soundBundleList = new Dictionary<string, AssetBundle>();
      this.soundBundleNameList = new List<string>();
      this.sceneBundleList = new Dictionary<string, AssetBundle>();
      this.sceneBundleNameList = new List<string>();

      this.newSoundList = new List<string>();
      this.oldSoundList = new List<string>();
      this.newSceneList = new List<string>();
      this.oldSceneList = new List<string>();

      if (this.StreamingAssets)
      {
        AssetBundleURL = "file://" + Application.streamingAssetsPath;
      }

      LoadingStartFrameRate();

      AssetBundleSetPath(AssetBundleURL);

      this.DebugMode = false;

      if(this.DebugMode)
      {
        yield break;
      }

      // Waits for the manifest bundle and the JSON parse; the cache pruning that these start keeps
      // running without being awaited.
      yield return StartCoroutine(AssetBundleLoad(AssetBundlePath));

      LoadingEndFrameRate();
    }

    public string GetBundleURL()
    {
      return this.BundleURL;
    }

    /// <summary>
    /// With base URL B the manifest bundle path becomes B + "/android" + the texture-format suffix
    /// + "/Android".
    /// </summary>
    private void AssetBundleSetPath(string AssetBundleURL)
    {
      this.BundleURL = AssetBundleURL;
      AssetBundlePath = this.BundleURL + "/" + ANDROID_PATH_NAME + TextureFormatHelper.GetSupportTexture() + "/" + ANDROID_FILE_NAME;
    }

    /// <summary>
    /// The ?v= query turns each asset version into a distinct URL. The manifest bundle stays loaded
    /// in MainManifestAssetBundle because MainManifest, taken from it, answers dependency queries
    /// later; ClearAllAssetBundle unloads it.
    /// </summary>
    private IEnumerator AssetBundleLoad(string Path)
    {
      WWW BundleFile = new WWW(Path+"?v="+AssetVer);

      yield return BundleFile;

      WWWDownloadCheck(BundleFile);

      this.MainManifestAssetBundle = BundleFile.assetBundle;
      this.MainManifest = this.MainManifestAssetBundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;

      BundleFile.Dispose();

      yield return StartCoroutine(ManifestParamSet());
    }

    /// <summary>
    /// Expects a "Bundles" array whose elements are objects keyed by bundle file name, each holding
    /// "CRC" and "Assets". Keys without the .unity3d extension, and names already seen, are
    /// skipped, so the first occurrence wins. An asset path listed under two bundles makes
    /// BundlePath.Add throw.
    /// </summary>
    private IEnumerator ManifestParamSet()
    {
      /* JSON ContentsRead */
      string ManifestDataPath = string.Empty;
      ManifestDataPath = BundleURL + "/" + ANDROID_PATH_NAME + TextureFormatHelper.GetSupportTexture() + "/MainManifest.json";

      this.ManifestPath = new Dictionary<string, string>();
      this.CRCVersion = new Dictionary<string, long>();
      this.BundlePath = new Dictionary<string, string>();
      this.AssetPath = new Dictionary<string, List<string>>();

      WWW JsonFile = new WWW(ManifestDataPath+"?v="+AssetVer);

      yield return JsonFile;

      WWWDownloadCheck(JsonFile);

      string JsonText = JsonFile.text;

      JsonData jsonData = JsonMapper.ToObject(JsonText);

      AssetBundleNames = new List<string>();

      for (int i = 0; (jsonData["Bundles"].Count - 1)  >= i; i++)
      {
        foreach(string key in ((IDictionary)jsonData["Bundles"][i]).Keys)
        {
          string BundleName = key;

          if (System.IO.Path.GetExtension(BundleName) != BUNDLE_FILE_EXTENSION || this.ManifestPath.ContainsKey(BundleName))
          {
            continue;
          }

          ManifestDataPath = BundleURL + "/" + ANDROID_PATH_NAME + TextureFormatHelper.GetSupportTexture() + "/" + BundleName;
          ManifestDataPath = SetBundlePath(BundleName);

          // The CRC is parsed as a long from its string form.
          long Version = long.Parse(jsonData["Bundles"][i][key][MANIFEST_CRC].ToString());

          List<string> path = new List<string>();

          for(int ii = 0; (jsonData["Bundles"][i][key][MANIFEST_ASSETS].Count - 1) >= ii; ii++)
          {
            this.BundlePath.Add(Convert.ToString(jsonData["Bundles"][i][key][MANIFEST_ASSETS][ii]),BundleName);
            path.Add(Convert.ToString(jsonData["Bundles"][i][key][MANIFEST_ASSETS][ii]));
          }

          this.ManifestPath.Add(BundleName, ManifestDataPath);
          this.CRCVersion.Add(BundleName, Version);
          this.AssetPath.Add(BundleName, path);
          AssetBundleCount++;

          this.AssetBundleNames.Add(BundleName);
        }
      }
      JsonFile.Dispose();

      // Started without waiting, so Initialize can return before pruning is done.
      StartCoroutine(CahceCheck());
    }

    /// <summary>
    /// Full URL of a bundle inside the platform directory next to the manifest.
    /// </summary>
    private string SetBundlePath(string BundleName)
    {
      string path = string.Empty;

      path = this.BundleURL + "/" + ANDROID_PATH_NAME + TextureFormatHelper.GetSupportTexture() + "/" + BundleName;

      return path;
    }

    /// <summary>
    /// Deletes cached files and their PlayerPrefs version keys for bundles that are no longer in
    /// the manifest. Without a saved "data" entry, it lists the cache directory on a worker thread
    /// and compares file names with hashed manifest names. Otherwise it compares the
    /// comma-separated names that LoadCache saved with the manifest names directly.
    /// </summary>
    public IEnumerator CahceCheck(int count = 0)
    {
      float check_time = Time.realtimeSinceStartup;

      bool GameDataFlag = false;

      List<string> names = new List<string>();

      if (!GameDataManager.Has("data"))
      {
        Thread thread = new Thread(this.GetLocalAssetFiles);
        thread.Start();
        // Polls once per frame until the worker thread raises the flag.
        while (!this.threadIsDone)
        {
          yield return null;
        }

        // An empty cache directory means nothing to prune, and PlayerPrefs.Save is skipped.
        if(this.bundles.Length <= 0)
        {
          yield break;
        }

        for(int i = 0; AssetBundleNames.Count > i; i++)
        {
          string name = AssetBundleNames[i].Replace(BUNDLE_FILE_EXTENSION, string.Empty);
          names.Add(GameDataManager.calcMd5(name) + BUNDLE_FILE_EXTENSION);
        }
      }
      else
      {
        string bundleNames = GameDataManager.Load<string>("data", false, false);
        this.bundles = bundleNames.Split(new Char [] {','});

        GameDataFlag = true;
      }

      float check_time1 = Time.realtimeSinceStartup-check_time;

      // Saved-list example: "x.unity3d" is missing from the manifest, so the MD5 of "x" becomes
      // both the key deleted from PlayerPrefs and the stem of the file deleted from the cache.
      for(int i = 0; bundles.Length > i; i++)
      {
        string name = string.Empty;
        if (!GameDataFlag) {
          // Directory.GetFiles returns full paths; only the file name is compared with the hashed
          // names.
          name = System.IO.Path.GetFileName(this.bundles[i]);

          if (names.Contains(name))
          {
            continue;
          }
        } else {
          if (AssetBundleNames.Contains(this.bundles[i]))
          {
            continue;
          }

          name = this.bundles[i].Replace(BUNDLE_FILE_EXTENSION, string.Empty);

          name = GameDataManager.calcMd5(name);
        }

        if(PlayerPrefs.HasKey(name))
        {
          PlayerPrefs.DeleteKey(name);
        }

        // File.Delete does not throw when the file is already gone.
        File.Delete(this.cachePath + "/" + name + BUNDLE_FILE_EXTENSION);
      }

      float check_time2 = Time.realtimeSinceStartup-check_time;

      // Persists the key deletions made above.
      PlayerPrefs.Save();
      check_time = Time.realtimeSinceStartup-check_time;

      yield return null;
    }

    //スレッドで実行するメソッド
    private void GetLocalAssetFiles()
    {
      bundles = System.IO.Directory.GetFiles(this.cachePath);

      this.threadIsDone = true;
    }

    /// <summary>
    /// Resets progress, then sets Total to the number of entries and ObjectList to the sum of asset
    /// counts of their bundles; two bundles with 3 and 5 assets give Total 2 and ObjectList 8.
    /// Entries may be bundle labels or asset paths. In DebugMode ObjectList stays 0.
    /// </summary>
    public void InitCount(List<string> BundleList)
    {
      this.ProgressClear();
      this.Total = BundleList.Count;
      int count = 0;
      if(!DebugMode)
      {
        foreach(string StrPath in BundleList)
        {
          string BundleName = GetAssetBundleName(StrPath);

          List<string> Assets = GetAssets(BundleName);

          count += Assets.Count;
        }
      }
      this.ObjectList = count;

      StartCoroutine(ProgressUpdate());
    }

    /// <summary>
    /// Total becomes the number of distinct bundles holding the assets, and ObjectList the number
    /// of paths, duplicates included: a and b in bundle X plus c in Y give Total 2 and ObjectList
    /// 3.
    /// </summary>
    public void InitAssetsCount(List<string> AssetList)
    {
      this.ProgressClear();
      List<string> BundleList = new List<string>();
      if(!DebugMode)
      {
        foreach(string StrPath in AssetList)
        {
          string BundleName = GetAssetBundleName(StrPath);

          if (BundleList.Contains(BundleName))
          {
            continue;
          }

          BundleList.Add(BundleName);
        }
      }
      this.Total = BundleList.Count;

      this.ObjectList = AssetList.Count;

      StartCoroutine(ProgressUpdate());
    }

    /// <summary>
    /// Fills the disk cache for every listed bundle without keeping the bundles loaded, by calling
    /// Download with cacheLoadFlag set. Bundles whose cached version matches are only counted.
    /// Others start a concurrent Download, one per frame, and after every fourth download the loop
    /// waits for that batch to finish. Afterwards the names are saved under "data" for the next
    /// CahceCheck.
    /// </summary>
    public IEnumerator LoadCache(List<string> BundleNameList)
    {
      LoadingStartFrameRate();
      InitCount(BundleNameList);
      int downloadCount = 0;
      int j = 1;
      // A one-element list, so every Download coroutine can increment the same counter by
      // reference.
      List<int> schedule = new List<int>();
      schedule.Add(0);

      string bundleNames = string.Empty;

      foreach(string list in BundleNameList)
      {
        string bundleName = GetAssetBundleName(list);
        bundleNames += ","+bundleName;
        if(PreftoVersionCheck(bundleName))
        {
          // Counts the bundle just checked: with Total 4 and Downloaded 1 this gives 1/4 + 1/4 =
          // 0.5 before Downloaded becomes 2.
          BundleProgress = 1.0f/this.Total + ((float)this.Downloaded/(float)this.Total);
          this.Downloaded++;
          List<string> Assets = GetAssets(bundleName);
          foreach (string PathData in Assets)
          {
            this.ObjectLoaded += 1;
            AssetProgress = 1.0f/this.ObjectList + ((float)this.ObjectLoaded/(float)this.ObjectList);
          }
          loadCount++;
          if(loadCount < 10)
          {
            continue;
          }
          loadCount = 0;
          yield return null;
        }
        else
        {
          StartCoroutine(Download(bundleName, schedule, true));

          List<string> Assets = GetAssets(bundleName);

          foreach (string PathData in Assets)
          {
            this.ObjectLoaded += 1;
            AssetProgress = 1.0f/this.ObjectList + ((float)this.ObjectLoaded/(float)this.ObjectList);
          }

          downloadCount++;
          if(downloadCount < 4)
          {
            yield return null;
          }else
          {
            // Batch throttle: with j = 1 it waits until 4 downloads have finished, with j = 2
            // until 8.
            while(schedule[0] < (4*j)){
              yield return null;
            }
            downloadCount = 0;
            j++;
            System.GC.Collect();
          }
        }
      }
      // Waits for downloads still running; after two full batches (j = 3) and 2 more started it
      // waits for the counter to reach 4*2 + 2 = 10.
      while(schedule[0] < (4*(j-1)) + downloadCount)
      {
        yield return null;
      }
      // Removes the leading comma added before the first name; the list must not be empty here.
      bundleNames = bundleNames.Substring(1,bundleNames.Length-1);
      GameDataManager.Save("data", bundleNames, false);
      PlayerPrefs.Save();

      // AssetBundleNames is nulled, and ManifestParamSet must rebuild it before CahceCheck can run
      // again.
      this.AssetBundleNames.Clear();
      this.AssetBundleNames = null;

      LoadingEndFrameRate();
    }

    /// <summary>
    /// Entries are bundle labels or asset paths, and every asset of each resolved bundle goes into
    /// DownloadObj. Dependencies are awaited one at a time first. Then one LoadBundle starts per
    /// frame and all run concurrently, and the method ends when the shared counter equals the
    /// number of entries.
    /// </summary>
    public IEnumerator Load(List<string> BundleNameList, Dictionary<string, UnityEngine.Object> DownloadObj)
    {
      LoadingStartFrameRate();
      this.InitCount(BundleNameList);

      yield return StartCoroutine(LoadDependencies(BundleNameList, BundleNameList));

      List<int> BundleCount = new List<int>();

      BundleCount.Add(0);

      for(var i=0; i < BundleNameList.Count; i++)
      {
        string bundleName = GetAssetBundleName(BundleNameList[i]);

        StartCoroutine(LoadBundle(bundleName, GetAssets(bundleName), DownloadObj, BundleCount));

        yield return null;
      }

      while(BundleCount[0] < BundleNameList.Count)
      {
        yield return null;
      }

      LoadingEndFrameRate();
    }

    /// <summary>
    /// Loads only the named assets. The paths are grouped by bundle (for example a and c in X and b
    /// in Y give X:[a,c] and Y:[b]) so each bundle is opened once.
    /// </summary>
    public IEnumerator LoadAssets(List<string> AssetPathList, Dictionary<string, UnityEngine.Object> DownloadObj)
    {
      LoadingStartFrameRate();
      this.InitAssetsCount(AssetPathList);

      Dictionary<string, List<string>> Bundle = new Dictionary<string, List<string>>();

      List<string> BundleList = new List<string>();

      for(var i=0; i < AssetPathList.Count; i++)
      {
        string BundleName = GetAssetBundleName(AssetPathList[i]);

        if (BundleList.Contains(BundleName))
        {
          continue;
        }

        BundleList.Add(BundleName);

        List<string> List = new List<string>();

        Bundle.Add(BundleName, List);
      }

      // Keys are unique, so each path is added to exactly one group.
      for(var i=0; i < AssetPathList.Count; i++)
      {
        string BundleName = GetAssetBundleName(AssetPathList[i]);

        foreach(KeyValuePair<string, List<string>> Asset in Bundle)
        {
          if (Asset.Key == BundleName)
          {
            Asset.Value.Add(AssetPathList[i]);
          }
        }
      }

      // PathList holds asset paths here, so a dependency is skipped when it holds one of the
      // requested assets, since LoadBundle opens it below.
      yield return StartCoroutine(LoadDependencies(BundleList, AssetPathList));

      List<int> BundleCount = new List<int>();

      BundleCount.Add(0);

      foreach(KeyValuePair<string, List<string>> Assets in Bundle)
      {
        StartCoroutine(LoadBundle(Assets.Key, Assets.Value, DownloadObj, BundleCount));
        yield return null;
      }

      while(BundleCount[0] < BundleList.Count)
      {
        yield return null;
      }

      LoadingEndFrameRate();
    }

    /// <summary>
    /// After the dependencies and the bundle itself are loaded, each scene in the bundle is passed
    /// by file name without extension to SceneManager.LoadLevelQuick. The bundle must have been
    /// stored in sceneBundleList, that is, its first listed asset is not an .mp3.
    /// </summary>
    public IEnumerator LoadScene(string strPath, bool asyncFlg = false)
    {
      LoadingStartFrameRate();
      List<string> bundleList = new List<string>();
      bundleList.Add(strPath);
      AssetBundleManager.Instance.InitCount(bundleList);

      yield return StartCoroutine(LoadDependencies(bundleList, bundleList));

      string bundleName = GetAssetBundleName(strPath);

      if (PreftoVersionCheck(bundleName))
      {
        yield return StartCoroutine(CacheLoad(bundleName));
      }
      else
      {
        yield return StartCoroutine(Download(bundleName));
      }

      string[] scenePath = this.sceneBundleList[bundleName].GetAllScenePaths();

      foreach(string sceneName in scenePath)
      {
        string name = System.IO.Path.GetFileNameWithoutExtension(sceneName);
        AssetProgress = 1.0f/this.ObjectList + ((float)this.ObjectLoaded/(float)this.ObjectList);
        SceneManager.Instance.LoadLevelQuick(name);
      }
      LoadingEndFrameRate();
    }

    /// <summary>
    /// Opens the bundle from cache or network, loads the given assets into DownloadObj, then
    /// increments the shared counter that the caller's wait loop reads.
    /// </summary>
    private IEnumerator LoadBundle(string bundleName, List<string> Assets, Dictionary<string, UnityEngine.Object> DownloadObj, List<int> BundleCount)
    {
      if (PreftoVersionCheck(bundleName))
      {
        yield return StartCoroutine(CacheLoad(bundleName));
      }
      else
      {
        yield return StartCoroutine(Download(bundleName));
      }
      RequestLoadAsset(bundleName, Assets, DownloadObj);
      BundleCount[0]++;
    }

    /// <summary>
    /// A cached copy is used only if cachePath/&lt;md5&gt;.unity3d exists, PlayerPrefs has the hash
    /// key, and the stored number equals the manifest CRC; a stored "123" against CRC 124 returns
    /// false and forces a new download. An unknown bundle name makes GetVersion throw.
    /// </summary>
    private bool PreftoVersionCheck(string bundleName)
    {
      string hash = GameDataManager.calcMd5(bundleName.Replace(BUNDLE_FILE_EXTENSION,""));
      string cachePath = this.cachePath;

      if(!File.Exists(cachePath + "/" + hash + BUNDLE_FILE_EXTENSION))
      {
        return false;
      }

      if(!PlayerPrefs.HasKey(hash))
      {
        return false;
      }

      if(long.Parse(PlayerPrefs.GetString(hash)) != GetVersion(bundleName))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Fetches the bundle URL plus ".zip?v=" and AssetVer into cachePath/&lt;md5&gt;.unity3d.zip
    /// through SafeDownloader, and retries after each failure. On success it unzips and records the
    /// version. With cacheLoadFlag false it then opens and stores the bundle; with it true
    /// (LoadCache) it only counts it. Error is called once all attempts have failed.
    /// </summary>
    private IEnumerator Download(string BundleName, List<int> count = null, bool cacheLoadFlag = false)
    {
      // With cacheLoadFlag set, an already loaded bundle is still downloaded, and the new lists
      // are not updated.
      if(!cacheLoadFlag)
      {
        if (IsLoadBundle(BundleName))
        {
          yield break;
        }
      }
      float check_time = Time.realtimeSinceStartup;
      int retryCount = 0;
      string hash = GameDataManager.calcMd5(BundleName.Replace(BUNDLE_FILE_EXTENSION,""));
      string path = this.cachePath  + "/"  +  hash  + ".unity3d.zip";

      for(int i = 0; i < maxRetryCount; i++)
      {
        SafeDownloader www = SafeDownloader.Download(GetURL(BundleName) + ".zip?v=" + AssetVer, path);

        while(!www.isDone)
        {
          // In-flight estimate: progress 0.5 with Total 4 and Downloaded 1 gives 0.125 + 0.25 =
          // 0.375.
          BundleProgress = www.progress*1.0f/this.Total + ((float)this.Downloaded/(float)this.Total);
          yield return null;
        }

          BundleProgress = 1.0f/this.Total + ((float)this.Downloaded/(float)this.Total);

        if(www.error != null)
        {
          retryCount++;
          yield return new WaitForSeconds(retryWaitTime);
          www.Dispose();
        }
        else
        {
          BundleUnZip(BundleName);

          if(!cacheLoadFlag)
          {
            // Removing ".zip" yields the path BundleUnZip wrote the bundle to.
            SetLoadBundle(BundleName, AssetBundle.CreateFromFile(path.Replace(".zip","")));
          }else
          {
            this.Downloaded++;
          }

          check_time = Time.realtimeSinceStartup-check_time;
          www.Dispose();
          // The shared counter only advances on success, which is what LoadCache's batch wait
          // counts.
          if(count != null)
          {
            count[0]++;
          }
          yield break;
        }
      }

      this.Error(string.Empty);
    }

    /// <summary>
    /// Contains no yield that waits, so when started through StartCoroutine it completes within the
    /// same frame. With cacheLoadFlag true it only advances progress counters.
    /// </summary>
    private IEnumerator CacheLoad(string BundleName, bool cacheLoadFlag = false)
    {
      if(!cacheLoadFlag)
      {
        if (IsLoadBundle(BundleName))
        {
          yield break;
        }
      }

      string path = cachePath + "/" + GameDataManager.calcMd5(BundleName.Replace(BUNDLE_FILE_EXTENSION,"")) + BUNDLE_FILE_EXTENSION;

      float check_time = Time.realtimeSinceStartup;


      if(!cacheLoadFlag)
      {
          SetLoadBundle(BundleName, AssetBundle.CreateFromFile(path));
      }else
      {
        BundleProgress = 1.0f/this.Total + ((float)this.Downloaded/(float)this.Total);
        this.Downloaded++;
      }
      check_time = Time.realtimeSinceStartup-check_time;
    }

    private IEnumerator CacheOrDownload(string BundleName, bool cahceLoadFlag = false)
    {
      if(IsLoadBundle(BundleName))
      {
        yield break;
      }
      int v = 0;
      long Version = GetVersion(BundleName);

      float check_time = Time.realtimeSinceStartup;
      int retryCount = 0;

      for(int i = 0; i < maxRetryCount; i++)
      {
        while (!Caching.ready)
        {
          yield return null;
        }

        WWW www;
        www = WWW.LoadFromCacheOrDownload(GetURL(BundleName) + "?crc=" + Version, v);

        while(!www.isDone)
        {
          BundleProgress =  www.progress*1.0f/this.Total + ((float)this.Downloaded/(float)this.Total);
          yield return null;
        }

        BundleProgress = 1.0f/this.Total + ((float)this.Downloaded/(float)this.Total);

        if(www.error != null)
        {
          retryCount++;
          yield return new WaitForSeconds(retryWaitTime);
          www.Dispose();
        }
        else
        {
          if(!cahceLoadFlag)
          {
            SetLoadBundle(BundleName,www.assetBundle);
          }
          else
          {
            this.Downloaded++;
          }
          yield break;
        }
      }


      this.Error("BundleName________" + BundleName + "URL________" + GetURL(BundleName) + "Retry処理を" + retryWaitTime + "秒間隔で" + retryCount +"回実行したがダウンロードに失敗しました。");
    }

    /// <summary>
    /// A bundle counts as sound when its first listed asset ends in .mp3, otherwise as scene, so at
    /// least one asset must be listed. The name is recorded once in the matching new list. If the
    /// bundle is already loaded it is counted as done and true is returned, so callers skip loading
    /// it.
    /// </summary>
    private bool IsLoadBundle(string bundleName)
    {
      if(System.IO.Path.GetExtension(GetAssets(bundleName)[0].ToString()) == ".mp3")
      {
        if(!this.newSoundList.Contains(bundleName))
        {
          this.newSoundList.Add(bundleName);
        }
      }else{
        if(!this.newSceneList.Contains(bundleName))
        {
          this.newSceneList.Add(bundleName);
        }
      }

      if(sceneBundleList.ContainsKey(bundleName) || soundBundleList.ContainsKey(bundleName))
      {
        BundleProgress = 1.0f/this.Total + ((float)this.Downloaded/(float)this.Total);
        this.Downloaded++;
        return true;
      }

      return false;
    }

    /// <summary>
    /// BundleProgress is computed before Downloaded is incremented, so the formula already includes
    /// this bundle. Dictionary.Add throws if the name is already stored; callers check IsLoadBundle
    /// first.
    /// </summary>
    private void SetLoadBundle(string bundleName, AssetBundle bundle)
    {
      BundleProgress = 1.0f/this.Total + ((float)this.Downloaded/(float)this.Total);

      List<string> Assets = GetAssets(bundleName);

      if(System.IO.Path.GetExtension(Assets[0].ToString()) == ".mp3")
      {
        soundBundleList.Add(bundleName, bundle);
        soundBundleNameList.Add(bundleName);
      }else{
        sceneBundleList.Add(bundleName, bundle);
        sceneBundleNameList.Add(bundleName);
      }

      this.Downloaded++;
    }

    /// <summary>
    /// Extracts only the entry named &lt;md5&gt;.unity3d from the zip into cachePath, joined with
    /// any directory in the entry name. Afterwards it deletes the zip and stores the manifest CRC
    /// as a string under the hash key for PreftoVersionCheck. If that entry is absent, nothing is
    /// extracted, but the zip is still deleted and the version still recorded.
    /// </summary>
    private void BundleUnZip(string bundleName)
    {
      string hash = GameDataManager.calcMd5(bundleName.Replace(BUNDLE_FILE_EXTENSION,""));
      string path = cachePath  + "/"  +  hash  + ".unity3d.zip";
      var zipFile = new ZipFile(path);

      var entry = zipFile.GetEntry(hash + BUNDLE_FILE_EXTENSION);
      if(entry != null)
      {
        var entryFilename = System.IO.Path.GetFileName(entry.Name);

        var entryDirectory = System.IO.Path.Combine(cachePath ,System.IO.Path.GetDirectoryName(entry.Name));

        var outputFilename = System.IO.Path.Combine(entryDirectory, entryFilename);

        var inputStream = zipFile.GetInputStream(entry);

        var destinationFile = new FileStream(outputFilename, FileMode.Create, FileAccess.Write);

        var buffer = new byte[4049];
        int readSize;

        while ((readSize = inputStream.Read(buffer, 0, buffer.Length)) > 0)
        {
          destinationFile.Write(buffer, 0, readSize);
        }
        destinationFile.Close();
        inputStream.Close();
      }
      zipFile.Close();

      File.Delete(path);
      PlayerPrefs.SetString(hash, GetVersion(bundleName).ToString());
    }

    /// <summary>
    /// Asset names inside bundles carry the Assets/ prefix; a path that already contains "Assets/"
    /// anywhere is left unchanged.
    /// </summary>
    private void RequestLoadAsset(string bundleName, List<string> Assets, Dictionary<string, UnityEngine.Object> DownloadObj)
    {
      foreach(string assetPath in Assets)
      {
        string pathData = assetPath;
        if(pathData.IndexOf("Assets/") < 0)
        {
          pathData = "Assets/"+assetPath;
        }
        this.LoadAsset(bundleName, pathData, DownloadObj);
      }
    }

    /// <summary>
    /// DownloadObj keys are the path minus its first 7 characters, the Assets/ prefix, so
    /// "Assets/ui/a.png" becomes "ui/a.png". A key already present keeps its first object, and
    /// ObjectLoaded is stepped back so the asset is not counted twice. A bundle absent from both
    /// dictionaries makes the sound lookup throw.
    /// </summary>
    private void LoadAsset(string BundleName, string PathData, Dictionary<string, UnityEngine.Object> DownloadObj)
    {
      this.ObjectLoaded++;
      UnityEngine.Object obj;

      if(sceneBundleList.ContainsKey(BundleName))
      {
        obj = sceneBundleList[BundleName].LoadAsset(PathData);
      }else{
        obj = soundBundleList[BundleName].LoadAsset(PathData);
      }

      // A Texture2D is wrapped into a Sprite; other objects pass through unchanged.
      UnityEngine.Object obj2 = Texture2DtoSprite(obj);


      if(DownloadObj.ContainsKey(PathData.Remove(0,7)))
      {
        this.ObjectLoaded--;
      }
      else
      {
        DownloadObj.Add(PathData.Remove(0,7), obj2);
      }

      AssetProgress = 1.0f / this.ObjectList + ((float)this.ObjectLoaded/(float)this.ObjectList);
    }

    /// <summary>
    /// Collects the transitive dependencies of all requested entries, then opens each one from
    /// cache or network, awaiting them one after another. Dependencies that a requested entry
    /// resolves to are left to the caller.
    /// </summary>
    private IEnumerator LoadDependencies(List<string> BundleList, List<string> PathList)
    {
      List<string> Dependencies = new List<string>();

      for(var i=0; i < BundleList.Count; i++)
      {
        SetDependenciesList(BundleList[i].ToString(), Dependencies);
      }

      foreach(string Name in Dependencies)
      {
        bool flag = true;

        foreach(string List in PathList)
        {
          if(Name == (GetAssetBundleName(List)))
          {
            flag = false;
          }
        }

        if(!flag)
        {
          continue;
        }

        if (PreftoVersionCheck(Name))
        {
          yield return StartCoroutine(CacheLoad(Name));
        }
        else
        {
          yield return StartCoroutine(Download(Name));
        }
      }
    }

    /// <summary>
    /// Depth-first walk over MainManifest.GetAllDependencies. Names already collected are not
    /// visited again, which also ends cycles. The extension is stripped so GetAssetBundleName
    /// treats the name as a label and appends it again, for example "bar.unity3d" to "bar" to
    /// "bar.unity3d".
    /// </summary>
    private void SetDependenciesList(string StrPath, List<string> Dependencies)
    {
      StrPath = StrPath.Replace(BUNDLE_FILE_EXTENSION, "");

      string MN = GetAssetBundleName(StrPath);

      string[] dep = MainManifest.GetAllDependencies(MN);

      foreach(string depen in dep)
      {
        if(Dependencies.Contains(depen))
        {
          continue;
        }

        Dependencies.Add(depen);

        SetDependenciesList(depen, Dependencies);
      }
    }

    //ロードしたアセットのバンドル解除
    public void BundleListUnload(List<string> bundleList)
    {
      if(DebugMode)
      {
        return;
      }

      foreach(string strPath in bundleList)
      {
        string bundleName = GetAssetBundleName(strPath);

        if(this.sceneBundleList.ContainsKey(bundleName))
        {
          this.sceneBundleList[bundleName].Unload(true);
          this.sceneBundleList.Remove(bundleName);
          this.sceneBundleNameList.Remove(bundleName);
          this.newSceneList.Remove(bundleName);
        }else if(this.soundBundleList.ContainsKey(bundleName))
        {
          this.soundBundleList[bundleName].Unload(true);
          this.soundBundleList.Remove(bundleName);
          this.soundBundleNameList.Remove(bundleName);
          this.newSoundList.Remove(bundleName);
        }
      }
      Resources.UnloadUnusedAssets();
    }

    //クラス初期化時のアセットバンドル解除
    public void ClearAllAssetBundle()
    {
      if(this.MainManifestAssetBundle != null)
      {
        this.MainManifestAssetBundle.Unload(true);
      }

      foreach(string sceneName in sceneBundleNameList)
      {
        this.sceneBundleList[sceneName].Unload(true);
        this.sceneBundleList.Remove(sceneName);
      }

      foreach(string soundName in soundBundleNameList)
      {
        this.soundBundleList[soundName].Unload(true);
        this.soundBundleList.Remove(soundName);
      }

      if(soundBundleList != null)
      {
        this.soundBundleList.Clear();
      }

      if(soundBundleNameList != null)
      {
        this.soundBundleNameList.Clear();
      }

      if(this.sceneBundleList != null)
      {
        this.sceneBundleList.Clear();
      }

      if(this.sceneBundleNameList != null)
      {
        this.sceneBundleNameList.Clear();
      }

      System.GC.Collect();

      Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Marks a boundary between uses: everything requested since the last call plus everything
    /// still loaded becomes the old list, the new lists are emptied, and any running Refresh is
    /// stopped.
    /// </summary>
    public void SetNewOldBundle()
    {
      SetBundle(this.newSoundList, this.oldSoundList, this.soundBundleNameList);
      SetBundle(this.newSceneList, this.oldSceneList, this.sceneBundleNameList);
      if(this.RefreshCoroutine != null)
      {
        StopCoroutine(this.RefreshCoroutine);
        this.RefreshCoroutine = null;
      }
    }

    /// <summary>
    /// Example: new [A] and loaded [A, B] give old [A, B] and new []; oldList holds no duplicates.
    /// </summary>
    private void SetBundle(List<string> newList, List<string> oldList, List<string> nameList)
    {
      List<string> newBundleNameList = new List<string>();
      foreach(string newBundle in newList)
      {
        newBundleNameList.Add(newBundle);
      }

      oldList.Clear();
      foreach(string oldBundle in newBundleNameList)
      {
        if(oldList.Contains(oldBundle))
        {
          continue;
        }

        oldList.Add(oldBundle);
      }

      foreach(string oldBundle in nameList)
      {
        if(oldList.Contains(oldBundle))
        {
          continue;
        }

        oldList.Add(oldBundle);
      }

      newList.Clear();
    }
    //現在使用してるものだけを更新
    public IEnumerator AssetBundleRefresh()
    {
      System.GC.Collect();
      if(this.oldSceneList == null || this.newSceneList == null || this.sceneBundleList == null || this.sceneBundleNameList == null)
      {
        yield break;
      }
      yield return StartCoroutine(this.SetCoroutine(this.Refresh()));
    }

    /// <summary>
    /// Keeps at most one Refresh running by stopping the previous one before starting the new one.
    /// </summary>
    private IEnumerator SetCoroutine(IEnumerator corou)
    {
      if(this.RefreshCoroutine != null)
      {
        StopCoroutine(this.RefreshCoroutine);
        this.RefreshCoroutine = null;
      }

      this.RefreshCoroutine = corou;

      StartCoroutine(corou);
      yield break;
    }

    /// <summary>
    /// Unloads scene bundles that were old but not requested again, then awaits SoundManager's
    /// check before doing the same for sound bundles; old [A, B] with new [B] unloads A.
    /// </summary>
    public IEnumerator Refresh()
    {
      this.BundleRefresh(this.oldSceneList, this.newSceneList, this.sceneBundleList, this.sceneBundleNameList);
      yield return StartCoroutine(SingletonMonoBehaviour<SoundManager>.Instance.SceneNewOrOldSoundCheck());
      this.BundleRefresh(this.oldSoundList, this.newSoundList, this.soundBundleList, this.soundBundleNameList);
    }

    /// <summary>
    /// Removes entries from bundleList and nameList, never from oldList, so the list being iterated
    /// is not changed during the loop.
    /// </summary>
    public void BundleRefresh(List<string> oldList, List<string> newList, Dictionary<string, AssetBundle> bundleList, List<string> nameList)
    {
      foreach(string oldBundle in oldList)
      {
        if(!newList.Contains(oldBundle))
        {
          if(bundleList.ContainsKey(oldBundle))
          {
            bundleList[oldBundle].Unload(true);
            bundleList.Remove(oldBundle);
            nameList.Remove(oldBundle);
          }
        }
      }
    }

    /// <summary>
    /// Only an exact Texture2D type matches; the sprite covers the whole texture with a centred
    /// pivot.
    /// </summary>
    private UnityEngine.Object Texture2DtoSprite(UnityEngine.Object Obj)
    {
      if(Obj.GetType() == typeof(Texture2D))
      {
        Texture2D textureMain = Obj as Texture2D;
        Rect rectMain = new Rect(0, 0, textureMain.width, textureMain.height);
        Vector2 pivotMain = new Vector2(0.5f,0.5f);
        Sprite newMain = Sprite.Create(textureMain, rectMain, pivotMain);
        return newMain;
      }
      return Obj;

    }

    /// <summary>
    /// Input with an extension is an asset path relative to Assets/: "ui/a.png" is looked up as
    /// "Assets/ui/a.png" and yields its bundle, or an empty string after Error if unknown. Input
    /// without one is a label: "ui" gives "ui.unity3d", checked against the manifest. A label
    /// containing a dot is treated as a path.
    /// </summary>
    private string GetAssetBundleName(string AssetsPath)
    {
      string BundleName = string.Empty;

      string extension = System.IO.Path.GetExtension(AssetsPath);

      if(extension != string.Empty)
      {
        AssetsPath = "Assets/" + AssetsPath;

        AssetsPathCheck(AssetsPath);

        if (BundlePath.ContainsKey(AssetsPath))
        {
          BundleName = BundlePath[AssetsPath];
        }
      }
      else
      {
        BundleName = AssetsPath + BUNDLE_FILE_EXTENSION;
        BundleNameCheck(BundleName);
      }

      return BundleName;
    }

    /// <summary>
    /// These three lookups index dictionaries filled by ManifestParamSet and throw
    /// KeyNotFoundException for a name not in the manifest.
    /// </summary>
    public string GetURL(string BundleName)
    {
      return ManifestPath[BundleName];
    }

    public long GetVersion(string BundleName)
    {
      return CRCVersion[BundleName];
    }

    private List<string> GetAssets(string BundleName)
    {
      return AssetPath[BundleName];
    }

    /// <summary>
    /// Reports through Error an asset path that the manifest does not list.
    /// </summary>
    private void AssetsPathCheck(string AssetsPath)
    {
      if (!BundlePath.ContainsKey(AssetsPath)) {
        this.Error("「MainManifestに存在しないAssetsのPathが渡された。MainManifestを確認しましょう(" + AssetsPath + ")」");
      }
    }

    /// <summary>
    /// Reports through Error a bundle label that the manifest does not list.
    /// </summary>
    private void BundleNameCheck(string BundleName)
    {
      if (!ManifestPath.ContainsKey(BundleName)) {
        this.Error("「MainManifestに存在しないAssetBundleのラベル名が渡された。MainManifestを確認しましょう(" + BundleName + ")」");
      }
    }

    /// <summary>
    /// A null error means the request succeeded.
    /// </summary>
    private void WWWDownloadCheck(WWW Download)
    {
      if(Download.error != null) {
        this.Error("「WWWError____" + Download.error + "」");
      }
    }

    /// <summary>
    /// StopAllCoroutines stops every coroutine on this component, including downloads and progress
    /// updates, before the Error scene is loaded.
    /// </summary>
    public void Error(string errorText)
    {
      this.ErrorFlag = true;
      StopAllCoroutines();
      SceneManager.Instance.LoadLevelQuick("Error");
    }

    /// <summary>
    /// In DebugMode progress is simulated at 0.05 s per bundle: Total 20 reaches 100% after 1 s,
    /// then the loop waits until Downloaded equals Total and sets downloadEndFlag. Otherwise
    /// FloatProgress is the mean of the two fractions, clamped to 1; BundleProgress 1 and
    /// AssetProgress 0.5 give "75%". The loop ends at 1, or at once when Total is 0.
    /// </summary>
    private IEnumerator ProgressUpdate()
    {
      if(DebugMode)
      {
        float actionTime = 0;
        float progressTime = (float)(0.05 * this.Total);
        this.downloadEndFlag = false;
        while(true)
        {
          if(this.FloatProgress >= 1.0f)
          {
            if(this.Downloaded == this.Total)
            {
              this.downloadEndFlag = true;
              yield break;
            }
            yield return null;
          }else
          {
            actionTime += UnityEngine.Time.deltaTime;
            this.FloatProgress = actionTime/progressTime;

            this.TextProgress = Math.Floor(this.FloatProgress * 100) + "%";
          }
          yield return null;
        }
      }else
      {
        while(this.Total > 0)
        {
          this.FloatProgress = (this.BundleProgress + this.AssetProgress)/2;

          if(this.FloatProgress >= 1.0f)
          {
            this.FloatProgress = 1.0f;
          }

          this.TextProgress = Math.Floor(this.FloatProgress * 100) + "%";

          if(this.FloatProgress == 1.0f)
          {
            yield break;
          }
          yield return null;
        }
      }
    }

    /// <summary>
    /// Resets every counter and the published progress before a new request is counted.
    /// </summary>
    public void ProgressClear()
    {
      this.Total = 0;
      this.Downloaded = 0;
      this.ObjectLoaded = 0;
      this.ObjectList = 0;
      this.BundleProgress = 0;
      this.AssetProgress = 0;
      this.FloatProgress = 0;
      this.TextProgress = string.Empty;
    }

    private void LoadingStartFrameRate()
    {
      Application.targetFrameRate = LOADING_START_RATE;
    }

    private void LoadingEndFrameRate()
    {
      Application.targetFrameRate = LOADING_END_RATE;
    }

    /// <summary>
    /// Names from the public AssetBundles list, with only the extension removed, serve as both the
    /// PlayerPrefs key and the cache file stem; a file is deleted only if it exists.
    /// </summary>
    public void CacheAllClear()
    {
      foreach(string bundle in this.AssetBundles)
      {
        string hash = bundle.Replace(BUNDLE_FILE_EXTENSION, string.Empty);

        PlayerPrefs.DeleteKey(hash);

        var path = this.cachePath + "/" + hash + BUNDLE_FILE_EXTENSION;

        if(File.Exists(path))
        {
          File.Delete(path);
        }
      }
    }
}
}
