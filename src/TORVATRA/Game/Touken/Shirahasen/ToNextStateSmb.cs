/*
 * On entering this state, starts the battle by calling MemberAttackStart on the BattleScript
 * reached through this object's BattleScriptAttacher, then destroys the animator's GameObject, so
 * the effect ends as the battle takes over.
 */
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Shirahasen.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Shirahasen
{
    /// <summary>
    ///     渡戦闘に気切り替える
    /// </summary>
    public class ToNextStateSmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private ShirahasenParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Param is assigned but nothing in this method reads it.
            Param = new ShirahasenParameter(animator);

            //戦闘開始の処理
            var batlleScript = animator.gameObject
                .GetComponent<BattleScriptAttacher>()
                .ScriptObj.GetComponent<BattleScript>();
            // The call runs before the destroy below, while this object and its components still
            // exist.
            batlleScript.MemberAttackStart();

            // The destroy completes at the end of the frame, so the animator that runs this
            // callback is gone afterwards.
            Object.Destroy(animator.gameObject);
        }
    }
}
