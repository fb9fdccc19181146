/*
 * On entering its state, tells SceneManager.Instance to turn the UI view named "Home" off by
 * passing false to EnableUIView.
 */
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine;

public class LeaveConfrimCancelSmb : StateMachineBehaviour
{

    /// <summary>アニメーションパラメータ</summary>
    LeaveSwordParameter Param;

    /// <summary>
    /// ステート遷移開始時の処理
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LeaveSwordParameter(animator);
        SceneManager.Instance.EnableUIView("Home", false);
    }
}
