using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Common
{
	/// <summary>
	/// Turns the first/last buttons into requests to check the first or last page-number toggle,
	/// and disables the buttons that would move past either end. The two flags keep the
	/// interactable changes to one write per transition rather than one per frame.
	/// </summary>
	public class PagerScriptManager : TORVATRAMonoBehaviour
	{

		//ページャーの最初へ進むボタンオブジェクトを格納（トグル）
		public Toggle FirstPrevBtn;
		//ページャーの前へ戻るボタンオブジェクトを格納（トグル）
		public Toggle PrevBtn;
		//ページャーの次へ進むボタンオブジェクトを格納（トグル）
		public Toggle NextBtn;
		//ページャーの最後へ進むボタンオブジェクトを格納（トグル）
		public Toggle LastNextBtn;

		//ページャーの最後へ進むボタンの色を格納（画像）
		public Image LastNextBtnColor;
		//ページャーの最初へ進むボタンの色を格納（画像）
		public Image FirstPrevBtnColor;
		//ページャーの前へ戻るボタンの色を格納（画像）
		public Image PrevBtnColor;
		//ページャーの次へ進むボタンの色を格納（画像）
		public Image NextBtnColor;
		
		//現在のページ数の最初の番号を格納（トグル）
		public Toggle FirstCheckNum;
		//現在のページ数の最後の番号を格納（トグル）
		public Toggle LastCheckNum;

		//現在のページ数の最初の番号フラグ
		public bool FirstCheckLoopFlg = false;
		//現在のページ数の最後の番号フラグ
		public bool LastCheckLoopFlg = false;


		// Use this for initialization
		void Start ()
		{
			
		}
		
		// Update is called once per frame
		void Update ()
		{
			//最初へのボタンにチェックが入った場合
			if(FirstPrevBtn.isOn)
			{
				//FirstCheckNumのトグルにチェックを入れる
				FirstCheckNum.isOn = true;
				//最初へのボタンのトグルからチェックを外す
				FirstPrevBtn.isOn = false;
			}
			//最後へのボタンにチェックが入った場合
			if(LastNextBtn.isOn)
			{
				//LastCheckNumのトグルにチェックを入れる
				LastCheckNum.isOn = true;
				//最後へのボタンのトグルからチェックを外す
				LastNextBtn.isOn = false;
			}
			//最初の番号にチェックが入っている場合
			if(FirstCheckNum.isOn)
			{
				//最初チェックフラグを実行
				if(FirstCheckLoopFlg == false)
				{
					//最初へのボタンを無効
					FirstPrevBtn.interactable = false;
					//前へのボタンを無効
					PrevBtn.interactable = false;
					
					//最初チェックフラグを更新
					FirstCheckLoopFlg = true;
				}
			}
			//最初チェックフラグが真の場合
			else if(FirstCheckLoopFlg == true)
			{
				//最初へのボタンを有効
				FirstPrevBtn.interactable = true;
				//前へのボタンを有効
				PrevBtn.interactable = true;
				
				//最初チェックフラグを更新
				FirstCheckLoopFlg = false;
			}
			
			//最後の番号にチェックが入っている場合
			if(LastCheckNum.isOn)
			{
				//最後チェックフラグを実行
				if(LastCheckLoopFlg == false)
				{
					//最後へのボタンを無効
					LastNextBtn.interactable = false;
					//次へのボタンを無効
					NextBtn.interactable = false;
					
					//最後チェックフラグを更新
					LastCheckLoopFlg = true;
				}
			}
			//最後チェックフラグが真の場合
			else if(LastCheckLoopFlg == true)
			{
				//最後へのボタンを有効
				LastNextBtn.interactable = true;
				//次へのボタンを有効
				NextBtn.interactable = true;
				
				//最後チェックフラグを更新
				LastCheckLoopFlg = false;
			}
		}
	}
}
