/*
 * Wraps the FleeBossIconContent animator's two bool parameters, Flee1Flg and Flee2Flg. Each getter
 * and setter goes straight to the Animator parameter of the same name, so a value set through one
 * wrapper is seen by every other wrapper on that animator.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.FleeBossIconContent.AnimatorParameter {
	/// <summary>
	/// FleeBossIconContentアニメータのパラメータ詰め込みクラス
	/// </summary>
	internal sealed class FleeBossIconContentParameter : TORVATRA.Game.Touken.Common.TORVATRAStateMachineParameter {

		/// <summary>
		/// コンストラクタ
		/// ・親クラスのコンストラクタを呼び出さないと動作しない
		/// ・Animatorコンポーネントを受け取る
		/// </summary>
		/// <param name="animator">Animatorコンポーネント</param>
		public FleeBossIconContentParameter(UnityEngine.Animator animator) : base (animator) {}

        //逃げ1Flg
        public bool Flee1Flg
        {
            get
            {
                return Animator.GetBool("Flee1Flg");
            }
            set
            {
                Animator.SetBool("Flee1Flg", value);
            }
        }

        //逃げ2Flg
        public bool Flee2Flg
        {
            get
            {
                return Animator.GetBool("Flee2Flg");
            }
            set
            {
                Animator.SetBool("Flee2Flg", value);
            }
        }
	}
}
