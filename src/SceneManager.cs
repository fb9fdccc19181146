/*
 * Runs screen transitions from one object that survives scene loads: a full-screen image fades to
 * opaque, the next scene loads through AssetBundleManager, and a later fade-in clears the image.
 * The fade state lives in CutInObjAlpha, actiontime and FadeTime. InitiailizeFade sets that state
 * to a start point, and FadeAlphaChange turns it into a color each frame. Mask stays active from
 * the start of a fade-out to the end of a fade-in. LoadLevelFlag, MainFlag and LoadingLogoFlag
 * pass state between callers and these coroutines.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

public class SceneManager : SingletonMonoBehaviour<SceneManager>
{
  #region プロパティ
  /// <summary>マネージャ</summary>
  [HideInInspector]
  public SceneManager Mgr;
  /// <summary>フェードスピード</summary>
  public float       FadeTime = 0.1f;
  /// <summary>ロゴ</summary>
  public GameObject  LoadingLogoObj;
  /// <summary>ロゴ再生</summary>
  public Animation   LoadingLogoAnim;
  /// <summary>フェードオブジェクト</summary>
  public Image       FadeObj;
  /// <summary>フェード時のカットイン画像</summary>
  Color              CutInObjAlpha;
  /// <summary>フェード時間</summary>
  float              actiontime = 0.0f;
  /// <summary>ロゴ表示判定</summary>
  public bool        LoadingLogoFlag = true;
  /// <summary>プログレスバーを使うか判定</summary>
  public bool IsUseProgressBar = true;
  /// <summary>常駐オブジェクトの表示管理</summary>
  public GameObject  Mask;
  /// <summary>メイン画面が表示されているかフラグ</summary>
  public bool        MainFlag;
  /// <summary>次に読み込む画面の名前</summary>
  public string      currentUIViewName = string.Empty;
  /// <summary>　次に読み込むCHANGE_VIEW番号</summary>
  public UnityEngine.Object NextSceneObj;
  /// <summary>Back処理管理ハンドル</summary>
  public AndroidBackKeyControl BackKeyControl;
  /// <summary>デバック遷移(※開発環境に限り、Projectビューからに変える)</summary>
  bool _DebugMode = false;
  public bool DebugMode
  {
    get
    {
      return _DebugMode;
    }
    set
    {
      _DebugMode = value;
    }
  }

  public bool ReturnFlag;

  /// <summary>ローディングバー</summary>
  [SerializeField]
  public Slider LoadSlider;
  /// <summary>
  /// デバックコントロールオブジェクト
  /// </summary>
  public GameObject debugObj;
  /// <summary>
  /// キャンパスオブジェクト完成版
  /// </summary>
  public GameObject canvas;
  /// <summary>
  /// デバックデータモジュール
  /// </summary>
  public BootDebuger debuger;
  #endregion

  /// <summary>
  /// フェードアウトの完了判定
  /// </summary>
  public bool IsFadeEnd
  {
    get
    {
      // Reads FadeObj, not CutInObjAlpha. The last color a fade-in writes has alpha at or below 0,
      // so this is true after a finished fade-in and false from the first fade-out frame.
      return FadeObj.color.a <= 0f ? true : false;
    }
  }

  /// <summary>黒フェードフラグ</summary>
  public bool blackFadeFlag = false;
  /// <summary>白フェードフラグ</summary>
  public bool WhiteFadeFlag = false;

  /// <summary>
  /// レベル管理フラグ
  /// </summary>
  public bool LoadLevelFlag = false;
  /// <summary>
  /// フェードインフラグ
  /// </summary>
  public bool fadeIn = false;
  /// <summary>
  /// フェードアウトフラグ
  /// </summary>
  public bool fadeOut = false;


  void Awake ()
  {
    // Any instance other than the singleton destroys its whole GameObject at once, and the return
    // keeps that copy away from the fade state below.
    if (this != SceneManager.Instance) {
      DestroyImmediate (gameObject);
      return;
    }
    DontDestroyOnLoad (this);
    // The copy keeps the image's RGB for fades unless blackFadeFlag or WhiteFadeFlag overrides it.
    CutInObjAlpha = FadeObj.color;
    InitiailizeFade (true);
    Mgr = gameObject.GetComponent<SceneManager>();
    // This is null when the component is absent, and LoadLevel checks for that before using it.
    BackKeyControl = gameObject.GetComponent<AndroidBackKeyControl>();
  }

  void OnEnable ()
  {
  }

  void OnDisable ()
  {
  }

  #region ログハンドラ
  void _HandleLog (string logString, string stackTrace, LogType type)
  {
    if (LogType.Exception == type) {
      // On an exception log entry, the Error scene loads asynchronously and the drag threshold is
      // re-applied a frame later.
      Application.LoadLevelAsync ("Error");
      SceneChangedSetting ();
    }
  }
  #endregion

  /// <summary>
  /// 画面遷移時の設定
  /// </summary>
  public static void SceneChangedSetting ()
  {
    SceneManager.Instance.StartCoroutine (_SceneChangedSetting ());
  }
  static IEnumerator _SceneChangedSetting ()
  {
    // Waits one frame before reading EventSystem.current; with no EventSystem, nothing changes.
    yield return 0;
    if (UnityEngine.EventSystems.EventSystem.current == null) {
      yield break;
    }
    // Scales against a 1136-pixel width: 1136 gives 25, 2272 gives 50, and 750 gives 750 / 1136 *
    // 25 = 16.5, cast down to 16.
    UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold = (int)(Screen.width / 1136f * 25);
  }

  /// <summary>
  /// マネージャ管理の画面遷移処理
  /// </summary>
  public void EnableUIView (string uiviewName, bool asyncFlg = false)
  {
    StartCoroutine (SceneManager.Instance.LoadLevel (uiviewName, asyncFlg));
  }

  /// <summary>
  /// 画面遷移処理
  /// </summary>
  public void LoadLevelQuick (string uiviewName, bool asyncFlg = false)
  {
    // Raising this flag makes the next FadeInStart call AssetBundleRefresh once and then clear the
    // flag.
    LoadLevelFlag = true;
    StartCoroutine (_LoadLevelQuick (uiviewName, asyncFlg));
  }
  IEnumerator _LoadLevelQuick (string uiviewName, bool asyncFlg)
  {
    yield return new WaitForEndOfFrame ();
    //Destroy Object
    var objs = FindObjectsOfType<Animator> ();
    foreach (var obj in objs) {
      if (obj == null)
        continue;
      obj.enabled = false;
    }
    var texts = FindObjectsOfType<Text> ();
    foreach (var text in texts) {
      if (text == null)
        continue;
      // HideFlags.DontSave includes DontUnloadUnusedAsset. Masking that bit out lets
      // UnloadUnusedAssets below free the font once nothing references it.
      text.font.hideFlags = HideFlags.DontSave & ~HideFlags.DontUnloadUnusedAsset;
      text.font = null;
      // currentUIViewName still names the view being left here, so leaving Notice or Loading
      // spreads the destroys over one frame per Text.
      if ((currentUIViewName == "Notice") || (currentUIViewName == "Loading")) {
        yield return null;
      }
      DestroyImmediate (text.gameObject);
    }
    Resources.UnloadUnusedAssets ();
    currentUIViewName = uiviewName;
    // The async branch waits for the load before SceneChangedSetting runs. The sync branch calls
    // SceneChangedSetting at once, whose own one-frame wait comes first.
    if (asyncFlg) {
      var ao = Application.LoadLevelAsync (uiviewName);
      yield return ao;
    } else {
      Application.LoadLevel (uiviewName);
    }
    SceneChangedSetting ();
  }

  /// <summary>
  /// シーン遷移　デバック環境とビルド済みとで処理を分ける為に処理を分割する
  /// </summary>
  /// <param name="uiviewName"></param>
  /// <returns></returns>
  public IEnumerator LoadLevel (string uiviewName, bool asyncFlg = false)
  {
    if (BackKeyControl != null) {
      BackKeyControl.ResetSetBackKeyCallBack ();
    }
    // An open quit dialog is hidden, and one frame passes before any fade starts.
    if ((BackKeyControl != null) && BackKeyControl.GameQuitDialogObj.activeSelf) {
      BackKeyControl.GameQuitDialogObj.SetActive (false);
      yield return null;
    }
    // MainFlag skips the fade-out for one transition and is then cleared. Otherwise a fade-out
    // runs only if the image is not yet opaque and no fade-out is running. After a finished
    // FadeOutStart, CutInObjAlpha.a is 1, so a second call before any fade-in goes straight to
    // loading.
    if (MainFlag == false) {
      if ((CutInObjAlpha.a < 1.0f) && !fadeOut) {
        yield return StartCoroutine (SceneManager.Instance.FadeOutStart ());
      }
    } else {
      MainFlag = false;
    }
    currentUIViewName = uiviewName;

    DebugMode = false;
    if (DebugMode == false) {
        // The view name sits between a fixed scene folder and the .unity extension, so Home
        // becomes that folder's Home.unity.
        string secenePath = "Touken/Scenes/Main/"+currentUIViewName + ".unity";
        SingletonMonoBehaviour<AssetBundleManager>.Instance.SetNewOldBundle();

      // Started without being awaited, so this coroutine ends while the scene is still loading.
      StartCoroutine (AssetBundleManager.Instance.LoadScene (secenePath, asyncFlg));
    } else {
      LoadLevelQuick (currentUIViewName);
      SceneChangedSetting ();
    }
  }

  /// <summary>
  /// A single bar, created from LoadSlider on first use and reused after that.
  /// </summary>
  Slider s;

  /// <summary>
  /// ローディングバーの取得
  /// </summary>
  public Slider GetLoadSlider(string name="")
  {
    if(s == null){
      s = Instantiate (LoadSlider);
    }else{
      s.gameObject.SetActive(true);
    }
    // worldPositionStays false keeps the prefab's local layout under the canvas.
    s.gameObject.transform.SetParent (canvas.transform, false);
    s.interactable = false;
    s.value = 0;
    RectTransform rectTransform = s.GetComponent<RectTransform> ();

    s.gameObject.SetActive (true);
    return s;
  }

  /// <summary>
  /// 読み込み状況確認
  /// </summary>
  public IEnumerator ProgressCheck (bool apiFlag = false)
  {
    if (!IsUseProgressBar) {
      yield break;
    }

    var s = GetLoadSlider ("ProgressCheck");
    // Polls each frame and stops only when progress reads exactly 1.0f, then empties and hides the
    // bar for the next GetLoadSlider call.
    for (;;) {
      s.value = AssetBundleManager.Instance.FloatProgress;
      if (s.value == 1.0f) {
        s.value = 0;
        s.gameObject.SetActive (false);
        yield break;
      }
      yield return null;
    }
  }

  public void DebugChenge (bool ExpenditionFlag = false, bool DutyFlag = false)
  {
    StartCoroutine (DebugPrefab(ExpenditionFlag, DutyFlag));
  }
  /// <summary>
  /// デバック情報の変更
  /// </summary>
  public IEnumerator DebugPrefab (bool ExpenditionFlag = false, bool DutyFlag = false)
  {
    // Each flagged debug call is sent and awaited in turn, conquest before duty finish. The
    // request is then disposed and Home is loaded, even if neither flag was set.
    var request = new ToukenAppServerRequest (this);

    if (ExpenditionFlag == true) {
      yield return StartCoroutine (request.api ("/dummylogin/conquest", null, true));
    }
    if (DutyFlag == true) {
      yield return StartCoroutine (request.api ("/dummylogin/dutyfinish", null, true));
    }

    request.Dispose ();
    EnableUIView ("Home");
  }
  /// <summary>
  /// ロゴ表示
  /// </summary>
  public IEnumerator LoadingLogo ()
  {
    LoadingLogoObj.gameObject.SetActive (true);
    LoadingLogoAnim.Play ();
    // Waits until other code sets LoadingLogoFlag false, then hides the logo and sets the flag
    // back to true so the next call waits again.
    while (true) {
      if (LoadingLogoFlag == false) {
        LoadingLogoObj.gameObject.SetActive (false);
        LoadingLogoFlag = true;
        yield break;
      }
      yield return null;
    }
  }

  /// <summary>
  /// フェードアウト
  /// </summary>
  /// <param name="State">フラグパラメーターを変更する為のアニメーター</param>
  /// <param name="Parameter">フラグパラメーター変更する値</param>
  public void FadeOut (Animator State = null, string Parameter = "FadeFlag")
  {
    // The animator bool is cleared now, and FadeOutStart sets it true once the screen is fully
    // covered.
    if (State != null)
      State.SetBool (Parameter, false);
    StartCoroutine (FadeOutStart (State, Parameter));
  }
  /// <summary>
  /// フェードアウトスタート
  /// </summary>
  /// <param name="State">フラグパラメーターを変更する為のアニメーター</param>
  /// <param name="Parameter">フラグパラメーター変更する値</param>
  public IEnumerator FadeOutStart (Animator State = null, string Parameter = "FadeFlag")
  {
    fadeIn = false;
    fadeOut = true;
    Mask.SetActive (true);
    // actiontime counts up from 0 and alpha is actiontime / FadeTime. With FadeTime 0.1 at about
    // 60 frames per second, the check passes after about six frames.
    InitiailizeFade (true);
    while (true) {
      if (CutInObjAlpha.a >= 1.0f) {
        if (State != null) {
          State.SetBool (Parameter, true);
        }
        LoadingLogoObj.gameObject.SetActive (true);
        LoadingLogoAnim.Play ();
        // Leaves alpha at 1 and actiontime at FadeTime, the point FadeInStart counts down from.
        InitiailizeFade (false);
        yield break;
      }
      actiontime += Time.deltaTime;
      FadeObj.color = FadeAlphaChange ();

      yield return null;
    }
  }
  public IEnumerator FadeOutStart (float _fadeTime, Animator State = null, string Parameter = "FadeFlag")
  {
    // FadeTime is shared, so any other fade running meanwhile also uses this duration. At the end
    // it is set to 0.1, not back to its earlier value.
    FadeTime = _fadeTime;
    fadeIn = false;
    fadeOut = true;
    Mask.SetActive(true);
    InitiailizeFade(true);
    while (true)
    {
      if (CutInObjAlpha.a >= 1.0f)
      {
        if (State != null)
        {
          State.SetBool(Parameter, true);
        }
        LoadingLogoObj.gameObject.SetActive(true);
        LoadingLogoAnim.Play();
        InitiailizeFade(false);
        FadeTime = 0.1f;
        yield break;
      }
      actiontime += Time.deltaTime;
      FadeObj.color = FadeAlphaChange();

      yield return null;
    }
  }

  /// <summary>
  /// フェードイン開始
  /// </summary>
  /// <param name="State">フラグパラメーターを変更する為のアニメーター</param>
  /// <param name="Parameter">フラグパラメーター変更する値</param>
  public void FadeIn (Animator State = null, string Parameter = "FadeFlag")
  {
    if (State != null)
      State.SetBool (Parameter, false);
    StartCoroutine (FadeInStart (State, Parameter));
  }
  /// <summary>
  /// フェードイン
  /// </summary>
  /// <param name="State">フラグパラメーターを変更する為のアニメーター</param>
  /// <param name="Parameter">フラグパラメーター変更する値</param>
  public IEnumerator FadeInStart (Animator State = null, string Parameter = "FadeFlag")
  {
    fadeIn = true;
    fadeOut = false;
    // A pending LoadLevelQuick triggers one AssetBundleRefresh, started without waiting.
    if (LoadLevelFlag) {
      StartCoroutine(AssetBundleManager.Instance.AssetBundleRefresh());

      LoadLevelFlag = false;
    }
    LoadingLogoAnim.Stop ();
    LoadingLogoObj.gameObject.SetActive (false);
    // The fade-in counts actiontime down from FadeTime, so alpha falls from 1 to 0 over FadeTime
    // seconds.
    InitiailizeFade (false);
    while (true) {
      if (CutInObjAlpha.a <= 0.0f) {
        if (State != null) {
          State.SetBool (Parameter, true);
        }
        // Resets alpha and actiontime to 0 and hides Mask, ready for the next fade-out.
        InitiailizeFade (true);
        Mask.SetActive (false);
        yield break;
      }
      actiontime -= Time.deltaTime;
      FadeObj.color = FadeAlphaChange ();
      yield return null;
    }
  }

  public IEnumerator FadeInStart(float _fadeTime, Animator State = null, string Parameter = "FadeFlag")
  {
    FadeTime = _fadeTime;
    fadeIn = true;
    fadeOut = false;
    if (LoadLevelFlag)
    {
      StartCoroutine(AssetBundleManager.Instance.AssetBundleRefresh());
      LoadLevelFlag = false;
    }
    LoadingLogoAnim.Stop();
    LoadingLogoObj.gameObject.SetActive(false);
    InitiailizeFade(false);
    while (true)
    {
      if (CutInObjAlpha.a <= 0.0f)
      {
        if (State != null)
        {
          State.SetBool(Parameter, true);
        }
        InitiailizeFade(true);
        Mask.SetActive(false);
        FadeTime = 0.1f;
        yield break;
      }
      actiontime -= Time.deltaTime;
      FadeObj.color = FadeAlphaChange();
      yield return null;
    }
  }

  public void ActiveProgress()
  {
    SceneManager.Instance.IsUseProgressBar = true;
  }

  public void DisableProgress()
  {
    SceneManager.Instance.IsUseProgressBar = false;
  }

  /// <summary>
  /// フェードの初期化
  /// </summary>
  private void InitiailizeFade (bool flag)
  {
    // true sets the transparent start of a fade-out (alpha 0, actiontime 0). false sets the opaque
    // start of a fade-in (alpha 1, actiontime FadeTime).
    CutInObjAlpha.a = flag == false ? 1.0f : 0.0f;
    actiontime = flag == false ? FadeTime : 0.0f;
  }

  /// <summary>
  /// フェード切り替え
  /// </summary>
  private Color FadeAlphaChange ()
  {
    // For example, actiontime 0.05 with FadeTime 0.1 gives alpha 0.5. FadeTime must be nonzero, or
    // the division yields infinity or NaN. blackFadeFlag wins over WhiteFadeFlag and clears it;
    // with neither set, the RGB copied in Awake stays.
    float alpha = actiontime / FadeTime;
    if (blackFadeFlag) {
      WhiteFadeFlag = false;
      CutInObjAlpha.r = 0;
      CutInObjAlpha.g = 0;
      CutInObjAlpha.b = 0;
    } else if (WhiteFadeFlag) {
      blackFadeFlag = false;
      CutInObjAlpha.r = 1;
      CutInObjAlpha.g = 1;
      CutInObjAlpha.b = 1;
    }
    CutInObjAlpha.a = alpha;
    return CutInObjAlpha;
  }

}
