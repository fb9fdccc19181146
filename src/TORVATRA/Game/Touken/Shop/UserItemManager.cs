/*
 * Displays one owned item slot. With a non-zero ConsumableId and ItemCount, showItemInfo reads the
 * consumable master row and fills the display component on the same object. showPopup forwards the
 * same pair to the ItemPopupManager on PopupObj. Slots with a zero id, a zero count or one of the
 * new-sword ids are hidden.
 */
using UnityEngine;
using LitJson;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;

namespace TORVATRA.Game.Touken.Shop{
	//所有個性アイテム情報　管理クラス
	public class UserItemManager : TORVATRAMonoBehaviour{
		public int ConsumableId;
		public int ItemCount;
		public GameObject PopupObj;
		public CommonItemManager CommonItemScript;
		private ShopItemDisplayObjectManager sidom;
		
		void OnEnable () {
			CommonItemScript = SingletonMonoBehaviour<ConfManager>.Instance.GetComponent<CommonItemManager>();
			sidom = GetComponent<ShopItemDisplayObjectManager>();
		}
		
		
		//詳細ポップアップ画面を表示
		public void showPopup(){
			// The sound comes from the ShopItemManager on the same object; the popup is filled
			// through showItemInfo before it is activated.
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GetComponent<ShopItemManager>().SE);
			PopupObj.GetComponent<ItemPopupManager>().ConsumableId = ConsumableId;
			PopupObj.GetComponent<ItemPopupManager>().ItemCount = ItemCount;
			PopupObj.GetComponent<ItemPopupManager>().showItemInfo();		
			PopupObj.SetActive(true);
		}
		
		// リストと閉じるボタンを押して、0個のアイテムの詳細を表示するのを防止
		public void hidePopup(){
			PopupObj.SetActive(false);
		}
		
		//所有アイテム情報を表示する
		public void showItemInfo(){
			
			
			// A zero id or a zero count hides both the slot and its UseBtn child, and that child
			// is found by name, so renaming it breaks this branch.
			if (ConsumableId != 0 && ItemCount != 0){
				// Activating an inactive object runs OnEnable, which fetches sidom before it is
				// used below.
				gameObject.SetActive(true);
				if(ConsumableId != (int)CommonConst.CONSUMABLE_ID.NEW_KATANA && ConsumableId != (int)CommonConst.CONSUMABLE_ID.NEW_KATANA_PICK_UP){
					ConsumableMaster cm = ConsumableMasterTable.getData(ConsumableId);
					sidom.NameText.text = cm.Consumable_name + "×" + ItemCount.ToString();
					sidom.DetailText.text = cm.Caption;
					sidom.PurchaseBtn.SetActive(false);
					sidom.UseBtn.SetActive(false);
					// Only stamp-type items get a use button; every other type keeps both buttons
					// hidden.
					if(cm.Consumable_type == (int)CommonConst.CONSUMABLE_TYPE.STAMPS){
						sidom.UseBtn.SetActive(true);
					}
					sidom.FirstDiscountIcon.SetActive(false);
					sidom.DailyDiscountIcon.SetActive(false);
					sidom.TextBox.SetActive(false);
					foreach (Transform transform in sidom.ItemIcon.transform) {
						transform.gameObject.SetActive(false);
					}
					
					if(ConsumableId!=0){
						sidom.ItemIcon.sprite = CommonItemScript.getPresentItemSprite(ConsumableId,1);
					}
				}else{
					gameObject.SetActive(false);
				}
			}else{
				gameObject.transform.FindChild("UseBtn").gameObject.SetActive(false);
				gameObject.SetActive(false);
			}
		}
	}
}
