/*
 * Steps a tutorial guide through a fixed script of lines. Each NextCheck call advances NextCounter
 * and gives TypeScript its next Intext, except at steps 3, 7, 10, 16 and 20, which send the guide
 * off screen. NaviOutFunction hides the text, locks the Next button and sets NaviOutFlg, and a
 * polling coroutine then deactivates this object once the out state has played through.
 * NaviReStartFunction reactivates the object and advances one step, which brings the guide back
 * in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//チュートリアル合戦場敗北時、勝利時のスクリプト
public class TutorialBattleScript : MonoBehaviour {
	public GameObject TextObj;
	public GameObject InText;
	public Text NaviText;
	public Animator TutorialNaviAnim;
	public TypeScript TypeScriptObj;
	public Button NextBtnObj;

	public int NextCounter;
	/// <summary>
	/// Compared against the current state's nameHash in EndAction, so this string must match the
	/// state's full path in the Animator.
	/// </summary>
	public int TutorialStateName = Animator.StringToHash ("Base Layer.Tutorial_Navi_Out");

	// Use this for initialization
	void Start () {
	
	}
	public void NaviReStartFunction(){
		gameObject.SetActive(true);
		NextCheck();
	}
	//次へボタンを押した時のテキスト表示処理
	public void NextCheck(){
		TypeScriptObj.OnDisable();
		// NextCounter is the only progress state; values above 20 match no branch, so nothing more
		// is shown.
		NextCounter++;


		//敗北時
		if (NextCounter == 1)
		{
			TypeScriptObj.Intext ="合戦場はマス単位で区切られており自動で進行していきます";
		}
		if (NextCounter == 2)
		{
			TypeScriptObj.Intext ="マスによって敵部隊との戦闘や資源アイテムを入手できます";
		}
		if (NextCounter == 3)
		{
			// An out step leaves the Next button disabled, so the following step only arrives
			// through NaviReStartFunction.
			NaviOutFunction();
		}
		if (NextCounter == 4)
		{
			NaviInFunction();
			TypeScriptObj.Intext ="敵部隊との交戦になりましたね";
		}
		if (NextCounter == 5)
		{
			TypeScriptObj.Intext ="先程の行為は偵察行為となり成功すると相手の陣形が判明し有利な陣形を選ぶ事ができます";
		}
		if (NextCounter == 6)
		{
			TypeScriptObj.Intext ="有利な陣形を選択して戦闘を開始しましょう";
		}
		if (NextCounter == 7)
		{
			NaviOutFunction();
		}
		if (NextCounter == 8)
		{
			NaviInFunction();
			TypeScriptObj.Intext ="戦闘は機動力の高い順に攻撃を行います";
		}
		if (NextCounter == 9)
		{
			TypeScriptObj.Intext ="お互いに攻撃を行い全滅しなかった場合は多くのダメージを与えた方の勝利となります";
		}
		if (NextCounter == 10)
		{
			NaviOutFunction();
		}
		if (NextCounter == 11)
		{
			NaviInFunction();
			TypeScriptObj.Intext ="おおお！真剣必殺が発動しました！";
		}
		if (NextCounter == 12)
		{
			TypeScriptObj.Intext ="初めての戦闘で発動するとは流石です！！";
		}
		if (NextCounter == 13)
		{
			TypeScriptObj.Intext ="真剣必殺に突入すると戦闘終了まで打撃力が大幅にアップします";
		}
		if (NextCounter == 14)
		{
			TypeScriptObj.Intext ="真剣必殺はダメージを受けた時に確率で発動し";
		}
		if (NextCounter == 15)
		{
			TypeScriptObj.Intext ="1人が真剣必殺に入ると他の刀剣も続けて発動することもありますよ";
		}
		if (NextCounter == 16)
		{
			NaviOutFunction();
		}
		if (NextCounter == 17)
		{
			NaviInFunction();
			TypeScriptObj.Intext ="むう・・・残念ながら敗北してしまいましたね";
		}
		if (NextCounter == 18)
		{
			TypeScriptObj.Intext ="戦闘で敗北すると合戦場から強制的に退陣となります";
		}
		if (NextCounter == 19)
		{
			TypeScriptObj.Intext ="本丸に帰還して傷付いた刀剣を癒しましよう";
		}
		if (NextCounter == 20)
		{
			NaviOutFunction();
		}
	}

	//おじいさんが画面外に移動するアニメ
	public void NaviOutFunction(){
		TextObj.SetActive (false);
		InText.SetActive (false);
		NextBtnObj.interactable = false;
		TutorialNaviAnim.SetBool ("NaviOutFlg",true);
		EndCoroutineCheck ();
	}
	//おじいさんが画面内に移動するアニメ
	public void NaviInFunction(){
		TextObj.SetActive (true);
		InText.SetActive (true);
		NextBtnObj.interactable = true;
	}
	//おじいさんがいなくなり処理を終了するまでのコルーチン
	public void EndCoroutineCheck(){
		StartCoroutine ("EndAction");
	}

	/// <summary>
	/// Checks layer 0 once per frame. When the out state's normalizedTime passes 1.0, meaning one
	/// full play, the object is deactivated; otherwise it waits a frame and starts a fresh copy of
	/// itself by name.
	/// </summary>
	public IEnumerator EndAction(){
		AnimatorStateInfo TutorialAnim = TutorialNaviAnim.GetCurrentAnimatorStateInfo (0);
		if (TutorialAnim.nameHash == TutorialStateName) {
			if (TutorialAnim.normalizedTime > 1.0f) {
				// Deactivating the object also stops its coroutines, and the panel stays hidden
				// until NaviReStartFunction enables it again.
				gameObject.SetActive (false);
				yield break;
			}
			yield return null;
			EndCoroutineCheck ();
		} else {
			yield return null;
			EndCoroutineCheck ();
		}
	}

	void Update () {
	
	}
}
