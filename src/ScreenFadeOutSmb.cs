/*
 * On entry, asks SceneManager to fade out, passing this animator and the SCREEN_FADE_OUT name. On
 * exit, it clears SCREEN_FADE_OUT so that a later entry starts from false.
 */
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine;

public class ScreenFadeOutSmb : StateMachineBehaviour
{
    /// <summary>アニメーションパラメータ</summary>
    LeaveSwordParameter Param;

    /// <summary>
    /// ステート遷移開始時の処理
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LeaveSwordParameter(animator);
        SceneManager.Instance.FadeOut(animator, LeaveSwordParameter.SCREEN_FADE_OUT);

    }

    /// <summary>
    /// ステート終了時の処理
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param.ScreenFadeOut = false;
    }


}
