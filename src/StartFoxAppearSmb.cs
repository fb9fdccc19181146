/*
 * Sets START_FOX_APPEAR on the entering animator to true each time its state is entered, and does
 * not reset it on exit.
 */
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine;

public class StartFoxAppearSmb : StateMachineBehaviour
{


    /// <summary>アニメーションパラメータ</summary>
    LetterViewParameter Param;

    /// <summary>
    /// ステート遷移開始時の処理
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LetterViewParameter(animator);
        Param.StartFoxAppear = true;

    }
}
