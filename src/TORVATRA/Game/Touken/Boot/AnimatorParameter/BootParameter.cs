using TORVATRA.Game.Touken.Common;
using UnityEngine;

/// <summary>
///     Bootのアニメーションパラメータ
/// </summary>
namespace TORVATRA.Game.Touken.Boot.AnimatorParameter
{
    /// <summary>
    ///     アニメーションのパラメータ
    /// </summary>
    internal sealed class BootParameter : TORVATRAStateMachineParameter
    {
        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public BootParameter(Animator animator) : base(animator)
        {
        }
    }
}
