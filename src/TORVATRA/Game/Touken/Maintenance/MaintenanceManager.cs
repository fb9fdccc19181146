/*
 * Runs the maintenance screen. Awake caches the player data, and Start shows the scene manager's
 * canvas and clears the back-key callback. OpenWebView marks the player as out of play and sets
 * "/notice" as the first page. It then adds a copy of the notification panel under TargetParent
 * and registers a back-key callback that destroys that copy and clears itself.
 */
using UnityEngine;
using UnityEngine.UI;

using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Maintenance
{
    public class MaintenanceManager : TORVATRAMonoBehaviour
    {

        public AudioClip SE;

        public GameObject NotificationPanelContent;
        private GameObject WebViewInstance;
        public GameObject TargetParent;

        public Button bt;
        private PlayerData playerData;

        void Awake()
        {
            playerData = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
        }

        void Start()
        {
            SingletonMonoBehaviour<SceneManager>.Instance.canvas.SetActive(true);
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
        }

        public void OpenWebView()
        {
            playerData.isGamePlay = false;

            // Static, and set before Instantiate.
            WebViewButtonEvent.FirstPageName = "/notice";
            WebViewInstance = Instantiate(NotificationPanelContent);
            WebViewButtonEvent WebViewScript = NotificationPanelContent.GetComponent<WebViewButtonEvent>();

            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent.
            WebViewInstance.transform.SetParent(TargetParent.transform, false);

            RectTransform rec = NotificationPanelContent.GetComponent<RectTransform>();
            rec.localScale = new Vector3(1, 1, 1);

            // Reset first so the closing callback is the only one registered.
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(() =>
            {
                // Destroys the copy held in WebViewInstance. A second OpenWebView overwrites that
                // field, so the back key then closes only the newest copy.
                Destroy(WebViewInstance.gameObject);
                SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            });
        }
    }
}
