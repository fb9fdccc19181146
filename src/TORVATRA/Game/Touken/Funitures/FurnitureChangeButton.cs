/*
 * Handles the decision button on the furniture change screen. ButtonPush plays the tap sound and
 * starts DataSend, which reads the selected entry from the FurnitureContentsManager on
 * furnitureManager and posts it to "/furniture/setting". Once the request finishes, DataSend
 * stores the new id in the player data, stops list scrolling and shows the popup.
 * PushConfirmationButton reverses the popup, scrolling and popUp changes, and it is also
 * registered as the back-key callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TORVATRA.Game.Touken.Funitures
{
	/// <summary>
	/// 模様替え決定ボタン押したとき。
	/// </summary>
	public class FurnitureChangeButton : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
	{
		//JsonData格納用宣言
		private LitJson.JsonData json;

		//GameObject格納用宣言
		public GameObject furnitureManager;		//Furnitureを管理しているゲームオブジェクト
		/// <summary>
		/// Shown by DataSend after the request and hidden by PushConfirmationButton.
		/// </summary>
		public GameObject changePopUp;			//着せ変え中ポップアップ
		/// <summary>
		/// Its ListScroll is disabled while the popup is up and enabled again on confirmation.
		/// </summary>
		public GameObject scrollContent;		//スクロールバーのコンテンツ
		//Array宣言
		List<Dictionary<string, int>> furnitureList;
		List<Dictionary<string, string>> furnitureListStr;


		/// <summary>
		/// Start keeps a reference to the manager's owned list. DataSend fetches it again before
		/// using it.
		/// </summary>
		void Start()
		{
			// FurnitureContentsManager.InitFurnitureList puts a new List object in place on every
			// reload. A reference taken here can therefore go stale, which is why DataSend reads
			// the list again.
			furnitureList = furnitureManager.GetComponent<FurnitureContentsManager>().getFurnitureList();
			Common.SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogoFlag = false;
		}

		/// <summary>
		/// 決定ボタン押したときに呼ばれるところ。
		/// </summary>
		public void ButtonPush()
		{
			// Plays the manager's clipTapSE. ServerRequest fills that clip from the loaded assets.
			Common.SingletonMonoBehaviour<Touken.Common.SoundManager>.Instance.PlaySE(
                this.furnitureManager.GetComponent<FurnitureContentsManager>().clipTapSE);

			// StartCoroutine returns at the coroutine's first yield, so the back-key callback
			// below is registered while the request is still running.
			StartCoroutine(DataSend());

			// ハードキー設定
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(PushConfirmationButton);
		}


		/// <summary>
		/// 設定するデータをサーバーに送信し、着せ変え終了ボタン押せるようにする処理。
		/// </summary>
		/// <returns>The send.</returns>
		private IEnumerator DataSend()
		{
			// Read fresh, because a reload in the manager puts new list objects in place.
			furnitureList = furnitureManager.GetComponent<FurnitureContentsManager>().getFurnitureList();
			int buttonNo = furnitureManager.GetComponent<FurnitureContentsManager>().pushButtonNo;
			int nowSetFurnitureId = furnitureManager.GetComponent<FurnitureContentsManager>().nowSetFurnitureId;
			// For example, with pushButtonNo 2 and an owned list sorted by order_num, this takes
			// the furniture_id of the third entry.
			int setFurniture_id = furnitureList[buttonNo]["furniture_id"];

			Dictionary<string, string> param = new Dictionary<string, string>();
			// One request object serves every iteration. It is disposed only after the loop ends.
			Common.ToukenAppServerRequest toukenAppServerRequest = new Common.ToukenAppServerRequest(this);

            for( int i = 1; i < 2;++i)
			{
				//連続してサーバーリクエスト送るとエラーになるので、1つずつリクエストしてる。

				int set;

				if (i == 0)
				{
					set = 0;
					
					param.Add("furniture_id", nowSetFurnitureId.ToString());
					param.Add("set"			, set.ToString());
				}
				else
				{
					set = 1;

					// A set value of 1 asks the server to apply this furniture.
					param.Add("furniture_id", setFurniture_id.ToString());
					param.Add("set"			, set.ToString());
				}

				//家具のパスパラメータを渡す。
				//setパラメータは0だと「着せ替え解除」、1だと「着せ替え確定」
				yield return StartCoroutine(toukenAppServerRequest.api("/furniture/setting", param, false));
				// Dictionary.Add throws on a duplicate key, so the parameters must be emptied
				// before the next iteration adds "furniture_id" and "set" again.
				param.Clear();
			}

			toukenAppServerRequest.Dispose();

			// Runs only after every awaited request has finished, so the player data changes after
			// the server call.
			Touken.Common.SingletonMonoBehaviour<Touken.Common.ConfManager>.Instance.PlayerData.furniture_id = setFurniture_id;
			// Stops the list from scrolling while the popup is shown. PushConfirmationButton
			// enables it again.
			scrollContent.GetComponent<ListScroll>().enabled = false;
			changePopUp.SetActive(true);
			// Mirrors the popup state on the manager. PushConfirmationButton sets it back to
			// false.
			furnitureManager.GetComponent<FurnitureContentsManager>().popUp = true;
		}


		/// <summary>
		/// 着せ変え終了ボタン押した時の処理。
		/// </summary>
		public void PushConfirmationButton()
		{
			// Undoes the three changes DataSend made, then clears the back-key callback that
			// ButtonPush registered.
			Common.SingletonMonoBehaviour<Touken.Common.SoundManager>.Instance.PlaySE(
                this.furnitureManager.GetComponent<FurnitureContentsManager>().clipTapSE);

			scrollContent.GetComponent<ListScroll>().enabled = true;
			changePopUp.SetActive(false);
			furnitureManager.GetComponent<FurnitureContentsManager>().popUp = false;

			// ハードキー設定
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}
	}
}
