/*
 * Turns the Android back key (Escape) into navigation that depends on the current scene. Update
 * polls the key, and DoBackKeyAction picks one action in a fixed priority. It ignores the key
 * while busy or fading, shows the quit dialog during a tutorial, and does nothing when disabled.
 * Otherwise it closes the global menu, or runs registered callbacks, or chooses by the loaded
 * scene name between the quit dialog, QuestSelect and Home. The _isAct flag is shared by the two
 * coroutines and blocks new actions until the one in progress ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Common;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap;
using TORVATRA.Game.Touken.Util;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AndroidBackKeyControl : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
{
    /// <summary>
    /// Quit dialog instance. Start looks it up under CameraSpaceCanvas if it was not assigned, and
    /// doShowGameQuitDialog creates it from an asset bundle when it is still null.
    /// </summary>
    public GameObject GameQuitDialogObj;
    /// <summary>
    /// True while doToScene or doShowGameQuitDialog runs. IsKeyActOkFlg, ToChangeScene and
    /// ShowGameQuitDialog all refuse to act while it is set.
    /// </summary>
    [SerializeField] private bool _isAct;

    private string _maintenanceName = "Maintenance";
    private string[] _questMapNames = new string[] { "Practice", "QuestMap" };

    /// <summary>
    /// When false, DoBackKeyAction stops right after its tutorial check; LetterContensManager sets
    /// it false while a letter is shown.
    /// </summary>
    private bool _isEnable = true;
    /// <summary>
    /// Scenes where back offers to quit. DoBackKeyAction tests this list before the quest and Home
    /// lists, so Home, QuestMap and Practice never reach those later branches.
    /// </summary>
    private readonly string[] _quitGameSceneNames =
        {
            "Home",
            "Boot",
            "Maintenance",
            "Notice",
            "Loading",
            "Linkage",
            "World",
            "Register",
            "Splash",
            "Error",
            "BanError",
            "TokenError",
            "Error",
            "BanError",
            "TokenError",
            "QuestMap",
            "Practice"
        };

    /// <summary>
    /// Scenes where back goes to QuestSelect; checked only when the scene is not in the quit list.
    /// </summary>
    private readonly string[] _questSceneNames =
    {
      "QuestTop",
      "Expedition",
        "Practice"
    };

    /// <summary>
    /// Scenes where back goes to Home, checked last; names must match the loaded scene name
    /// exactly.
    /// </summary>
    private readonly string[] _enableBackKeyActSceneNames =
        {
            "Home",
            "Album",
            "Composition",
            "Duty",
            "Expedion",
            "Forge",
            "Formation",
            "Furniture",
            "Mission",
            "Practice",
            "Produce",
            "QuestSelect",
            "QuestTop",
            "Expedition",
            "Repair",
            "Shop",
            "QuestMap",
            "Record",
            "LeaveSwordSelect"

    };

    public bool IsEnable
    {
        get
        {
            return this._isEnable;
        }
        set
        {
            this._isEnable = value;
        }
    }

    public delegate void BackKeyActionCallBack();
    /// <summary>
    /// Multicast delegate. While it holds any callback, it takes over the back key from the
    /// scene-based rules, but an open global menu still comes first.
    /// </summary>
    public BackKeyActionCallBack BackKeyActMethod;

    public void ExecuteBackKeyCallBack()
    {
        if (BackKeyActMethod != null)
        {
            BackKeyActMethod();
        }
    }

    /// <summary>
    /// Adds to the chain rather than replacing it, so registering the same method twice makes it
    /// run twice per press.
    /// </summary>
    public void SetBackKeyCallBack(BackKeyActionCallBack callback)
    {
        BackKeyActMethod += callback;
    }

    /// <summary>
    /// 登録済みのコールバックを全て解除する。
    /// </summary>
    public void ResetSetBackKeyCallBack()
    {
        this.deleteCallBack();
    }

    private void deleteCallBack()
    {
        this.BackKeyActMethod = null;
    }


    /// <summary>
    /// Removes the last registered copy of the callback; removing one that was never added leaves
    /// the chain unchanged.
    /// </summary>
    public void DeleteBackKeyCallBack(BackKeyActionCallBack callback)
    {
        try
        {
            this.BackKeyActMethod -= callback;
        }
        catch (Exception)
        {

        }
    }

    void Start()
    {
        if (this.GameQuitDialogObj == null)
        {
            // When the field is left unassigned, a child must exist at this path under this
            // object.
            this.GameQuitDialogObj = this.transform.FindChild("CameraSpaceCanvas/GameQuitPopupDialog").gameObject;
        }
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // On the Splash scene the key opens the quit dialog directly, skipping the busy,
            // tutorial, enable and menu checks.
            if (Application.loadedLevelName == "Splash")
            {
                ShowGameQuitDialog();
            }
            else
            {
                this.DoBackKeyAction();
            }
        }
    }

    public bool IsKeyActOkFlg()
    {
        // Back is accepted only when no scene change or dialog load is running and the scene fade
        // has finished.
        return !this._isAct && SceneManager.Instance.IsFadeEnd;
    }

    public void DoBackKeyAction()
    {
        if (!this.IsKeyActOkFlg())
        {
            return;
        }

        // The tutorial check comes before the IsEnable check, so a press during a tutorial opens
        // the quit dialog even with the back key disabled.
        if (this.isTutorial())
        {
            this.ShowGameQuitDialog();
            return;
        }

        if (!this._isEnable)
        {
            return;
        }

        // FindObjectOfType returns only active objects, so this branch runs while the global menu
        // is shown. It closes the innermost layer (sound settings, then web view, then the menu
        // itself) and returns, skipping callbacks and scene rules.
        GlobalMenuContentScript globalMenu = FindObjectOfType<GlobalMenuContentScript>();
        if (globalMenu != null)
        {
            if (globalMenu.IsOptionActive)
            {
                if (globalMenu.GetSoundSettingComponent != null)
                {
                    globalMenu.GetSoundSettingComponent.CloseSettingButton();
                }
            }else if (globalMenu.WebViewContents != null && globalMenu.WebViewPrefab.activeSelf)
            {
                globalMenu.WebViewContents.GetComponent<WebViewButtonEvent>().PushClose();
            }else
            {
                globalMenu.CloseButton.GetComponent<Toggle>().isOn = !globalMenu.CloseButton.GetComponent<Toggle>().isOn;
                globalMenu.gameObject.SetActive(false);
            }
            return;
        }

        if (this.BackKeyActMethod != null)
        {
            this.ExecuteBackKeyCallBack();
            return;
        }

        // Example: on QuestMap the quit list matches first, and the dialog appears only if
        // isEnableQuitInQuestMap allows it. On Album the quit and quest lists miss, so the Home
        // list sends the player to Home.
        if (this.isEnableGameQuitScene())
        {
            if (this.isQuestMapScene())
            {

                if (this.isEnableQuitInQuestMap())
                {
                    ShowGameQuitDialog();
                }else
                {
                    return;
                }

            }
            else
            {
                ShowGameQuitDialog();
            }
        }
        else if (this.isQuestScene())
        {
            // Practice is also in _questSceneNames but is caught by the quit branch above, so this
            // covers QuestTop and Expedition.
            ToChangeScene("QuestSelect");
        }
        else if (this.isEnableBackKeyScene())
        {
            ToChangeScene("Home");
        }
    }

    public void ToChangeScene(string sceneName)
    {
        if (this._isAct)
        {
            return;
        }
        StartCoroutine(this.doToScene(sceneName));
    }

    public void ShowGameQuitDialog()
    {

        if (this._isAct)
        {
            return;
        }

        // Already showing, so a second press does not open it again.
        if (this.GameQuitDialogObj != null && this.GameQuitDialogObj.activeSelf)
        {
            return;
        }
        if (this.GameQuitDialogObj == null)
        {
            // No instance yet: it is loaded and created asynchronously, and _isAct blocks further
            // presses until it is in place.
            StartCoroutine(this.doShowGameQuitDialog());
        }else{
            this.GameQuitDialogObj.SetActive(true);
        }
    }

    private bool isEnableBackKeyScene()
    {
        foreach (string enableSceneName in this._enableBackKeyActSceneNames)
        {
            if (Application.loadedLevelName == enableSceneName)
            {
                return true;
            }
        }
        return false;
    }

    private bool isEnableGameQuitScene()
    {
        foreach (string gameQuitName in this._quitGameSceneNames)
        {
            if (Application.loadedLevelName == gameQuitName)
            {
                return true;
            }
        }
        return false;
    }

    private bool isQuestScene()
    {
        foreach (string questSceneName in this._questSceneNames)
        {
            if (Application.loadedLevelName == questSceneName)
            {
                return true;
            }
        }
        return false;
    }

    private bool isQuestMapScene()
    {
        foreach (string questSceneName in this._questMapNames)
        {
            if (Application.loadedLevelName == questSceneName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts as a tutorial if an active FoxNavi exists or an object named Navi, Navi(Clone) or
    /// Tutorial is found. GameObject.Find only finds active objects.
    /// </summary>
    private bool isTutorial(){
      
      FoxNavi foxNavi = FindObjectOfType<FoxNavi>();
      if(foxNavi != null && foxNavi.gameObject.activeSelf){
        return true;
      }

      if(GameObject.Find("Navi") != null || GameObject.Find("Navi(Clone)") != null ){
        return true;
      }
      if(GameObject.Find("Tutorial") != null ){
        return true;
      }

      return false;
    }
    
    /// <summary>
    /// Returns true only when the battle member panel is shown. In that case it marks the dialog as
    /// a battle quit and reactivates the battle event system first. Requires GameQuitDialogObj to
    /// be set.
    /// </summary>
    private bool isEnableQuitInQuestMap()
    {
        if (Application.loadedLevelName == "QuestMap")
        {
            var mapScript = GameObject.Find("QuestMap").GetComponent<QuestMapScript>();
            if (mapScript != null && mapScript.transform.FindChild("CameraSpaceCanvas/Panel/BattleMemberContentCanvas(Clone)") != null
                && mapScript.transform.FindChild("CameraSpaceCanvas/Panel/BattleMemberContentCanvas(Clone)").gameObject.activeSelf)
            {
                GameQuitDialogObj.GetComponent<GameQuitPopupDialog>().IsBattleGameQuit = true;
                this.EnableEventSystem(mapScript);
                return true;
            }
        }
        else if (Application.loadedLevelName == "Practice")
        {

            if (GameObject.Find("BattleMemberContentCanvas(Clone)") != null
                && GameObject.Find("BattleMemberContentCanvas(Clone)").gameObject.activeSelf)
            {
                GameQuitDialogObj.GetComponent<GameQuitPopupDialog>().IsBattleGameQuit = true;
                this.EnableEventSystem(FindObjectOfType<TORVATRA.Game.Touken.Practice.PracticeBattleBefore>().mBattleScript.GetComponent<BattleScript>());
                return true;
            }else if (GameObject.Find("BattleBefore") != null
                && GameObject.Find("BattleBefore").activeSelf)
            {
                return false;
            }
            // In Practice with neither the panel nor BattleBefore shown, back starts a move to
            // QuestSelect and still returns false, so no dialog appears.
            this.ToChangeScene("QuestSelect");
        }

        return false;
    }

    public void EnableEventSystem(QuestMapScript mapScript)
    {
        mapScript.BattleScript.GetComponent<BattleScript>().eventSystem.SetActive(true);
    }

    public void EnableEventSystem(BattleScript battleScript)
    {
        battleScript.eventSystem.SetActive(true);
    }



    /// <summary>
    /// Holds _isAct for the whole scene load, so key presses during the transition are ignored.
    /// </summary>
    private IEnumerator doToScene(string sceneName)
    {
        this._isAct = true;
        yield return StartCoroutine(SceneManager.Instance.LoadLevel(sceneName, false));
        this._isAct = false;
    } 

    /// <summary>
    /// Loads the gamequitdialog bundle and instantiates the prefab stored under its asset path in
    /// the filled dictionary. It attaches the prefab to CameraSpaceCanvas with its local layout
    /// kept (worldPositionStays false).
    /// </summary>
    private IEnumerator doShowGameQuitDialog()
    {
        this._isAct = true;

        List<string> BundleList = new List<string>();
        string bandlePackName = "gamequitdialog";
        BundleList.Add(bandlePackName);

        Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
        yield return StartCoroutine(AssetBundleManager.Instance.Load(BundleList, Assets));

        string assetPath = "Touken/Prefabs/Common/GameQuitPopupDialog.prefab";
        this.GameQuitDialogObj = Instantiate(Assets[assetPath] as GameObject);
        this.GameQuitDialogObj.SetActive(true);
        this.GameQuitDialogObj.transform.SetParent(this.transform.FindChild("CameraSpaceCanvas"), false);
        // A fixed index among the canvas children, which sets the dialog's drawing order relative
        // to its siblings.
        this.GameQuitDialogObj.transform.SetSiblingIndex(7);

        this._isAct = false;
    }
}
