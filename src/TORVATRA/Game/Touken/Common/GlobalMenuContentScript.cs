/*
 * Runs the global menu panel: it syncs its tab toggles with the current UI view when enabled,
 * keeps the unfinished-mission badge in step with the player's count, opens a web view child, and
 * creates a settings panel once and reuses it. The settings panel is stored in setingMenu, so
 * IsOptionActive and GetSoundSettingComponent return false and null until ShowSettingButton has
 * run at least once. SE is shared by the close sound and the settings panel's button sounds.
 */
using TORVATRA.Game.Touken.Shop;
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Common
{
    public class GlobalMenuContentScript : TORVATRAMonoBehaviour
    {
        [SerializeField]
        public GameObject CloseButton; 
        [SerializeField]
        public GameObject WebViewPrefab;
        [SerializeField]
        public GameObject WebViewContents;
        [SerializeField]
        public GameObject backLayer;
        [SerializeField]
        public AudioClip SE;
        GameObject setingMenu = null;
        public GameObject instancePlace;
        public GameObject settingMenuPrefab;
        Vector3 vec3;
        public GameObject missionClearNumIcon;

        public Toggle[] menuBts;

        string ViewDevice;

        /// <summary>
        /// Each time the panel is enabled, the badge is refreshed, and the one toggle whose
        /// ViewChange target matches the current UI view is switched on while the others are
        /// switched off. Toggles without a ViewChange component are left as they are.
        /// </summary>
        void OnEnable()
        {
            UpdateMissionCount(ConfManager.Instance.PlayerData.missionCount);

            foreach (Toggle bt in menuBts)
            {
                if (bt.GetComponent<ViewChange>() == null)
                {
                    continue;
                }
                if (bt.GetComponent<ViewChange>().NextSceneName == SceneManager.Instance.currentUIViewName)
                {
                    bt.isOn = true;
                }
                else
                {
                    bt.isOn = false;
                }
            }
        }

        /// <summary>
        /// False both before the settings panel exists and while it is hidden.
        /// </summary>
        public bool IsOptionActive
        {
            get
            {
                return setingMenu != null && setingMenu.activeSelf;
            }
        }
        /// <summary>
        /// Returns null until ShowSettingButton has created the settings panel, or when the panel
        /// has no SoundSetting.
        /// </summary>
        public SoundSetting GetSoundSettingComponent
        {
            get
            {
                if (setingMenu != null &&
                    setingMenu.GetComponent<SoundSetting>() != null)
                {
                    return setingMenu.GetComponent<SoundSetting>();
                }
                return null;
            }
        }

        void Awake()
        {
            ViewDevice = "/android";
        }

        /// <summary>
        /// WebViewを開く
        /// </summary>
        public void ShowWebView()
        {
            // The static first page has to be set before Instantiate, so the new web view can read
            // it when it starts.
            WebViewButtonEvent.FirstPageName = "/notice";
            WebViewContents = Instantiate(WebViewPrefab);

            WebViewButtonEvent bEvent = WebViewContents.GetComponent<WebViewButtonEvent>();

            // Passing false keeps the prefab's local layout instead of its world position, and the
            // scale is then forced back to 1.
            WebViewContents.transform.SetParent(transform, false);

            RectTransform rect;
            rect = WebViewContents.GetComponent<RectTransform>();
            rect.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        public void GlobalMenuContentClose()
        {
            // The sound is started before the object is deactivated.
            PlaySE();

            gameObject.SetActive(false);
        }

        public void PlaySE()
        {
            if (SE == null)
            {
                return;
            }
            SoundManager.Instance.PlaySE(SE);
        }

        public void ShowSettingButton()
        { 
            // The settings panel is created only on the first call and cached after that. Its
            // local position is read before SetParent and written back afterwards, because
            // SetParent keeps the world position and would otherwise change it.
            if (setingMenu == null)
            {
                setingMenu = Instantiate(settingMenuPrefab) as GameObject;
                this.vec3 = setingMenu.transform.localPosition;
                setingMenu.transform.SetParent(this.instancePlace.transform);
                setingMenu.transform.localScale = new Vector3(1, 1, 1);
                setingMenu.transform.localPosition = vec3;
                setingMenu.SetActive(false);
            }
            // The close toggle cannot be used while the settings panel is open.
            CloseButton.GetComponent<Toggle>().interactable = false;
            setingMenu.SetActive(true);

            // The sound clip is handed over and Initialize runs on every open, not only on the
            // first one.
            SoundSetting settingData = setingMenu.GetComponent<SoundSetting>();
            settingData.ButtonSounds = SE;
            settingData.Initialize();
        }

        /// <summary>
        /// ミッションの未クリア件数を更新する
        /// </summary>
        /// <param name="count">ミッションの未クリア件数</param>
        public void UpdateMissionCount(int count)
        {
            if (missionClearNumIcon == null)
            {
                return;
            }

            // A count of zero or less hides the badge, for example 0 → hidden and 3 → shown.
            if (count <= 0)
            {
                missionClearNumIcon.SetActive(false);
            }
            else
            {
                missionClearNumIcon.SetActive(true);
            }
            // The first child's Text is set even when the badge is hidden, so it is already
            // correct when a later count shows it.
            if (missionClearNumIcon.transform.childCount != 0)
            {
                missionClearNumIcon.transform.GetChild(0).GetComponent<Text>().text = count.ToString();
            }
        }
    }
}
