namespace TORVATRA.Game.Touken.Conf
{
    /// <summary>
    /// 部隊の状態 (the party's "status" in server JSON: 0 not opened, 1 waiting, 2 on an expedition;
    /// see PartyStatusData and PartyHelper.getPartyBadStatus).
    /// </summary>
    public enum PARTY_STATUS
    {
        /// <summary>遠征中</summary>
        expedition = 2,
    }
}
