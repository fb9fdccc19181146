/*
 * Drives one numbered pager button whose GameObject name must be its 1-based page number. SetEvent
 * moves the active look from the button at customScroll.TheLastNodeCount to this one, then moves
 * the scroll through NodeCount and NumberMove. ActiveChenge swaps between the active and inactive
 * child objects, and SetNumber writes the label to both so either state shows it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Common
{
	//ページャースクリプト
	public class PagerParam : TORVATRAMonoBehaviour {

		public CustomScroll customScroll;

		public AlbumCustomScroll AlbumCustomScroll;

		public GameObject ActiveObj;

		public Text ActiveText;

		public GameObject NoActiveObj;

		public Text NoActiveText;
		
        /// <summary>
        /// ターゲットのナンバーを見てアクティブ化と移動をする
        /// </summary>
		public void SetEvent()
		{
            //すでに選ばれてるボタンは動かない
            if ((customScroll.TheLastNodeCount + 1).ToString() == this.gameObject.name)
            {
                return;
            }


            //アクティブを解除して、ナンバーと合ってるボタンをアクティブ化
            customScroll.NomberList [customScroll.TheLastNodeCount].ActiveChenge (false);
			ActiveChenge (true);
			//番号ボタンの名前から選ばれている番号を取得して、それを使用して動かす。
			customScroll.NodeCount = int.Parse (this.gameObject.name) - 1;
			customScroll.NumberMove ();
		}

        /// <summary>
        /// 番号ごとの名前を設定
        /// </summary>
        /// <param name="num">Number</param>
		public void SetNumber(string num)
		{
			ActiveText.text = num;
			NoActiveText.text = num;
		}

		/// <summary>
		/// アクティブチェンジ
		///  true:アクティブ化
		///  false:デアクティブ化
		/// </summary>
		/// <param name="flag">If set to <c>true</c> flag.</param>
		public void ActiveChenge(bool flag)
		{
			if (flag) {				
				ActiveObj.SetActive (true);
				NoActiveObj.SetActive (false);
			} 
			else 
			{
				ActiveObj.SetActive (false);
				NoActiveObj.SetActive (true);
			}
		}
	}
}
