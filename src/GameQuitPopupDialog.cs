/*
 * Quit confirmation popup. OK quits the application, while No or releasing Escape only hides the
 * popup, first setting a battle's event system when IsBattleGameQuit is on.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;

// ゲーム終了処理
public class GameQuitPopupDialog : TORVATRAMonoBehaviour
{
	#region 変数

	// [OKボタン]
	public GameObject OkBtnObj;
	// [Noボタン]
	public GameObject NoBtnObj;

	// 出陣戦闘ならtrueにする
	// falseだとイベントシステムが無効のままゲームが進行してしまう
	public bool IsBattleGameQuit;

	#endregion

	#region メソッド

	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape)) { 
			if (gameObject.activeSelf) {
				OnClickNoBtn();
			}
		}
	}

	// [OKボタンが押下された]
	public void OnClickOkBtn()
    {
		Application.Quit();
        gameObject.SetActive(false);
	}

	// [Noボタンが押下された]
	public void OnClickNoBtn()
    {
		if ( IsBattleGameQuit ) {
			disableEventSystem ();
		}
        gameObject.SetActive(false);
	}

	// インスタンスに応じてイベントシステムを無効にする
	private void disableEventSystem() {
		BattleScript battleScript = GameObject.FindObjectOfType< BattleScript>() ;

		if ( battleScript != null ) {
			// "(Clone)" is the suffix Unity gives instantiated copies. The battle's event system
			// is switched on while a QuestResult copy exists, and off otherwise.
			if ( GameObject.Find("QuestResult(Clone)") != null) {
				battleScript.eventSystem.SetActive(true);
			} else {
				battleScript.eventSystem.SetActive(false);
			}
		}
	}

	#endregion
}
