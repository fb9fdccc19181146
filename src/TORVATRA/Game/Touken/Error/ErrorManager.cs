/*
 * Controls the error screen. On Start it takes the scene manager's shared objects and shows the
 * canvas with a clear fade and no mask or loading logo. Its handlers disable clicks on the error
 * canvas and then trigger the error animator, or tear the game down for a restart. Reset unloads
 * asset bundles, destroys the root game objects except two named ones, recreates the mask canvas
 * and loads the Boot scene.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Error
{
    public class ErrorManager : TORVATRAMonoBehaviour
    {
        [SerializeField]
        private ToukenConf conf;

        [HideInInspector]
        public SceneManager SceneMgr;

        public Animator ErrorState;
        public Canvas ErrorCanvas;
        private UnityEngine.UI.GraphicRaycaster Ray;

        [SerializeField] private GameObject MaskCanvas;

        public void Start()
        {
            // Ray is cached here for changeState and Reset, so they must not run before Start.
            Ray = ErrorCanvas.GetComponent<UnityEngine.UI.GraphicRaycaster>();

            SceneMgr = SingletonMonoBehaviour<SceneManager>.Instance.Mgr;
            SceneMgr.canvas.SetActive(true);
            // Zero alpha leaves the shared fade overlay fully transparent.
            SceneMgr.FadeObj.color = new Color32((byte)0, (byte)0, (byte)0, (byte)0);
            SceneMgr.Mask.SetActive(false);
            SceneMgr.LoadingLogoObj.SetActive(false);
        }

        public void LoadNextScene()
        {
            SceneMgr.FadeOut(ErrorState, "FadeFlag");
        }

        public void changeState()
        {
            // Blocks further clicks on the error canvas before the FadeFlag animation starts.
            Ray.enabled = false;
            ErrorState.SetBool("FadeFlag", true);
        }

        public void Reset()
        {
            Ray.enabled = false;
            SingletonMonoBehaviour<AssetBundleManager>.Instance.ClearAllAssetBundle();

            Object[] rootObjects = FindObjectsOfType(typeof(GameObject));

            foreach (GameObject rootobject in rootObjects)
            {
                if (rootobject == null)
                    continue;

                // Only parentless objects are destroyed, since destroying a root also removes its
                // children.
                if (rootobject.transform.parent != null)
                    continue;

                if (rootobject.name == "NCMBManager" || rootobject.name == "MetapsAnalytics")
                    continue;

                DestroyObject(rootobject);
            }

            GameObject mask = Instantiate(MaskCanvas) as GameObject;
            // Instantiate appends "(Clone)", so stripping it gives the mask its prefab's name.
            mask.name = mask.name.Replace("(Clone)", string.Empty);
            Application.LoadLevel("Boot");
        }

        public void NextSceneLoad()
        {
            Ray = ErrorCanvas.GetComponent<UnityEngine.UI.GraphicRaycaster>();
            Ray.enabled = false;
        }
    }
}
