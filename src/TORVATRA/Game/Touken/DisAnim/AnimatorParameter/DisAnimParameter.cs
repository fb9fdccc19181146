/*
 * Exposes the DisAnim animator's four triggers, Idle, DisAnim, Select and Cancel, as write-only
 * float properties. Any assignment fires the trigger of that name, and the value itself is
 * ignored.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.DisAnim.AnimatorParameter {
	/// <summary>
	/// DisAnimアニメータのパラメータ詰め込みクラス
	/// </summary>
	internal sealed class DisAnimParameter : TORVATRA.Game.Touken.Common.TORVATRAStateMachineParameter {

		/// <summary>
		/// コンストラクタ
		/// ・親クラスのコンストラクタを呼び出さないと動作しない
		/// ・Animatorコンポーネントを受け取る
		/// </summary>
		/// <param name="animator">Animatorコンポーネント</param>
		public DisAnimParameter(UnityEngine.Animator animator) : base (animator) {}

        /// <summary>
        /// A fired trigger stays set in the Animator until a transition consumes it or it is reset.
        /// </summary>
        public float Idle {
            set {
                Animator.SetTrigger("Idle");
            }
        }

        public float DisAnim {
            set {
                Animator.SetTrigger("DisAnim");
            }
        }

        public float Select {
            set {
                Animator.SetTrigger("Select");
            }
        }

        public float Cancel {
            set {
                Animator.SetTrigger("Cancel");
            }
        }
    }
}
