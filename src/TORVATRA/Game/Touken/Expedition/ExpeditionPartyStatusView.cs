/*
 * Shows one party stat as a number and a fill meter. The matching PartyHelper total method is
 * found by name once in Awake and is called on each refresh.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Reflection;

using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.ViewHelper;
using TORVATRA.Game.Touken.Util;
using LitJson;

namespace TORVATRA.Game.Touken.Expedition
{
    public class ExpeditionPartyStatusView : TORVATRAMonoBehaviour
    {
        public string statusName;

        public Image meter;
        public Text num;

        private MethodInfo mInfo;

        void Awake()
        {
            // statusName must be set before Awake; the static method looked up is GetTotal
            // followed by that name, and GetMethod returns null when none exists.
            mInfo = typeof(PartyHelper).
                GetMethod("GetTotal" + statusName);
        }

        public void StatusSet(int partyNo, JsonData json)
        {
            // Soldier never calls a helper, so it always shows 0.
            int v = 0;
            if (statusName != "Soldier")
            {
                v = (int)mInfo.Invoke(null, new object[] { partyNo, json });
            }

            num.text = v.ToString();
            if (statusName != "Range")
            {
                // Fill is v over a cap of 999, or 99 for Range: v 500 fills about half the meter.
                meter.fillAmount = (float)v / 999;
            }
            else
            {
                meter.fillAmount = (float)v / 99;
            }
        }
    }
}
