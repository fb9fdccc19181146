/*
 * Holds inspector references to four objects tied to raised attack, leader, maneuver and force;
 * the class declares no methods, so other scripts show or fill them.
 */
namespace TORVATRA.Game.Touken.Composition
{
    using TORVATRA.Game.Touken.Common;
    using LitJson;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    //編成画面からキャラが編成されたあとの処理
    public class SetChar : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
    {
        //-------------------------------------------------//
        public GameObject AttackUp;
        public GameObject LeaderUp;
        public GameObject ManeuverUp;
        public GameObject ForceUp;
        //----------------------------------------------//
    }
}
