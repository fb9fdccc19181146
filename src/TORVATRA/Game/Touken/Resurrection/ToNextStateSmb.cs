/*
 * When the resurrection ends, picks a path from EnsenBreakFlg: if true, resumes the ranged battle
 * through the BattleScript reached via this object's BattleScriptAttacher and destroys the effect
 * object; if false, resumes through the BattleScript singleton's ShirahasenDamageScratchLoop.
 */
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Resurrection.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Resurrection
{
    /// <summary>
    ///     蘇生亡骸が終わったタイミング各戦闘に戻る
    /// </summary>
    public class ToNextStateSmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private ResurrectionParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The wrapper is needed straight away to read EnsenBreakFlg.
            Param = new ResurrectionParameter(animator);

            //遠戦闘終了時の処理
            if (Param.EnsenBreakFlg)
            {
                // Reaches BattleScript through the object that BattleScriptAttacher's ScriptObj
                // refers to; a missing attacher or script throws here.
                var ensenScript = animator.gameObject
                    .GetComponent<BattleScriptAttacher>()
                    .ScriptObj.GetComponent<BattleScript>();
                // Resuming is called before the destroy below so it runs while this object still
                // exists.
                ensenScript.EnsenDamageScratchLoop();
                // Unity destroys the object at the end of the frame, so the rest of this callback
                // still finishes.
                Object.Destroy(animator.gameObject);
                // Returning skips the singleton call, so exactly one resume path runs per entry.
                return;
            }

            //シングルトンを呼んで各戦闘の再生再開を呼ぶ
            SingletonMonoBehaviour<BattleScript>.Instance.ShirahasenDamageScratchLoop(
                animator, animator.gameObject);
        }
    }
}
