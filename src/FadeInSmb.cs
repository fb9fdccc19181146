/*
 * Clears the animator's FadeInSystemWindow flag when this state is left. This stops the completion
 * signal that FadeInWindowSmb sets at the end of its fade from carrying into later states.
 */
using UnityEngine;
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;

public class FadeInSmb : StateMachineBehaviour {

    //引数で渡された animator に情報を付与する
    private LeaveSwordParameter Param;

    //ステート開始時
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        Param = new LeaveSwordParameter(animator);
    }

	//ステート終了時
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
        Param.FadeInSystemWindow = false;
    }
}
