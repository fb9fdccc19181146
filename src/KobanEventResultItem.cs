/*
 * Shows one reward: the count followed by the unit from ItemUtil, the item sprite from
 * CommonItemManager, and a bonus label. The bonus label is cleared and hidden when the bonus is
 * zero.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

public class KobanEventResultItem : MonoBehaviour {
    public UnityEngine.UI.Text item_num;   //報酬個数
    public UnityEngine.UI.Image item_pic;  //報酬絵
    public UnityEngine.UI.Text Bonus;  //ボーナス個数

	void Start () {
	}

	void Update () {
	}

	public void showItem(int itemId,int itemType,int num,int bonus){
		item_num.text = num.ToString() + ItemUtil.getUnit(itemType,itemId);

        item_pic.sprite = ConfManager.Instance.GetComponent<CommonItemManager>().getPresentItemSprite(itemId, itemType);

		if (bonus == 0) {
			Bonus.text = string.Empty;
			Bonus.gameObject.SetActive(false);
		}else{
			// A bonus of 5 shows "ボーナス" on one line and "+5枚" below it.
			string bonusStr = "ボーナス\n+"+bonus.ToString() + "枚";
			Bonus.text = bonusStr;
			Bonus.gameObject.SetActive(true);
		}
	}
}
