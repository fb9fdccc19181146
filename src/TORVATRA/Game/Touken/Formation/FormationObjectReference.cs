/*
 * Holds references to a GameObject, UI toggles and one button, with no logic; Unity serializes
 * these public fields, so they are set in the Inspector.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Formation
{
    public class FormationObjectReference : TORVATRAMonoBehaviour
    {
        public GameObject scriptObj;
        public Toggle selectItemBtn01;
        public Toggle selectSwordBtn01;
        public Toggle decisionBtn01;
        public Toggle selectItemBtn02;
        public Toggle equipmentBtn02;
        public Toggle selectEquipmentBtn02;
        /// <summary>
        /// The only Button here, so it raises onClick instead of onValueChanged.
        /// </summary>
        public Button selectEquipmentBtn03;
        public Toggle changeBtn02;
        public Toggle changeBtnSlot02;
    }
}
