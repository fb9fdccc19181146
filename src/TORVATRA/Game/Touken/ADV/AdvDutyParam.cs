/*
 * Turns on one panel from DutyTypePanels, using the duty type directly as the list index.
 */
using UnityEngine;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.ADV
{
    public class AdvDutyParam : TORVATRAMonoBehaviour
    {
        public List<GameObject> DutyTypePanels;

        public void SetDutyTypePanel(int DutyType)
        {
            // DutyType must be between 0 and Count-1 or the List indexer throws. Other panels are
            // not switched off, so panels turned on earlier stay visible.
            DutyTypePanels[DutyType].SetActive(true);
        }
    }
}
