/*
 * Builds the game header from three loaded prefabs: the status header, the menu toggle button and
 * the global menu. It wires their toggles and buttons back to this manager and fills the header
 * with PlayerData values. There are two ways to set it up. One Initialize takes a dictionary that
 * was loaded beforehand and is keyed by the paths from HeaderBundlePath. The coroutine Initialize
 * loads the same three assets plus a sound clip through AssetBundleManager. After either one,
 * UpdateContents can be called again to refresh the numbers. The header's currency popup shares
 * the scene's back-key callback: opening the popup registers CloseJewelPopUp, and closing it or
 * leaving for the shop resets the callback. When HomeFlag is set, opening and closing also drive
 * the Animator's "OnMenu" bool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Shop;
using TORVATRA.Game.Touken.Master;

namespace TORVATRA.Game.Touken.Common
{
    public class HeaderContentsManager : TORVATRAMonoBehaviour
    {

        //各Prefabは、Bundleから持ってくる。

        //ヘッダー
        [SerializeField]
        GameObject HeaderPos;
        //Metarialグッズ
        [SerializeField]
        GameObject HeaderButtonPos;
        //どこでもメニュー
        [SerializeField]
        GameObject GlobalMenuPos;

        //ヘッダー
        [SerializeField]
        GameObject HeaderPrefab;
        //メタリアル
        [SerializeField]
        GameObject HeaderButtonPrefab;
        //どこでもメニュー
        [SerializeField]
        GameObject GlobalMenuContents;

        /// <summary>
        /// This is the global menu's CloseButton, and its Toggle is wired to CloseMenu.
        /// </summary>
        GameObject closeButton;

        //表示する物
        public GameObject Header;
        //ヘッダを開閉する物
        GameObject HeaderButton;
        //HeaderButton
        public HeaderButton headerButton;

        /// <summary>
        /// The instantiated global menu. It starts inactive, and ShowMenu and CloseMenu only toggle
        /// its active state.
        /// </summary>
        GameObject MenuContent;
        public GlobalMenuContentScript globalMenu;

        //全部のHeaderの中のデータ
        HeaderScript HeaderParam;

        List<string> HeaderPathList;
        string headerPath;
        string headerButtonPath;
        string globalMenuPath;
        /// <summary>
        /// Initialize overwrites this with ConfManager's PlayerData, so a value set through
        /// setPlayerData or the inspector lasts only until Initialize runs.
        /// </summary>
        [SerializeField]
        PlayerData conf;

        public bool HomeFlag = false; //homeシーン用

        public bool OpenOrCloseFlag = false; // メインメニュー紋の開閉状態確認用

        //バーチャルカレンシーフラグ
        public static bool vertualCurrency = false;

        /// <summary>
        /// This only replaces the data source. The header text changes on the next UpdateContents
        /// call.
        /// </summary>
        public void setPlayerData(PlayerData playerData)
        {
            this.conf = playerData;
        }

        //ディクショナリーに合わせて、パスの作成する
        public List<string> HeaderBundlePath()
        {
            // The path order is header, header button, global menu, which is the same set of keys
            // the dictionary overload of Initialize looks up.
            HeaderPathList = new List<string>();

            headerPath = AssetPathUtil.GetHeaderPath("Header");
            headerButtonPath = AssetPathUtil.GetHeaderPath("HeaderButton");
            globalMenuPath = AssetPathUtil.GetHeaderPath("GlobalMenuContent");

            HeaderPathList.Add(headerPath);
            HeaderPathList.Add(headerButtonPath);
            HeaderPathList.Add(globalMenuPath);

            return HeaderPathList;
        }

        /// <summary>
        /// Assets must hold all three header paths as keys, or the indexer throws. Unlike the
        /// coroutine overload, this one sets no sound clip on the header button or the global menu.
        /// </summary>
        public void Initialize(Dictionary<string, Object> Assets)
        {
            conf = ConfManager.Instance.PlayerData;

            headerPath = AssetPathUtil.GetHeaderPath("Header");
            headerButtonPath = AssetPathUtil.GetHeaderPath("HeaderButton");
            globalMenuPath = AssetPathUtil.GetHeaderPath("GlobalMenuContent");

            GameObject asset_header = Assets[headerPath] as GameObject;
            GameObject asset_headerBtn = Assets[headerButtonPath] as GameObject;
            GameObject asset_globalMenu = Assets[globalMenuPath] as GameObject;

            // Each prefab is placed under its own position object in the canvas.
            Header = InstantiatePrefabToCanvas(HeaderPos, asset_header);

            //メタリアル
            HeaderButton = InstantiatePrefabToCanvas(HeaderButtonPos, asset_headerBtn);
            this.headerButton = HeaderButton.GetComponent<HeaderButton>();
            // The listener is removed before it is added, so repeated setup leaves ShowMenu
            // registered only once on this toggle.
            this.headerButton.ToggleButton.GetComponent<Toggle>().onValueChanged.RemoveListener(ShowMenu);
            this.headerButton.ToggleButton.GetComponent<Toggle>().onValueChanged.AddListener(ShowMenu);

            //どこでもメニュー
            MenuContent = InstantiatePrefabToCanvas(GlobalMenuPos, asset_globalMenu);
            this.globalMenu = MenuContent.GetComponent<GlobalMenuContentScript>();
            closeButton = this.globalMenu.CloseButton;
            // The global menu starts hidden until the header toggle's value changes.
            MenuContent.SetActive(false);

            closeButton.GetComponent<Toggle>().onValueChanged.RemoveListener(CloseMenu);
            closeButton.GetComponent<Toggle>().onValueChanged.AddListener(CloseMenu);

            HeaderParam = Header.GetComponent<HeaderScript>();

            // These four onClick listeners are added without being removed first.
            HeaderParam.JewelsBtn1.onClick.AddListener(OpenJewelPopUp);
            HeaderParam.JewelsBtn2.onClick.AddListener(OpenJewelPopUp);
            HeaderParam.GoJewelTabBtn.onClick.AddListener(GoJewelTab);
            HeaderParam.CloseJewelPopUp.onClick.AddListener(CloseJewelPopUp);

            // Runs last, because it needs both HeaderParam and conf to be set.
            UpdateContents();
        }

        public IEnumerator Initialize()
        {
            conf = ConfManager.Instance.PlayerData;

            headerPath = AssetPathUtil.GetHeaderPath("Header");
            headerButtonPath = AssetPathUtil.GetHeaderPath("HeaderButton");
            globalMenuPath = AssetPathUtil.GetHeaderPath("GlobalMenuContent");
            // The sound clip is loaded in the same batch as the three prefabs.
            string headerButtonSePath = AssetPathUtil.GetSEPath(3, true);

            Dictionary<string, Object> Assets = new Dictionary<string, Object>();

            List<string> paths = new List<string>();
            paths.Add(headerPath);
            paths.Add(headerButtonPath);
            paths.Add(globalMenuPath);
            paths.Add(headerButtonSePath);
            // The counter gets the same four paths before loading starts. The progress coroutine
            // is started without being awaited, so it runs alongside the load.
            AssetBundleManager.Instance.InitCount(paths);
            StartCoroutine(SceneManager.Instance.ProgressCheck(false));
            // Setup continues only after LoadAssets has filled Assets.
            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(paths, Assets));
            GameObject asset_header = Assets[headerPath] as GameObject;
            GameObject asset_headerBtn = Assets[headerButtonPath] as GameObject;
            GameObject asset_globalMenu = Assets[globalMenuPath] as GameObject;
            AudioClip asset_headerBtnSE = Assets[headerButtonSePath] as AudioClip;

            Header = InstantiatePrefabToCanvas(HeaderPos, asset_header);

            //メタリアル
            HeaderButton = InstantiatePrefabToCanvas(HeaderButtonPos, asset_headerBtn);
            this.headerButton = HeaderButton.GetComponent<HeaderButton>();
            // The same clip is given to both the header button and the global menu, so the toggle,
            // the popup and the menu all play one sound.
            this.headerButton.SE = asset_headerBtnSE;
            this.headerButton.ToggleButton.GetComponent<Toggle>().onValueChanged.RemoveListener(ShowMenu);
            this.headerButton.ToggleButton.GetComponent<Toggle>().onValueChanged.AddListener(ShowMenu);

            //どこでもメニュー
            MenuContent = InstantiatePrefabToCanvas(GlobalMenuPos, asset_globalMenu);
            this.globalMenu = MenuContent.GetComponent<GlobalMenuContentScript>();
            this.globalMenu.SE = asset_headerBtnSE;
            closeButton = this.globalMenu.CloseButton;
            MenuContent.SetActive(false);

            closeButton.GetComponent<Toggle>().onValueChanged.RemoveListener(CloseMenu);
            closeButton.GetComponent<Toggle>().onValueChanged.AddListener(CloseMenu);

            HeaderParam = Header.GetComponent<HeaderScript>();
            HeaderParam.JewelsBtn1.onClick.AddListener(OpenJewelPopUp);
            HeaderParam.JewelsBtn2.onClick.AddListener(OpenJewelPopUp);
            HeaderParam.GoJewelTabBtn.onClick.AddListener(GoJewelTab);
            HeaderParam.CloseJewelPopUp.onClick.AddListener(CloseJewelPopUp);
            
            UpdateContents();
            
        }
        
        //値を更新
        public void UpdateContents()
        {
            // Every field is written from conf on each call. The currency label shows the sum of
            // point and freePoint, so 30 and 20 display as "50".
            HeaderParam.EXPObj.fillAmount = Exp();
            HeaderParam.CharcoalObj.text = conf.charcoal.ToString();
            HeaderParam.SteelObj.text = conf.steel.ToString();
            HeaderParam.CoolantObj.text = conf.coolant.ToString();
            HeaderParam.FileObj.text = conf.file.ToString();
            HeaderParam.NameObj.text = conf.name;
            HeaderParam.LevelObj.text = conf.level.ToString();
            HeaderParam.AccountingObj.text = (conf.point + conf.freePoint).ToString();

        }

        //levelをだすことで、そのレベルの必要経験値を返す
        public int getExp(int player_level)
        {
            // Reads the Exp value from the level master row for that level, which UpdateContents
            // treats as the experience total for reaching the level.
            LevelMaster levelMaster = LevelMasterTable.getData(player_level);
            return levelMaster.Exp;
        }

        //経験値の変動
        public float Exp()
        {
            // Gives the fraction of progress through the current level, which is used as the bar's
            // fillAmount.
            float level;
            float NextLevel;
            float currentLevel;

            // Example: level 5 needs 100 and level 6 needs 250, so NextLevel is 150. With an exp
            // of 160, currentLevel is 60 and the result is 60 / 150 = 0.4.
            level = getExp(conf.level);
            NextLevel = getExp(conf.level + 1) - level;
            currentLevel = conf.exp - level;

            // An exp value below the current level's threshold leaves the bar empty instead of
            // giving a negative fill.
            if (currentLevel < 0)
            {
                return 0;
            }
            return (currentLevel / NextLevel);
        }

        //プレハブを生成して、アクティブが直る&座標直し
        private GameObject InstantiatePrefabToCanvas(GameObject Destination, GameObject Prefab)
        {
            // The copy is created at the prefab's own world position and rotation.
            GameObject go = Instantiate(Prefab, Prefab.transform.position, Prefab.transform.rotation) as GameObject;
            // Scale and anchoredPosition are recorded before reparenting and written back
            // afterwards, so the copy keeps its layout from the prefab inside the destination.
            Vector3 PrefabScale = go.transform.localScale;
            Vector2 position = go.GetComponent<RectTransform>().anchoredPosition;
            go.transform.SetParent(Destination.transform, false);
            go.transform.localScale = PrefabScale;
            go.GetComponent<RectTransform>().anchoredPosition = position; //ここが大変で(translateRectのせい)二回直さんと行かん
            return go;
        }

        /// <summary>
        /// The bool value is ignored, so any value change on the header toggle opens the menu.
        /// </summary>
        private void ShowMenu(bool value)
        {
            // This needs an Animator on this same object whenever HomeFlag is set.
            if (HomeFlag)
            {
                GetComponent<Animator>().SetBool("OnMenu", true);
            }
            MenuContent.SetActive(true);
            OpenOrCloseFlag = true;
        }

        /// <summary>
        /// Registered on the close toggle, and any value change closes the menu.
        /// </summary>
        private void CloseMenu(bool value)
        {
            if (HomeFlag)
            {
                GetComponent<Animator>().SetBool("OnMenu", false);
            }
            MenuContent.SetActive(false);
            OpenOrCloseFlag = false;
        }
        /// <summary>
        /// Does the same as the toggle overload, for calls that have no bool value.
        /// </summary>
        private void CloseMenu()
        {
            if (HomeFlag)
            {
                GetComponent<Animator>().SetBool("OnMenu", false);
            }
            MenuContent.SetActive(false);
            OpenOrCloseFlag = false;
        }


        /// <summary>
        /// 小判のアイコンが押されると呼ばれます
        /// </summary>
        private void OpenJewelPopUp()
        {
            // Nothing happens inside the Shop view while its currency page is already open. This
            // check needs a VCShopManager on this object when the view is the Shop.
            if (SceneManager.Instance.currentUIViewName == "Shop" && GetComponent<VCShopManager>().VCPageFlg)
            {
                return;
            }

            if (HomeFlag)
            {
                GetComponent<Animator>().SetBool("OnMenu", true);
            }

            // The global menu's clip is used here, so the popup sound depends on globalMenu having
            // been set up.
            globalMenu.PlaySE();

            HeaderParam.JewelPopUp.SetActive(true);

            // The back key now closes the popup until the callback is reset.
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(CloseJewelPopUp);
        }

        /// <summary>
        ///  ポップアップのリンクボタンが押されると呼ばれます。
        ///  献上タブが開かれます
        /// </summary>
        public void GoJewelTab()
        {
            globalMenu.PlaySE();

            // From another view, the static flag is set and the Shop view is enabled. Inside the
            // Shop, the currency page is opened directly and the popup is hidden.
            if (SceneManager.Instance.currentUIViewName != "Shop")
            {
                vertualCurrency = true;
                SceneManager.Instance.EnableUIView("Shop", false);
            }
            else
            {
                GetComponent<VCShopManager>().GoVCVPage();
                HeaderParam.JewelPopUp.SetActive(false);
            }

            // Clears the back-key callback that OpenJewelPopUp registered.
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
        }

        /// <summary>
        /// 音なしでジュエルページを開く
        /// </summary>
        public void GoJewelTabNotSE()
        {
            // Follows the same steps as GoJewelTab, but without the sound.
            if (SceneManager.Instance.currentUIViewName != "Shop")
            {
                vertualCurrency = true;
                SceneManager.Instance.EnableUIView("Shop", false);
                SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            }
            else
            {
                GetComponent<VCShopManager>().GoVCVPage();
                HeaderParam.JewelPopUp.SetActive(false);
                SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            }
        }

        /// <summary>
        /// ポップアップが閉じられます
        /// </summary>
        private void CloseJewelPopUp()
        {
            // Called from the close button and from the back key. Both paths play the sound, hide
            // the popup and clear the callback.
            if (HomeFlag)
            {
                GetComponent<Animator>().SetBool("OnMenu", false);
            }
            globalMenu.PlaySE();

            HeaderParam.JewelPopUp.SetActive(false);

            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
        }

        /// <summary>
        /// Forwards to the header button created in Initialize, so it must not be called before
        /// setup.
        /// </summary>
        public void setHeaderButton(bool flg)
        {
            headerButton.setButton(flg);
        }
    }

}
