/*
 * State script for the text window fade-out state: on entry it creates a
 * TextWindowFadeAnimParameter for the entering animator and keeps it in Param, overwriting the one
 * from any earlier entry.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine;
using TORVATRA.Game.Touken.TextWindowFadeAnim.AnimatorParameter;

namespace TORVATRA.Game.Touken.TextWindowFadeAnim
{
    /// <summary>
    /// テキストウィンドウのフェードアウト
    /// </summary>
    public class TextWindowDestroySmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        /// アニメーター用のパラメータ
        /// </summary>
        private TextWindowFadeAnimParameter Param;

        /// <summary>
        /// ステート侵入時に呼び出される
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
			Param = new TextWindowFadeAnimParameter(animator);
		}
    }
}
