/*
 * The first enable creates one instance of the settings menu prefab under instancePlace and leaves
 * it hidden. ShowSettingButton makes that instance visible.
 */
using UnityEngine;


using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Home
{
    public class HomeSetting : TORVATRAMonoBehaviour
    {
        GameObject setingMenu;
        public GameObject instancePlace;
        public GameObject settingMenuPrefab;
        Vector3 vec3;

        public static void PlayerPrefs ()
        {
        }

        public void OnEnable()
        {
            Initialize();
        }


        void Initialize()
        {
            // The null check stops later re-enables from creating more copies.
            if (setingMenu == null)
            {
                setingMenu = (GameObject)Instantiate (settingMenuPrefab);
                // SetParent keeps the world position by default, so the prefab's local position is
                // saved first and restored after reparenting. The scale is also reset to 1 so that
                // the prefab's offset and size apply relative to instancePlace.
                vec3 = setingMenu.transform.localPosition;
                setingMenu.transform.SetParent (instancePlace.transform);
                setingMenu.transform.localScale = new Vector3 (1f, 1f, 1f);
                setingMenu.transform.localPosition = (vec3);
                setingMenu.SetActive (false);
            }
        }

        public void ShowSettingButton()
        {
             // Needs OnEnable to have run first, because setingMenu is null until then.
             setingMenu.SetActive (true);
        }
    }
}
