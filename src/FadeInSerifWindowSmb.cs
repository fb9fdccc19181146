using UnityEngine;
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine.UI;

public class FadeInSerifWindowSmb : StateMachineBehaviour {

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
		// This shows the name and speech windows and hides the system window before the fade.
		Param = new LeaveSwordParameter(animator);
		elapsedTime = 0.0f;
		//システムウィンドウを非表示
		animator.gameObject.GetComponent<LeaveSwordContentsManager> ().SystemWindow.SetActive (false);
		//セリフウィンドウと名前ウィンドウを表示
		animator.gameObject.GetComponent<LeaveSwordContentsManager>().NameWindow.SetActive (true);
		animator.gameObject.GetComponent<LeaveSwordContentsManager>().SerifWindow.SetActive (true);
		// The fade is applied to the shared MessageContent CanvasGroup.
		_winImg = animator.gameObject.GetComponent<LeaveSwordContentsManager> ().MessageContent.GetComponent<CanvasGroup> ();
	}

	// Update is called once per frame
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// elapsedTime is reset on entry, so each pass through this state fades in again.
		elapsedTime += Time.deltaTime;

		//演出開始スピードの微調整
		if (elapsedTime > delayTime) {

			//セリフウィンドウと名前ウィンドウをフェードインさせる
			_winImg.alpha = Mathf.Lerp (0.0f, 1.0f, (elapsedTime - delayTime) / fadeTime);
			//演出にかかる時間
			if (elapsedTime - delayTime >= fadeTime)
			{
				// The flag stays true for every frame after the fade until exit clears it.
				Param.FadeInSerifWindow = true;
			}
		}
	}
	//ステート終了時
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// The flag is cleared on exit so the next fade-in has to set it again.
		Param.FadeInSerifWindow = false;
	}
}
