/*
 * Shows the LeaveSwordContentsManager's AdvNextBt object while this state is active. When the
 * state is left, it hides that button and NextIcon again. Every lookup goes through the manager on
 * the animator's own GameObject.
 */
using UnityEngine;
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;

public class ClickWaitSmb : StateMachineBehaviour {

    //引数で渡された animator に情報を付与する
    private LeaveSwordParameter Param;

	// adv nextボタンをONの状態にする
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LeaveSwordParameter(animator);
		//次の演出へ進むボタン
		 animator.gameObject.GetComponent<LeaveSwordContentsManager>().AdvNextBt.SetActive(true);
	}

	// adv nextボタンをOFFの状態にする
	//ステート終了時
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Hiding NextIcon here also clears the icon that FadeInCharctorSmb turns on when its fade
		// ends.
		animator.gameObject.GetComponent<LeaveSwordContentsManager>().NextIcon.SetActive( false );
		animator.gameObject.GetComponent<LeaveSwordContentsManager>().AdvNextBt.SetActive( false );
	}
}
