/*
 * When the death animation reaches this state, EnsenSeriousFlg picks the path: if true, the
 * BattleScript behind this object's BattleScriptAttacher resumes the ranged battle and the effect
 * object is destroyed; otherwise the BattleScript singleton resumes through
 * ShirahasenDamageScratchLoop.
 */
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.SeriouslyDeadly.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.SeriouslyDeadly
{
    /// <summary>
    ///     死闘死亡時のループ
    /// </summary>
    public class ToNextStateSmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private SeriouslyDeadlyParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Made first because the flag check below reads through it.
            Param = new SeriouslyDeadlyParameter(animator);

            //遠戦闘終了時の処理
            if (Param.EnsenSeriousFlg)
            {
                // Finds BattleScript on the object that the attacher's ScriptObj refers to; if
                // either component is missing, this throws.
                var ensenScript = animator.gameObject
                    .GetComponent<BattleScriptAttacher>()
                    .ScriptObj.GetComponent<BattleScript>();
                // Called before the destroy so the battle resumes while this effect object still
                // exists.
                ensenScript.EnsenDamageScratchLoop();
                // The destroy waits until the end of the frame, so the return below still runs
                // normally.
                Object.Destroy(animator.gameObject);
                // Returning here stops the singleton call, so only one resume path runs on each
                // entry.
                return;
            }

            //シングルトンを呼んで各戦闘の再生再開を呼ぶ
            SingletonMonoBehaviour<BattleScript>.Instance.ShirahasenDamageScratchLoop(
                animator, animator.gameObject);
        }
    }
}
