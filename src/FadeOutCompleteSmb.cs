/*
 * Sets the START_FOX_APPEAR bool on the entering animator to true every time its state is entered,
 * and leaves it set on exit.
 */
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine;

public class FadeOutCompleteSmb : StateMachineBehaviour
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
