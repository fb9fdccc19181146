/*
 * Holds inspector references for a composition node: two select buttons, leave and return buttons,
 * two status objects and a character node; it has no methods, so other scripts drive them.
 */
namespace TORVATRA.Game.Touken.Composition
{
    using TORVATRA.Game.Touken.Common;
    using TORVATRA.Game.Touken.Conf;
    using LitJson;
    using UnityEngine;
    using UnityEngine.UI;

    public class NodeContent : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
    {
        //-----------------------------------------------------------//
        public GameObject SelectButton;
        public GameObject SelectButton2;
        public GameObject LeaveButton;
        public GameObject ReturnButton;
        public GameObject Status1;
        public GameObject Status2;
        public GameObject CharaNode;
        //---------------------------------------------------//
    }
}
