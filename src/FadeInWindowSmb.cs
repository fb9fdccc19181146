/*
 * On entry, shows the system window and hides the name and dialogue windows. After delayTime, it
 * fades the MessageContent CanvasGroup from 0 to 1 over fadeTime, then raises FadeInSystemWindow,
 * which FadeInSmb clears on exit.
 */
using UnityEngine;
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine.UI;

public class FadeInWindowSmb : StateMachineBehaviour {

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
		elapsedTime = 0.0f;
		//システムウィンドウを表示
		animator.gameObject.GetComponent<LeaveSwordContentsManager> ().SystemWindow.SetActive (true);
		//セリフウィンドウと名前ウィンドウを非表示
		animator.gameObject.GetComponent<LeaveSwordContentsManager>().NameWindow.SetActive (false);
		animator.gameObject.GetComponent<LeaveSwordContentsManager>().SerifWindow.SetActive (false);
		// FadeOutWindowSmb fades this same MessageContent CanvasGroup out, so both states write to
		// one alpha value.
		_winImg = animator.gameObject.GetComponent<LeaveSwordContentsManager> ().MessageContent.GetComponent<CanvasGroup> ();
	}

	// Update is called once per frame
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// elapsedTime is reset on entry here, as in FadeOutWindowSmb.
		elapsedTime += Time.deltaTime;

		//演出開始スピードの微調整
		if (elapsedTime > delayTime) {

			//システムウィンドウをフェードインさせる
			_winImg.alpha = Mathf.Lerp (0.0f, 1.0f, (elapsedTime - delayTime) / fadeTime);
			//演出にかかる時間
			if (elapsedTime - delayTime >= fadeTime)
			{
				// Mathf.Lerp clamps its fraction. With delayTime 1 and fadeTime 0.5, elapsed 1.25
				// gives alpha 0.5, and from 1.5 on alpha stays 1 while this flag is set every
				// frame.
				Param.FadeInSystemWindow = true;
			}
		}
	}
}
