/*
 * Wraps the World Animator's parameters: two bools, CapacityCrowd and Moving, with getters and
 * setters, and four triggers, Ready, Select, FailEntry and Loaded, exposed as setter-only float
 * properties.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.World.AnimatorParameter
{
    /// <summary>
    /// アニメーター用のパラメータ
    /// 管理の都合上internalでとりあえず定義
    /// </summary>
    internal sealed class WorldParameter : TORVATRAStateMachineParameter
    {
        // トリガー化けしたパラメータ
        public float Ready { set { Animator.SetTrigger("Ready"); } }
        public bool CapacityCrowd
        {
            get { return Animator.GetBool("CapacityCrowd"); }
            set { Animator.SetBool("CapacityCrowd", value); }
        }
        /// <summary>
        /// Assigning any float fires the trigger and the value is ignored; with no getter, a
        /// trigger cannot be read back through this class.
        /// </summary>
        public float Select { set { Animator.SetTrigger("Select"); } }
        public bool Moving
        {
            get { return Animator.GetBool("Moving"); }
            set { Animator.SetBool("Moving", value); }
        }
        public float FailEntry { set { Animator.SetTrigger("FailEntry"); } }
        public float Loaded { set { Animator.SetTrigger("Loaded"); } }

        public WorldParameter(Animator animator) : base(animator)
        { }
    }
}
