/*
 * When the two-sword loop ends, hands control back by calling ShirahasenDamageScratchLoop on the
 * BattleScript singleton, passing the animator and its GameObject; unlike the other ToNextStateSmb
 * classes, it checks no flag and destroys nothing.
 */
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.TwoSwordAttack.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.TwoSwordAttack
{
    /// <summary>
    ///     継続ループアニメーション終了時
    /// </summary>
    public class ToNextStateSmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private TwoSwordAttackParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Param is built but not read by the singleton call that follows.
            Param = new TwoSwordAttackParameter(animator);

            //シングルトンを呼んで各戦闘の再生再開を呼ぶ白刃戦
            SingletonMonoBehaviour<BattleScript>.Instance.ShirahasenDamageScratchLoop(
                animator, animator.gameObject);
        }
    }
}
