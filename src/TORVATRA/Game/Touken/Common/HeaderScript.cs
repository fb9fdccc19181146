/*
 * Holds references to the header's UI elements, and HeaderContentsManager fills them with player
 * stats and wires their buttons to its handlers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Common
{
    public class HeaderScript : TORVATRAMonoBehaviour
    {
        //ヘッダーのメニューボタン
        public Text MenuButton;

        //炭
        public Text CharcoalObj;
        //鋼
        public Text SteelObj;
        //冷却材
        public Text CoolantObj;
        //修復剤
        public Text FileObj;

        //プレイヤー名
        public Text NameObj;
        //レベル
        public Text LevelObj;

        /// <summary>
        /// 表示が会計と被るのでJewelに変更
        /// </summary>
        public Text AccountingObj;
        //経験値
        public Image EXPObj;

        /// <summary>
        /// Both buttons open the same currency popup.
        /// </summary>
        public Button JewelsBtn1;
        public Button JewelsBtn2;

        public GameObject JewelPopUp;

        /// <summary>
        /// These move to the shop's currency tab and close the popup.
        /// </summary>
        public Button GoJewelTabBtn;
        public Button CloseJewelPopUp;

    }
}
