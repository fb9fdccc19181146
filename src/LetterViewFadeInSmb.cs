/*
 * On state entry, starts the letter text flow on LetterContensManager first. It then asks
 * SceneManager to fade in, passing this animator and the FADE_IN name. The exit override does
 * nothing.
 */
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine;

public class LetterViewFadeInSmb : StateMachineBehaviour
{

    /// <summary>アニメーションパラメータ</summary>
    LetterViewParameter Param;


    /// <summary>
    /// ステート遷移開始時の処理
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LetterViewParameter(animator);
        animator.gameObject.GetComponent<LetterContensManager>().textFlowStart();
        SceneManager.Instance.FadeIn(animator, LetterViewParameter.FADE_IN);

    }

    /// <summary>
    /// ステート終了時の処理
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

}
