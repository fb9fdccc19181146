/*
 * Exposes the composition animator's triggers as write-only float properties. Each setter ignores
 * the value it is given and fires the trigger of the same name on the Animator passed to the
 * constructor.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Compositon.AnimatorParameter {
	/// <summary>
	/// Compositonアニメータのパラメータ詰め込みクラス
	/// </summary>
	internal sealed class CompositonParameter : TORVATRA.Game.Touken.Common.TORVATRAStateMachineParameter {

		/// <summary>
		/// コンストラクタ
		/// ・親クラスのコンストラクタを呼び出さないと動作しない
		/// ・Animatorコンポーネントを受け取る
		/// </summary>
		/// <param name="animator">Animatorコンポーネント</param>
		public CompositonParameter(UnityEngine.Animator animator) : base (animator) {}

        //成功
        public float Success {
            set {
                // Assigning any number, for example Success = 0f, fires the trigger. There is no
                // getter, so the property cannot be read.
                Animator.SetTrigger("Success");
            }
        }

        //失敗
        public float Lose {
            set {
                Animator.SetTrigger("Lose");
            }
        }

        //会心
        public float GreatSuccess {
            set {
                Animator.SetTrigger("GreatSuccess");
            }
        }

        /// <summary>
        /// Start1 through Start5 follow the same pattern, each firing its own trigger. Each string
        /// must match a trigger parameter name in the controller exactly.
        /// </summary>
        public float Start1
        {
            set
            {
                Animator.SetTrigger("Start1");
            }
        }

        public float Start2
        {
            set
            {
                Animator.SetTrigger("Start2");
            }
        }

        public float Start3
        {
            set
            {
                Animator.SetTrigger("Start3");
            }
        }

        public float Start4
        {
            set
            {
                Animator.SetTrigger("Start4");
            }
        }

        public float Start5
        {
            set
            {
                Animator.SetTrigger("Start5");
            }
        }
    }
}
