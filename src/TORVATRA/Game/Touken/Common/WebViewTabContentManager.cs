/*
 * Controls a tab toggle while a dialog is open. setWebViewTabInteractable blocks input on both the
 * TabEvent and the Toggle. ActivateTab later restores input only if the toggle is off, and always
 * re-enables the toggle's graphic.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Common
{

    /// <summary>
    /// WebView工房タブ遷移時のTab切り替えを管理するためのクラス
    /// </summary>
    public class WebViewTabContentManager : TORVATRAMonoBehaviour
    {

        /// <summary>
        /// ダイアログ閉じるまで、WebView Tabの操作を止める
        /// </summary>
        public void setWebViewTabInteractable()
        {
            //一旦全部false
            setTabEventInteractable(false);
        }

        /// <summary>
        /// ダイアログ表示後、WebView Tabの表示復帰
        /// </summary>
        public void ActivateTab()
        {
            //Tabがoffだった場合
            //アクセス制限のダイアログ稼働後　スタンプ等のバッジは表示させない
            if (!GetComponent<Toggle>().isOn)
            {
                //Touch判定復帰
                setTabEventInteractable(true);
            }

            //Tabのバッジ復帰
            transform.GetComponent<Toggle>().graphic.enabled = true;
        }

        /// <summary>
        /// Tabの操作可否を切り替える
        /// </summary>
        private void setTabEventInteractable(bool boolStatus)
        {
            // TabEvent and Toggle both have to be on this GameObject; GetComponent returns null
            // otherwise and this line throws.
            GetComponent<TabEvent>().interactable = boolStatus;
            //Touch判定
            GetComponent<Toggle>().interactable = boolStatus;
        }
    }
}
