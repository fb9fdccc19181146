/*
 * On state entry, raises SCREEN_FADE_IN on the animator first. It then asks SceneManager to fade
 * in with no animator and the "FadeFlag" name.
 */
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine;

public class ScreenFadeInSmb : StateMachineBehaviour
{
    /// <summary>アニメーションパラメータ</summary>
    LeaveSwordParameter Param;

    /// <summary>
    /// ステート遷移開始時の処理
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LeaveSwordParameter(animator);
        Param.ScreenFadeIn = true;
        SceneManager.Instance.FadeIn(null, "FadeFlag");

    }

}
