/*
 * Turns an item type code and item id into the Japanese counter word shown after a quantity. The
 * type constants choose the branch, and HORSE_ID_BORDER splits equipment ids into two groups.
 */
using UnityEngine;
using LitJson;
using Object = UnityEngine.Object;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;
public class ItemUtil : MonoBehaviour
{
    #region 定数
    public const int CONSUMABLES = 1; //消費アイテム
    public const int SWORD = 2; //本丸の刀剣礼状
    public const int EQUIP = 3; //装備
    public const int MONEY = 4; //装備の金額
    public const int RESOURCE = 5; //資材
    public const int FURNITURE = 6; //家具
    public const int BILL_ID = 1;
    public const int CHARCOAL_ID = 2;
    public const int STEEL_ID = 3;
    public const int COOLANT_ID = 4;
    public const int FILE_ID = 5;
    public const int HORSE_ID_BORDER = 10000;//種別区分入力です。
    #endregion

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Checks run in the order SWORD, EQUIP, MONEY. Every other type, including CONSUMABLES,
    /// RESOURCE, FURNITURE and unknown codes, falls through to 個.
    /// </summary>
    public static string getUnit(int type, int itemId)
    {
        if (type == SWORD)
        {
            return "振";
        }

        if (type == EQUIP)
        {
            // The test is strictly greater than, so id 10000 gets 兵 and 10001 gets 頭.
            if (itemId > HORSE_ID_BORDER)
            {
                return "頭";
            }
            else
            {
                return "兵";
            }
        }

        if (type == MONEY)
        {
            return "枚";
        }
        else
        {
            return "個";
        }


    }

}
