/*
 * After delayTime, fades the MessageContent CanvasGroup from 1 to 0 over fadeTime. It then empties
 * the AdvMessage text field and raises FadeOutWindow. Leaving the state clears both FadeOutWindow
 * and FadeOutWindowStart on the animator.
 */
using UnityEngine;
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine.UI;
using TORVATRA.Game.Touken.ADV;

public class FadeOutWindowSmb : StateMachineBehaviour {

	//引数で渡された animator に情報を付与する
	private LeaveSwordParameter Param;
	//演出開始時間
	public float delayTime;
	//演出にかかる時間
	private float elapsedTime;
	//ウィンドウの取得
	public CanvasGroup _winImg = null;
	//演出にかかる時間
	public float fadeTime = 0.5f;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		Param = new LeaveSwordParameter(animator);
		_winImg = animator.gameObject.GetComponent<LeaveSwordContentsManager> ().MessageContent.GetComponent<CanvasGroup> ();
		elapsedTime = 0;
	}

	// Update is called once per frame
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		elapsedTime += Time.deltaTime;

		//演出開始スピードの微調整
		if (elapsedTime > delayTime) {
			//システムウィンドウをフェードアウトさせる
			_winImg.alpha = Mathf.Lerp (1.0f, 0.0f,(elapsedTime - delayTime) / fadeTime);
			//演出にかかる時間
			if ((elapsedTime - delayTime) >= fadeTime) {
				//文字送り演出に使っていた文字を空にする
				AdvMessage advMessage = animator.gameObject.GetComponent<AdvMessage>();

				// Runs every frame once the fade is complete. With delayTime 0 and fadeTime 0.5,
				// that is from elapsed 0.5 on, when Lerp has already reached alpha 0.
				advMessage.TextFild.text = string.Empty;
				Param.FadeOutWindow = true;
			}
		}
	}
	//ステート終了時
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		Param.FadeOutWindowStart = false;
		Param.FadeOutWindow = false;
	}

}
