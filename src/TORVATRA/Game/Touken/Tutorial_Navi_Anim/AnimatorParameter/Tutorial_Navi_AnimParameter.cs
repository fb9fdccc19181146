/*
 * Wraps the navigator Animator's three bools, NaviOutFlg, NaviFadeFlg and NaviJumpOut, as
 * read-write properties. Each accessor passes its own string to GetBool or SetBool, so each string
 * must match the controller's parameter name.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Tutorial_Navi_Anim.AnimatorParameter
{
    internal sealed class Tutorial_Navi_AnimParameter : TORVATRAStateMachineParameter
    {
        public bool NaviOutFlg
        {
            get { return Animator.GetBool("NaviOutFlg"); }
            set { Animator.SetBool("NaviOutFlg", value); }
        }

        public bool NaviFadeFlg
        {
            get { return Animator.GetBool("NaviFadeFlg"); }
            set { Animator.SetBool("NaviFadeFlg", value); }
        }

        public bool NaviJumpOut
        {
            get { return Animator.GetBool("NaviJumpOut"); }
            set { Animator.SetBool("NaviJumpOut", value); }
        }

        public Tutorial_Navi_AnimParameter(Animator animator) : base(animator)
        { }
    }
}
