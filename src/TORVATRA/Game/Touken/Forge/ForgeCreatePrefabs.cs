/*
 * Builds the forge screen's shared chrome and keeps the header's numbers current. On enable it
 * clones the header, header-button and global-menu prefabs under their parent objects and hides
 * the menu popup. It hooks the header toggle to open the popup and the close toggle to hide it. It
 * also registers the three clones with UIViewManager.ViewChangeDestroyList. Update then copies the
 * player's four resources, name and level from the PlayerData into the header texts every frame.
 * Opening the menu installs a back-key callback that closes it again, and the parameterless close
 * clears that callback.
 */
using UnityEngine;

using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Forge
{
    public class ForgeCreatePrefabs : SingletonMonoBehaviour<ForgeCreatePrefabs>
    {
        #region ---Field---
        //ヘッダー、ヘッダーボタンの各プレファブ
        [SerializeField]
        GameObject mScreenCanvas;
        [SerializeField]
        GameObject mHeaderPrefab;
        [SerializeField]
        GameObject mHeaderButtonPrefab;
        //メニュー中のコンテンツのプレファブ
        [SerializeField]
        GameObject mGlobalMenuContents, mCloseButton;

        //メニュー中の各コンテンツをCreateするオブジェクト
        public GameObject mHeaderPos, mHeaderButtonPos, mGlobalMenuPos;

        //プレイヤー情報
        [SerializeField]
        PlayerData mConf;

        //ヘッダー、メニューの各アタッチトオブジェクト
        GameObject mHeader, mHeaderButton, mMenuContent;
        #endregion

        private void OnEnable()
        {
            //プレイヤー情報取得
            mConf = ConfManager.Instance.PlayerData;

            //各オブジェクトを作成
            //ヘッダー相当
            mHeader = InstantiatePrefabToCanvas(mHeaderPos, mHeaderPrefab);

            //ヘッダーボタン相当
            mHeaderButton = InstantiatePrefabToCanvas(mHeaderButtonPos, mHeaderButtonPrefab);
            // Moves the header to first place among its siblings under mHeaderPos, so uGUI draws
            // it behind them.
            mHeader.transform.SetAsFirstSibling();

            //ポップアップ・閉じるボタン
            mMenuContent = InstantiatePrefabToCanvas(mGlobalMenuPos, mGlobalMenuContents);
            //閉じるボタンオブジェクトを取得
            mCloseButton = mMenuContent.GetComponent<GlobalMenuContentScript>().CloseButton;

            //デフォルトでポップアップを非表示
            mMenuContent.SetActive(false);
            //EventSystemが正常に行かないので、Objectがすべてなくても右上ボタンだけ表示
            mGlobalMenuPos.SetActive(true);

            // コールバックメソッドを登録
            mHeaderButton.GetComponent<HeaderButton>().ToggleButton.GetComponent<UnityEngine.UI.Toggle>().onValueChanged.AddListener(ShowMenu);
            // Any value change of the close toggle, on or off, hides the popup through the bool
            // overload. That overload does not touch the back-key callback.
            mCloseButton.GetComponent<UnityEngine.UI.Toggle>().onValueChanged.AddListener(CloseMenu);

            // Each enable instantiates a fresh set of three objects, and this list is how other
            // view-change code reaches them.
            UIViewManager.ViewChangeDestroyList.Add(mHeader);
            UIViewManager.ViewChangeDestroyList.Add(mHeaderButton);
            UIViewManager.ViewChangeDestroyList.Add(mMenuContent);
        }

        private void Update()
        {
            // Reads from the PlayerData captured in OnEnable, so changes made to that same object
            // appear on the next frame. HeaderScript is fetched again on each line.
            mHeader.GetComponent<HeaderScript>().CharcoalObj.GetComponent<UnityEngine.UI.Text>().text = mConf.charcoal.ToString();
            mHeader.GetComponent<HeaderScript>().SteelObj.GetComponent<UnityEngine.UI.Text>().text = mConf.steel.ToString();
            mHeader.GetComponent<HeaderScript>().CoolantObj.GetComponent<UnityEngine.UI.Text>().text = mConf.coolant.ToString();
            mHeader.GetComponent<HeaderScript>().FileObj.GetComponent<UnityEngine.UI.Text>().text = mConf.file.ToString();
            mHeader.GetComponent<HeaderScript>().NameObj.GetComponent<UnityEngine.UI.Text>().text = mConf.name;
            mHeader.GetComponent<HeaderScript>().LevelObj.GetComponent<UnityEngine.UI.Text>().text = mConf.level.ToString();
        }

        #region ---独自メソッド---
        /// <summary>Prefabをキャンパスにアタッチ</summary>
        /// <param name="Prefab">キャンパス上に出現させるプレファブ</param>
        /// <returns>出現されたオブジェクト</returns>
        GameObject InstantiatePrefabToCanvas(GameObject Destination, GameObject Prefab)
        {
            // The clone first takes the prefab's own position and rotation. Its scale and
            // anchoredPosition are saved, then put back after reparenting, so it keeps the
            // prefab's layout relative to Destination. The prefab root needs a RectTransform, or
            // the GetComponent result is null and the access throws.
            GameObject newObj = Instantiate(Prefab, Prefab.transform.position, Prefab.transform.rotation) as GameObject;
            //スケール維持用変数
            Vector3 scale = newObj.transform.localScale;
            //座標維持用変数
            Vector2 pos = newObj.GetComponent<RectTransform>().anchoredPosition;
            // Passing false means world position is not kept; the local values restored below
            // decide the placement.
            newObj.transform.SetParent(Destination.transform, false);

            //上記変数で保存した各値を設定
            newObj.transform.localScale = scale;
            newObj.GetComponent<RectTransform>().anchoredPosition = pos;

            return newObj;
        }

        #region ---メニュー部---
        /// <summary>ポップアップメニュー表示のときの処理と、戻るキーコールバック</summary>
        /// <param name="value">トグルボタンのOn/Off</param>
        void ShowMenu(bool value)
        {
            mMenuContent.SetActive(true);
            // While the popup is open, the back key closes it through the parameterless CloseMenu.
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(CloseMenu);
        }

        /// <summary>閉じるボタンでコンテンツを閉じる</summary>
        void CloseMenu()
        {
            mMenuContent.SetActive(false);
            // Clears the back-key callback that ShowMenu installed.
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
        }

        /// <summary>ポップアップメニュー非表示のときの処理</summary>
        /// <summary>閉じるボタンでコンテンツを閉じる、トグルボタンコールバック用</summary>
        void CloseMenu(bool value)
        {
            // The toggle value is ignored, so both on and off hide the popup.
            mMenuContent.SetActive(false);
        }
        #endregion
        #endregion
    }
}
