/*
 * Gives the loading-scene behaviours typed access to one Animator bool, "FadeFlag", which
 * FadeInSmb and LoadingSmb clear on state exit. The value lives in the Animator, so each new
 * wrapper sees the same flag.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Loading.AnimatorParameter
{
    /// <summary>
    /// アニメーションパラメータのクラスです。
    /// </summary>
    sealed class LoadingParameter : TORVATRAStateMachineParameter
    {

        #region パラメータ名

        /// <summary>
        /// ホワイトアウト用
        /// </summary>
        public bool FadeFlag
        {
            get { return Animator.GetBool("FadeFlag"); }
            set { Animator.SetBool("FadeFlag", value); }
        }

        #endregion

        /// <summary>
        /// 引数付きのコンストラクタ
        /// </summary>
        public LoadingParameter(Animator animator)
            : base(animator)
        {
        }
    }
}
