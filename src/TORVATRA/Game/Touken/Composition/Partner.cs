/*
 * Holds inspector references for a partner entry: one select button and, for each of attack,
 * leader, maneuver and force, three objects named Now, Up and Max; the class has no methods, so
 * other scripts set their contents.
 */
namespace TORVATRA.Game.Touken.Composition
{
    using TORVATRA.Game.Touken.Common;
    using TORVATRA.Game.Touken.Conf;
    using TORVATRA.Game.Touken.Produce;
    using TORVATRA.Game.Touken.Util;
    using LitJson;
    using UnityEngine;
    using UnityEngine.UI;

    public class Partner : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
    {
        //--------------------------------------------------//
        public GameObject SelectButton;
        public GameObject NowAttack;
        public GameObject UpAttack;
        public GameObject MaxAttack;

        public GameObject NowLeader;
        public GameObject UpLeader;
        public GameObject MaxLeader;

        public GameObject NowManeuver;
        public GameObject UpManeuver;
        public GameObject MaxManeuver;

        public GameObject NowForce;
        public GameObject UpForce;
        public GameObject MaxForce;
        //----------------------------------------------------//
    }
}
