/*
 * Wraps the Error animator's single bool parameter, FadeFlag. The getter and setter read and write
 * the Animator directly, so the value lives in the controller and every wrapper made for that
 * animator sees it.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Error.AnimatorParameter {
	/// <summary>
	/// Errorアニメータのパラメータ詰め込みクラス
	/// </summary>
	internal sealed class ErrorParameter : TORVATRA.Game.Touken.Common.TORVATRAStateMachineParameter {

		/// <summary>
		/// コンストラクタ
		/// ・親クラスのコンストラクタを呼び出さないと動作しない
		/// ・Animatorコンポーネントを受け取る
		/// </summary>
		/// <param name="animator">Animatorコンポーネント</param>
		public ErrorParameter(UnityEngine.Animator animator) : base (animator) {}

        //フェードフラグ
        public bool FadeFlag {
            get {
                return Animator.GetBool("FadeFlag");
            }
            set {
                Animator.SetBool("FadeFlag", value);
            }
        }
	}
}
