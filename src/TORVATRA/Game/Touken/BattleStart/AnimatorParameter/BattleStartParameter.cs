/*
 * Wraps four battle-start Animator bools as properties, each a direct GetBool or SetBool call by
 * parameter name.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.BattleStart.AnimatorParameter
{
    sealed class BattleStartParameter : TORVATRAStateMachineParameter
    {
        public bool AdvFlg
        {
            get => Animator.GetBool("AdvFlg");
            set { Animator.SetBool("AdvFlg", value); }
        }

        public bool DisaFlg
        {
            get => Animator.GetBool("DisaFlg");
            set { Animator.SetBool("DisaFlg", value); }
        }

        /// <summary>
        /// Same parameter name as BattleParameter.BattleStartFlg; the two see one value only if
        /// they wrap the same Animator.
        /// </summary>
        public bool BattleStartFlg
        {
            get => Animator.GetBool("BattleStartFlg");
            set { Animator.SetBool("BattleStartFlg", value); }
        }

        // SelfDestroyFlg
        public bool SelfDestroyFlg
        {
            get => Animator.GetBool("SelfDestroyFlg");
            set { Animator.SetBool("SelfDestroyFlg", value); }
        }

        public BattleStartParameter(Animator animator) : base(animator)
        {
        }
    }
}
