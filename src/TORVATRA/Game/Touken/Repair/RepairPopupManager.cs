/*
 * Handles the help popup: spends a help item on the slot chosen by selectedSlotNo and closes the
 * popup.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Repair
{
    public class RepairPopupManager : MonoBehaviour
    {

        public int selectedSlotNo = 0;

        public RepairSlotManager slotScript1;
        public RepairSlotManager slotScript2;
        public RepairSlotManager slotScript3;
        public RepairSlotManager slotScript4;

        public void UseHelpBillToSelectSlot()
        {
            // 0 means no slot is selected; otherwise selectedSlotNo must be 1 to 4 to match a
            // slotScript field.
            if (selectedSlotNo != 0)
            {
                // The field is found by name ("slotScript" + number), so renaming those fields
                // breaks this lookup.
                var slot = this.GetType().GetField("slotScript" + selectedSlotNo).GetValue(this) as RepairSlotManager;
                slot.UseBill();
            }
        }

        public void closePopup()
        {
            gameObject.SetActive(false);
            // Clears any back-key handler once the popup is hidden.
            TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
        }

    }
}
