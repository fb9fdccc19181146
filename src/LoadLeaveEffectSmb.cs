/*
 * On state entry, deactivates the LeaveSelectMenu object of LeaveSwordContentsManager and then
 * calls its StartLoadClassMasterAnimation. No work is done on update or exit.
 */
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine;

public class LoadLeaveEffectSmb : StateMachineBehaviour
{

    /// <summary>アニメーションパラメータ</summary>
    LeaveSwordParameter Param;

    /// <summary> 開始前の待ち時間 </summary>
    public float delayTime = 0.0f;

    /// <summary> 待ち時間を計測する </summary>
    private float elapsedTime = 0.0f;

    /// <summary> 黒画面用のCanvasGroup </summary>
    private CanvasGroup blackOutCanvas;

    /// <summary> フェードアウト時間 </summary>
    public float fadeTime = 0.5f;

    /// <summary>
    /// ステート遷移開始時の処理
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LeaveSwordParameter(animator);
        // The menu is hidden before the load is started, so it is already gone while the
        // class-master animation loads.
        animator.gameObject.GetComponent<LeaveSwordContentsManager>().LeaveSelectMenu.SetActive(false);
        animator.gameObject.GetComponent<LeaveSwordContentsManager>().StartLoadClassMasterAnimation();
    }
}
