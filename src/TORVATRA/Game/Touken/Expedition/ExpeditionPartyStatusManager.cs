/*
 * Passes one party's JSON to the nine stat views of the party panel, and each view works out and
 * draws its own figure from it.
 */
using UnityEngine;


using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.ViewHelper;
using TORVATRA.Game.Touken.Util;
using LitJson;

namespace TORVATRA.Game.Touken.Expedition
{
    public class ExpeditionPartyStatusManager : TORVATRAMonoBehaviour
    {
        public ExpeditionPartyStatusView HpStatus;
        public ExpeditionPartyStatusView AtkStatus;
        public ExpeditionPartyStatusView MobileStatus;
        public ExpeditionPartyStatusView BackStatus;
        public ExpeditionPartyStatusView RangeStatus;
        public ExpeditionPartyStatusView LoyaltiesStatus;
        public ExpeditionPartyStatusView ScoutStatus;
        public ExpeditionPartyStatusView HideStatus;
        public ExpeditionPartyStatusView SoldierStatus;

        /// <summary>
        /// Every view gets the same partyNo and json; which stat a view shows is decided by its own
        /// statusName.
        /// </summary>
        public void SetPartyParam(int partyNo, JsonData json)
        {
            HpStatus.StatusSet(partyNo, json);
            AtkStatus.StatusSet(partyNo, json);
            MobileStatus.StatusSet(partyNo, json);
            BackStatus.StatusSet(partyNo, json);
            RangeStatus.StatusSet(partyNo, json);
            LoyaltiesStatus.StatusSet(partyNo, json);
            ScoutStatus.StatusSet(partyNo, json);
            HideStatus.StatusSet(partyNo, json);
            SoldierStatus.StatusSet(partyNo, json);
        }
    }
}
