using UnityEngine;
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine.UI;

public class FadeInCharctorSmb : StateMachineBehaviour {

	//引数で渡された animator に情報を付与する
	private LeaveSwordParameter Param;
	//演出にかかる時間
	private float elapsedTime;
    [SerializeField]
	public Image _charImg = null;
	//フェードにかかる時間
	public float fadeTime = 0.5f;
	//演出開始までの待ち時間
	public float delayTime = 1.0f;
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// The portrait Image is fetched again on each entry.
		Param = new LeaveSwordParameter(animator);
		elapsedTime = 0.0f;
		//キャラクタ立ち絵の取得
		_charImg =animator.gameObject.GetComponent<LeaveSwordContentsManager>().LeaveSword.GetComponent<Image>();
	}

	// Update is called once per frame
	override public void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ) {

		// elapsedTime is reset on entry, so each pass through this state fades in again.
		elapsedTime += Time.deltaTime;

		//演出開始スピードの微調整
		if( elapsedTime > delayTime ) {
			
			//キャラクタをフェードインさせる
			Color alpha = _charImg.color;
			// The alpha rises from 0 to 1 over fadeTime once delayTime has passed. With 1.0 and
			// 0.5, at 1.25s the alpha is 0.5, and Lerp clamps it at 1.
			alpha.a = Mathf.Lerp( 0.0f, 1.0f, ( elapsedTime - delayTime ) / fadeTime );
			_charImg.color = alpha;

			//次へすすむボタンの表示準備
			if(elapsedTime - delayTime >= fadeTime ) {
				animator.gameObject.GetComponent<LeaveSwordContentsManager>().NextIcon.SetActive(true);
                // The next icon and FadeInCharctor are set on every frame once the fade has
                // finished.
                Param.FadeInCharctor = true;
			}
		}
	}


}
