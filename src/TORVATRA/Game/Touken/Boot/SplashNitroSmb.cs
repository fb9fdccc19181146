/*
 * On entering the splash state, builds a BootParameter around the animator and then hands control
 * to the BootManager on the same GameObject by calling BootStart, so the boot sequence starts from
 * this state.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Boot.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Boot
{
    /// <summary>
    ///以下のステートを呼び出す
    ///・SplashNitroのDELAYE(アルファをかけて再びアルファを消して濃い奴を消す)
    ///・シェードのアルファと大きさを徐々に落とす
    ///・時間が来たのでシーンを切り変える
    /// </summary>
    public class SplashNitroSmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private BootParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Param is assigned first; the BootManager call below does not depend on it.
            Param = new BootParameter(animator);
            // Looks up BootManager on the animator's own GameObject; if none is attached,
            // GetComponent returns null and this call throws, so the component must sit beside the
            // Animator.
            animator.GetComponent<BootManager>().BootStart();
        }
    }
}
