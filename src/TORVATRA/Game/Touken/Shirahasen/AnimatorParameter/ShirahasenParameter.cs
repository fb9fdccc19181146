using TORVATRA.Game.Touken.Common;
using UnityEngine;

/// <summary>
///     Shirahasenのアニメーションパラメータ
/// </summary>
namespace TORVATRA.Game.Touken.Shirahasen.AnimatorParameter
{
    /// <summary>
    ///     アニメーションのパラメータ
    /// </summary>
    internal sealed class ShirahasenParameter : TORVATRAStateMachineParameter
    {
        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public ShirahasenParameter(Animator animator) : base(animator)
        {
        }
    }
}
