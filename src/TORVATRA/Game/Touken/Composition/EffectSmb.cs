/*
 * Runs around the effect state: entry stores a CompositionParameter in Param, and exit uses that
 * stored wrapper to clear the Effect bool, then destroys the object held in the Effect member of
 * the CompositionScript on the animator's GameObject, so the effect lasts only while the state
 * plays.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Composition.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Composition
{
    /// <summary>
    ///     演出エフェクトSMB
    /// </summary>
    public class EffectSmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private CompositionParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Exit reads Param, so entry must have run first; clearing Effect there keeps the
            // state from being re-entered straight away.
            Param = new CompositionParameter(animator);
        }

        /// <summary>
        ///     ステートが終了する直前に呼ばれるメソッド
        /// </summary>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // パラメータの初期化
            Param.Effect = false;
            //エフェクト削除
            Object.Destroy(animator.gameObject.GetComponent<CompositionScript>().Effect);
        }
    }
}
