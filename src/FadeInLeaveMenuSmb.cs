/*
 * Fades in the leave-select menu. On entry the menu's CanvasGroup is made invisible and
 * non-interactive, the menu object is activated, and the back key callback is replaced with the
 * manager's leaveCancelRequest. After delayTime, each update raises the alpha. When alpha reaches
 * 1 and the animator flag FadeInLeaveSelectMenu is still false, it starts the tutorial, sets that
 * flag and enables input.
 */
using UnityEngine;
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;

public class FadeInLeaveMenuSmb : StateMachineBehaviour {

	//引数で渡された animator に情報を付与する
	private LeaveSwordParameter Param;
	//演出開始時間
	public float delayTime;
	//演出にかかる時間
	private float elapsedTime;
	//リアクションボタン、チュートリアルボタンの表示、非表示フラグ
	private bool setBtnFlg;
	//アルファ値の取得
	public CanvasGroup leaveSelectMenuCanvas;
	//演出にかかる時間
	public float fadeTime = 0.5f;
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		Param = new LeaveSwordParameter(animator);
		elapsedTime = 0.0f;
		GameObject g = animator.gameObject.GetComponent<LeaveSwordContentsManager> ().LeaveSelectMenu;
		//アルファ値の取得
		leaveSelectMenuCanvas = g.GetComponent<CanvasGroup>();
		//１行めのアルファ値、行動選択を非表示
		leaveSelectMenuCanvas.alpha = 0f;
		leaveSelectMenuCanvas.interactable = false;
		// Alpha and interactable are set before the object is activated, so the menu first appears
		// at zero opacity.
		g.SetActive(true);
		// setBtnFlg is reset on every entry, as elapsedTime is above.
		setBtnFlg = false;
		//BackKeyイベントの解除
		TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		//BackKeyイベントの追加
		TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(animator.gameObject.GetComponent<LeaveSwordContentsManager>().leaveCancelRequest));
	}

	// Update is called once per frame
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// The amount added to alpha each frame is the time past delayTime divided by fadeTime, so
		// the step grows as time passes. For example, with fadeTime 0.5, a frame 0.1 s past the
		// delay adds 0.2.
		elapsedTime += Time.deltaTime;

		//演出開始スピードの微調整
		if (elapsedTime > delayTime) {


			//行動選択メニューをフェードインさせる
			leaveSelectMenuCanvas.alpha += (elapsedTime - delayTime) / fadeTime;
			//演出が終わったらボタンを表示
			if (leaveSelectMenuCanvas.alpha >= 1f)
			{
				//チュートリアルが既読でなかったらチュートリアルの表示
				if (!Param.FadeInLeaveSelectMenu)
				{
					//チュートリアルボタンとリアクションボタンを表示
					animator.gameObject.GetComponent<LeaveSwordContentsManager>().tutorialStart();
					//フェードインフラグをON
					Param.FadeInLeaveSelectMenu = true;
					//行動選択ボタンを押せるように
					leaveSelectMenuCanvas.interactable = true;
				}
				//selectApiで行動を呼ぶために最低1回呼び出し
				if(!setBtnFlg){
					// Runs once per state entry, guarded by setBtnFlg, even when the tutorial
					// block above is skipped because the flag was already set.
					animator.gameObject.GetComponent<LeaveSwordContentsManager>().setBtnOn();
					setBtnFlg = true;
				}
			}
		}
	}

}
