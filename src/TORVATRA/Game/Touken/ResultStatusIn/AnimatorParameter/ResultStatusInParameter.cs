/*
 * Exposes the ResultStatusIn machine's EndFlag trigger. Assigning any float to EndFlag fires the
 * trigger; the value itself is ignored, and there is no getter.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.ResultStatusIn.AnimatorParameter
{
    /// <summary>
    /// アニメーター用のパラメータ
    /// 管理の都合上internalでとりあえず定義
    /// </summary>
    internal sealed class ResultStatusInParameter : TORVATRAStateMachineParameter
    {
        /// <summary>
        /// ウインドウを閉じた
        /// </summary>
        public float EndFlag { set { Animator.SetTrigger("EndFlag"); } }

        public ResultStatusInParameter(Animator animator) : base(animator)
        {

        }
    }
}
