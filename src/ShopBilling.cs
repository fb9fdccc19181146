/*
 * Runs the Android in-app purchase flow on top of BillingAndroid. AddEvent subscribes three
 * Billing callbacks, and lockFlg blocks a new product request or purchase until the matching
 * callback clears it. Fetched products are sorted by price and handed once to the IsPurchasedEvent
 * subscriber. For each successful transaction, the purchase data and signature are saved through
 * GameDataManager and then posted to the app server at /sp/buyandroid. A reply with status "0"
 * deletes the saved pair, raises ReceiptSendEvent and reports the purchase to Metaps, while
 * CheckHasReceipt resends a pair left saved by an earlier attempt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;
using TORVATRA.Game.Touken.Common;
using UniLinq;
using LitJson;
using System;

/// <summary>
/// ショップを管理するクラス
/// </summary>
public class ShopBilling : BillingAndroid
{
	/// 商品購入後1回のみ購入できるようにイベントを入れてるので重複しないようにフラグで管理
	private const string RECEIPT_DATA_KEY = "receiptData";
	/// <summary>
	/// _GameDataManagerHasReceipt needs both keys present, and ReceiptSendedEvent deletes the two
	/// together.
	/// </summary>
	private const string RECEIPT_SIGNATURE_KEY = "signature";

	// アイテム購入中のフラグ
	private bool lockFlg;

	// 課金アイテムの取得が完了されたか
	private bool firstProductsRequestFlg;

	// トランザクションを取得したときのリトライ用の回数カウント
	private int RetryCount;

	// 加算した合計金額
	private int accountingMoney;

	// トランザクションの結果を保存しておくリスト
	private IList transactionData;

	// 課金アイテムの一覧
	public List<BillingProduct> BillingProductList = new List<BillingProduct>();

	/// <summary>
	/// SceneManagerクラスで呼び出すための課金時のイベント
	/// </summary>
	public delegate void IsProductPurchasedEvent( List<BillingProduct> BillingProductList );

	/// <summary>
	/// SceneManagerクラスで呼び出すためのレシート送信時のイベント
	/// </summary>
	public delegate void ReceiptSendCompleteEvent( JsonData jsonData );

	/// <summary>
	/// SceneManagerクラスで呼び出すためのトランザクション失敗時のイベント
	/// </summary>
	public delegate void TransactionFailedEvent();

	// SceneManagerクラスで呼び出すイベントを変数に保存
	private IsProductPurchasedEvent _IsProductPurchasedEvent;
	private ReceiptSendCompleteEvent _ReceiptSendCompleteEvent;
	private TransactionFailedEvent _TransactionFailedEvent;

	/// <summary>
	/// 課金時のイベント
	/// </summary>
	public event IsProductPurchasedEvent IsPurchasedEvent
	{
		add
		{
			// Custom accessors store handlers in the private delegate fields, so this class can
			// test them for null and invoke them directly.
			_IsProductPurchasedEvent += value;
		}
		remove
		{
			_IsProductPurchasedEvent -= value;
		}
	}

	/// <summary>
	/// レシート送信時のイベント
	/// </summary>
	public event ReceiptSendCompleteEvent ReceiptSendEvent
	{
		add
		{
			_ReceiptSendCompleteEvent += value;
		}
		remove
		{
			_ReceiptSendCompleteEvent -= value;
		}
	}

	/// <summary>
	/// トランザクション失敗時のイベント
	/// </summary>
	public event TransactionFailedEvent TransactionFailed
	{
		add
		{
			_TransactionFailedEvent += value;
		}
		remove
		{
			_TransactionFailedEvent -= value;
		}
	}

	/// <summary>
	/// アプリが起動時
	/// </summary>
	protected void OnEnable()
	{
		// Handlers are attached before Initialise, so they are already in place when the billing
		// callbacks start.
		AddEvent();
		
		// ここに暗号化キーを入れる
		BillingSettings _billingSettings = new BillingSettings();
		_billingSettings.Android.PublicKey="YOUR_GOOGLE_PLAY_LICENSE_KEY";
		
		Initialise(_billingSettings);
	}

	/// <summary>
	/// アプリが終了時
	/// </summary>
	protected void OnDisable()
	{
		// Detaches the same three handlers that AddEvent attaches, so a disabled component stops
		// receiving billing callbacks.
		Billing.BillingProductsRequestFinishedEvent -= new BillingProductsRequestCompletion(BillingProductsRequestFinishedEvent);
		Billing.TransactionFinishedEvent -= new TransactionCompletion(TransactionFinishedEvent);
		Billing.BillingCompleteEvent -= new BillingComplete(BillingCompleteFunc); 
		
	}

	/// <summary>
	/// 課金設定の初期化
	/// </summary>
	/// <param name="_settings">Settings.</param>
	protected override void Initialise (BillingSettings _settings)
	{
		base.Initialise (_settings);
	}

	/// <summary>
	/// イベントを重複した時に対処するように一瞬削除して、再度設定しなおすメソッド
	/// </summary>
	public void AddEvent()
	{
		//イベントの設定
		Billing.TransactionFinishedEvent -= new TransactionCompletion (TransactionFinishedEvent);
		Billing.BillingProductsRequestFinishedEvent -= new BillingProductsRequestCompletion (BillingProductsRequestFinishedEvent);
		Billing.BillingCompleteEvent -= new BillingComplete (BillingCompleteFunc);
		// Removing first means repeated calls, such as each OnEnable, leave one subscription per
		// handler. Removing a handler that is not attached does nothing, and delegates built from
		// the same method and target compare equal.
		Billing.TransactionFinishedEvent += new TransactionCompletion (TransactionFinishedEvent);
		Billing.BillingProductsRequestFinishedEvent += new BillingProductsRequestCompletion (BillingProductsRequestFinishedEvent);
		Billing.BillingCompleteEvent += new BillingComplete(BillingCompleteFunc);
	}

	/// <summary>
	/// 購入時の1回はBillingProductsRequestFinishedEventメソッドが呼ばれないので、
	/// その時はこのメソッドを呼んでBillingProductsRequestFinishedEventメソッドの処理を手動で呼ぶ
	/// </summary>
	/// <param name="bp">Bp.</param>
	public void SetRequestProducts(List<BillingProduct> bp){
		RequestedProducts = bp;
		// The list is set both on this instance and on the BillingAndroid component of NPBinding's
		// GameObject.
		NPBinding.Instance.gameObject.GetComponent<BillingAndroid>().SetRequestProducts(bp);
	}

	/// <summary>
	/// 課金アイテムの一覧を取得するメソッド
	/// </summary>
	/// <param name="_billingProducts">Billing products.</param>
	public override void RequestForBillingProducts(List<BillingProduct> _billingProducts)
	{
		// 購入処理中はショップを使えないようにflgを立てる
		if (lockFlg)
		{
			return;
		}

		// The lock is released in BillingProductsRequestFinishedEvent on both the success and the
		// error path. While it is held, a second call returns without doing anything.
		lockFlg = true;

		base.RequestForBillingProducts(_billingProducts);
	}

	/// <summary>
	/// 購入済みかどうかを調べる
	/// </summary>
	/// <returns><c>true</c>, if product was purchased, <c>false</c> otherwise.</returns>
	/// <param name="_productID">Product I.</param>
	public override bool IsProductPurchased(string _productID)
	{
		return base.IsProductPurchased(_productID);
	}

	/// <summary>
	/// 課金アイテムを購入する
	/// </summary>
	/// <param name="_productID">Product I.</param>
	public override void BuyProduct(string _productID)
	{
		// 購入処理中は重複して購入できないようにする
		if (lockFlg)
		{
			return;
		}

		lockFlg = true;
		// Each new purchase starts the failure counter used by TransactionFinishedEventCoroutine
		// from zero.
		RetryCount = 0;

		base.BuyProduct(_productID);
	}

	/// <summary>
	/// 購入済みのトランザクションを復元する
	/// </summary>
	public override void RestoreCompletedTransactions()
	{
		base.RestoreCompletedTransactions();
	}

	/// <summary>
	/// 独自の検証が終わった時の処理
	/// </summary>
	/// <param name="_transaction">Transaction.</param>
	public override void CustomVerificationFinished(BillingTransaction _transaction)
	{
		base.CustomVerificationFinished(_transaction);
	}

	/// <summary>
	/// 課金アイテムの一覧を取得終了後のイベント
	/// </summary>
	/// <param name="_regProductsList">Reg products list.</param>
	/// <param name="_error">Error.</param>
	private void BillingProductsRequestFinishedEvent(IList _regProductsList, string _error)
	{
		// エラー文がないなら
		if(_error == null){
			// Androidの購入済み判定が実機動作するまでわからず、
			// 実機動作の際のメソッドがここにあるからここの部分は外部から取得するのが適している

			// Playでアイテムの一覧を取ってくるメソッド
			BillingProductList = _regProductsList as List<BillingProduct>;

			// OrderBy is stable, so products with equal prices keep Play's order. For example,
			// prices 480, 120, 960 become 120, 480, 960.
			List<BillingProduct> hoge = new List<BillingProduct>();

			// アイテムの一覧を価格の安い順に並び替えるための新リスト
			var NewBillingProductList = BillingProductList.OrderBy( bp => bp.Price );

			// 新リストから入れなおす
			foreach (var bp in NewBillingProductList) {
				hoge.Add(bp);
			}

			BillingProductList = hoge;

			// 購入済み判定するメソッドを呼ぶメソッド
			IsPurcasedCheck();

		}
		else
		{
			// A failed product fetch sends the player to the "Error" scene, and the lock is still
			// released below.
			TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("Error", true);	
		}

		lockFlg = false;
	}

	/// <summary>
	/// Playから帰ってきた時のイベント
	/// </summary>
	/// <param name="_finishedTransactions">Finished transactions.</param>
	private void BillingCompleteFunc(IList _finishedTransactions) 
	{
		if(_finishedTransactions.Count != 0)
		{
			foreach (BillingTransaction transaction in _finishedTransactions) {
				if(string.IsNullOrEmpty(transaction.Error)){
					// Every error-free transaction writes to the same two keys, so with several
					// transactions the last one is what stays stored.
					GameDataManager.Save(RECEIPT_DATA_KEY, transaction.RawPurchaseData);
					GameDataManager.Save(RECEIPT_SIGNATURE_KEY, transaction.TransactionReceipt);
				}
			}
		}
	}

	/// <summary>
	/// 課金後のトランザクションを取得し終えた時のイベント
	/// </summary>
	/// <param name="_finishedTransactions">Finished transactions.</param>
	private void TransactionFinishedEvent(IList _finishedTransactions)
	{
		// ハードが重いためコルーチン使用
		StartCoroutine(TransactionFinishedEventCoroutine(_finishedTransactions));
	}

	/// <summary>
	/// 課金後のトランザクションを取得し終えた時のイベントのコルーチン
	/// </summary>
	/// <returns>The finished event coroutine.</returns>
	/// <param name="_finishedTransactions">Finished transactions.</param>
	private IEnumerator TransactionFinishedEventCoroutine(IList _finishedTransactions)
	{
		if(_finishedTransactions.Count == 0)
		{
			// An empty transaction list is handled as a failure: subscribers are notified and the
			// purchase lock is released.
			_TransactionFailedEvent();

			lockFlg = false;
		}
		else
		{
			// アプリケーションサーバーに課金情報を送る
			using(ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				// Kept so ReceiptSendedEvent can walk the same transactions when reporting to
				// Metaps.
				transactionData = _finishedTransactions;

				foreach (BillingTransaction bt in _finishedTransactions)
				{
													
					// RetryCount is set only here and in BuyProduct, so it counts failed callbacks
					// since the last purchase. Below 5, the lock is released, the counter grows
					// and TransactionFailed is raised; at 5 or more, the Error scene is loaded and
					// the loop ends.
					if (bt.Error != string.Empty && bt.Error != null)
					{
						// リトライ5回でタイトル画面にはじく
						if (RetryCount >= 5)
						{
							TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("Error", true);
							break;
						}

						lockFlg = false;
						RetryCount += 1;

						_TransactionFailedEvent();

						yield break;
					}
					
					Dictionary<string,string> param = new Dictionary<string, string>();

					// The receipt is saved before sending, so if the send never completes,
					// CheckHasReceipt can post it again later.
					GameDataManager.Save(RECEIPT_DATA_KEY, bt.RawPurchaseData);
					GameDataManager.Save(RECEIPT_SIGNATURE_KEY, bt.TransactionReceipt);
					param.Add("data", bt.RawPurchaseData);
					param.Add("signature", bt.TransactionReceipt);
					
					// Transactions are sent one after another; each send finishes, including
					// ReceiptSendedEvent, before the next begins.
					yield return StartCoroutine(SendReceipt(req, param));

					lockFlg = false;
				}
			}
		}

		yield break;
	}
	
	/// <summary>
	/// Metapsへ送る購入情報を作成
	/// </summary>
	/// <param name="transaction">Transaction.</param>
	private void _MetapsTrackPurchase(BillingTransaction transaction)
	{
		foreach (BillingProduct item in BillingProductList) {
			if(item.ProductIdentifier == transaction.ProductIdentifier){
				// The price is rounded before tracking and always reported as JPY, so 120.4
				// becomes 120.
				float price = Mathf.Round(item.Price);
				MetapsAnalyticsScript.TrackPurchase (transaction.ProductIdentifier, price, "JPY");
				return;
			}
		}
	}

	/// <summary>
	/// サーバーにレシート情報を送信する
	/// </summary>
	/// <returns>The receipt.</returns>
	/// <param name="req">Req.</param>
	/// <param name="param">Parameter.</param>
	private IEnumerator SendReceipt(ToukenAppServerRequest req, Dictionary<string, string> param)
	{
		// レシート送信
		yield return StartCoroutine(req.api("/sp/buyandroid", param));

		// Runs only after the api coroutine has finished, so the request's received JSON is the
		// server reply.
		ReceiptSendedEvent(req.getReceiveJsonData());
	}

	/// <summary>
	/// 無駄な処理
	/// </summary>
	private void TransactionCompliet()
	{
	}
	
	/// <summary>
	/// ロックフラグのゲッター
	/// </summary>
	/// <returns><c>true</c>, if lock flag was gotten, <c>false</c> otherwise.</returns>
	public bool GetLockFlg()
	{
		// Lets other code check whether a product request, purchase or resend is still in
		// progress.
		return lockFlg;
	}

	/// <summary>
	/// 課金アイテムの情報をSceneManagerに送るメソッド
	/// </summary>
	private void IsPurcasedCheck()
	{
		// アイテムの情報を一度だけ取得するためのフラグ処理と
		// SceneManagerにアイテム情報を送るためのイベントが空じゃないかを調べるためのif文
		if (!firstProductsRequestFlg && _IsProductPurchasedEvent != null) {
			// SceneManagerにアイテム情報を送るためのイベント
			_IsProductPurchasedEvent( BillingProductList );
			// Triggered event to send data to SceneManager
			firstProductsRequestFlg = true;
		}
	}

	// 送られたJSON情報を使用してアイテム配布処理をするメソッド
	private void ReceiptSendedEvent ( JsonData jsonData ) {
		if ( _ReceiptSendCompleteEvent != null) {

			// Both a "0" status and a stored receipt pair are required. Deleting the pair first
			// stops CheckHasReceipt from sending it again, and any other reply goes to the Error
			// scene.
			if(jsonData ["status"].ToString() == "0" && _GameDataManagerHasReceipt()){
				GameDataManager.Delete(RECEIPT_DATA_KEY);
				GameDataManager.Delete(RECEIPT_SIGNATURE_KEY);

				// アイテム配布処理
				_ReceiptSendCompleteEvent (jsonData);
				
				// Metapsに購入情報を送る
				foreach (BillingTransaction transaction in transactionData) {
					// Failed transactions are skipped. An exception from tracking one transaction
					// is caught, so the remaining transactions are still reported.
					if(!string.IsNullOrEmpty(transaction.Error)){
						continue;
					}

					try{
						_MetapsTrackPurchase(transaction);
					}
					catch{
						
					}
				}

			}else{
				TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("Error", true);	
			}
		}
	}

	/// <summary>
	/// Keychain情報があるか調べる
	/// </summary>
	/// <returns><c>true</c>, if receipt was _ game data manager hased, <c>false</c> otherwise.</returns>
	public bool _GameDataManagerHasReceipt()
	{
		return GameDataManager.Has(RECEIPT_DATA_KEY) && GameDataManager.Has(RECEIPT_SIGNATURE_KEY);
	}

	/// <summary>
	/// 以前処理落ちして送れなかった情報を再送信するためのメソッド
	/// </summary>
	/// <returns>The has receipt.</returns>
	public IEnumerator CheckHasReceipt()
	{
		// The resend path holds the same lock as a purchase. On success, ReceiptSendedEvent
		// deletes the stored pair.
		if (_GameDataManagerHasReceipt())
		{
			lockFlg = true;

			using(ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{	Dictionary<string,string> param = new Dictionary<string, string>();
				param.Add( "data", GameDataManager.Load<string>(RECEIPT_DATA_KEY));
				param.Add( "signature", GameDataManager.Load<string>(RECEIPT_SIGNATURE_KEY));
				yield return StartCoroutine(SendReceipt(req, param));
				lockFlg = false;
			}
		}
	}

	/// <summary>
	/// 値段の取得
	/// </summary>
	/// <returns>The item price.</returns>
	/// <param name="productID">Product I.</param>
	public int GetItemPrice(string productID)
	{
		// This is a linear search over the price-sorted list. The float price is cast to int,
		// which cuts off the fraction, so 120.9 returns 120; an unknown ID or an empty list
		// returns 0.
		for(int i = 0 ; i < BillingProductList.Count ; i++ ){
			if(BillingProductList[i].ProductIdentifier == productID)
			{
				return (int)BillingProductList[i].Price;
			}
		}

		return 0;
	}

	/// <summary>
	/// セーブの値が無かったら0をセーブすることと月が変わっていたら値を0にして新たに現在の月をセーブするためのメソッド
	/// </summary>
	public void CheckChangeMonth()
	{
		// 0を保存するわけだけど、無くて取るとエラーが出るので、初めはここで
		if (!PlayerPrefs.HasKey("NowMonth")) {
			// On first run, the current month and a zero total are stored, so the reads below find
			// values.
			PlayerPrefs.SetInt("NowMonth",System.DateTime.Now.Month);
			PlayerPrefs.SetInt("Accounting",0);
		}

		// 月が変わっていたら値を0にして新たに現在の月をセーブ
		if(PlayerPrefs.GetInt("NowMonth") != System.DateTime.Now.Month)
		{

			// Only the month number from 1 to 12 is compared, not the year. For example, a stored
			// 3 with the current month 4 stores 4 and resets Accounting to 0.
			PlayerPrefs.SetInt("NowMonth" , System.DateTime.Now.Month );

			if (PlayerPrefs.HasKey("Accounting"))
			{
				PlayerPrefs.SetInt("Accounting", 0);
			}
		}
	}

	/// <summary>
	/// 金額を加算して保存するメソッド
	/// </summary>
	public void AddAcounting ()
	{
		// 現在のセーブ数値
		int num = PlayerPrefs.GetInt("Accounting");

		// 今買った値で足す
		num += PlayerPrefs.GetInt("Price");

		// GetInt returns 0 for a missing key, so once "Price" is deleted, a second call adds
		// nothing. For example, an Accounting of 1200 plus a Price of 480 gives 1680, and Price is
		// removed.
		PlayerPrefs.DeleteKey("Price");

		// セーブ
		PlayerPrefs.SetInt("Accounting", num);
	}
}
