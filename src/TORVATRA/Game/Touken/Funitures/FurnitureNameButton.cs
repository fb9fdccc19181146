/*
 * Handles a tap on one list slot. It converts the slot and the current page into an index in the
 * manager's list, stores it in pushButtonNo, refreshes the thumbnail and title, and on the shop
 * tab also rechecks whether the item can be bought. ButtonDown and ButtonExit switch the slot's
 * Toggle on and off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Funitures
{
	/// <summary>
	/// FurnitureNameボタン押したとき。
	/// 家具のリストにボタンを押した時の処理を入れている。
	/// </summary>
	public class FurnitureNameButton : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
	{
		//表示する総数がPAGE_NODE_COUNT以下の場合の処理を作成するのに必要。
		public const int PAGE_MEMBER_MAX_ = 5;

		//GameObject格納用宣言
		public GameObject furnitureManager;		//Furnitureを管理しているゲームオブジェクト

		public void ButtonPush()
		{
			Common.SingletonMonoBehaviour<Touken.Common.SoundManager>.Instance.PlaySE(
				this.furnitureManager.GetComponent<FurnitureContentsManager>().clipTapSE);

			//ボタン番号取得
			int no = int.Parse(this.transform.parent.name);

			// The parent object's name is the slot number starting at 1. For example, with the
			// name "3" on page 2 the index is 3+10-1 = 12. int.Parse throws FormatException if the
			// name is not an integer.
			furnitureManager.GetComponent<FurnitureContentsManager>().pushButtonNo = no + furnitureManager.GetComponent<RelationNode>().mSelectPage * PAGE_MEMBER_MAX_ - 1;		// 現在のページ数　×　１ページに表示できる最大数を足す

			//ボタンによってサムネイルとタイトルを変える
			furnitureManager.GetComponent<FurnitureContentsManager>().ChangeThumbnailAndTitle();

			//現在表示されているタブ番号は家具ショップだったら
			if (furnitureManager.GetComponent<RelationNode>().viewingTab == 1)
			{
				//家具購入ボタン処理実行
				furnitureManager.GetComponent<FurnitureContentsManager>().CheckPossibleBuy();
			}
		}

		/// <summary>
		/// 家具リストボタンにカーソルを置いたとき
		/// </summary>
		public void ButtonDown()
		{
			//トグルコンポーネントをトゥルーに
			GetComponent<Toggle>().isOn = true;
		}

		/// <summary>
		/// 家具リストボタンに置いていたカーソルを戻したとき
		/// </summary>
		public void ButtonUp()
		{
		}

		/// <summary>
		/// 家具リストボタンにカーソルが出て行ったとき。
		/// </summary>
		public void ButtonExit()
		{
			//トグルコンポーネントをフォルスに
			GetComponent<Toggle>().isOn = false;
		}
	}
}
