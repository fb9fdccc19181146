/*
 * Keeps one screen prefab at a time as a child of this object and swaps it on request. Start shows
 * "Home" with no fade. Each later GetAndInstantiatePrefab call first waits for the scene manager's
 * fade-out. It then takes the prefab from the pool by a path built from the view name, replaces
 * the current child, records the view name and hides the scene manager's mask.
 */
using System.Collections;
using UnityEngine;
using TORVATRA.Game.Touken.Loading;


namespace TORVATRA.Game.Touken.Common
{

    public class MainStart : SingletonMonoBehaviour<MainStart>
    {
        public GameObject NowAndNextSceneObj;
        public string currentUIViewName = string.Empty;

        /// <summary>
        /// True only until the first swap runs, so that first swap skips the fade-out and every
        /// later one waits for it.
        /// </summary>
        private bool MainFlag;

        private void Start()
        {
            MainFlag = true;
            StartCoroutine(GetAndInstantiatePrefab("Home"));
        }

        public IEnumerator GetAndInstantiatePrefab(string uiviewName)
        {
            if (!MainFlag)
            {
                yield return StartCoroutine( SingletonMonoBehaviour<SceneManager>.Instance.FadeOutStart() );
            }
            else
            {
                MainFlag = false;
            }

            // For example, "Home" reads pool key "Touken/Scenes/Build/Home.prefab".
            GameObject Prefab = SingletonMonoBehaviour<PoolManager>.Instance.Pool[
                "Touken/Scenes/Build/" + uiviewName + ".prefab"
            ] as GameObject;

            if (this.transform.childCount != 0)
            {
                Destroy(NowAndNextSceneObj);
                NowAndNextSceneObj = null;
            }

            NowAndNextSceneObj = Instantiate(Prefab) as GameObject;
            NowAndNextSceneObj.transform.SetParent(this.transform);

            currentUIViewName = uiviewName;
            SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
        }



    }

}
