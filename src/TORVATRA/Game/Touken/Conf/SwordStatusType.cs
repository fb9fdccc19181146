namespace TORVATRA.Game.Touken.Conf
{
    /// <summary>
    /// 刀剣の状態 (the sword's "status" in server JSON, 0 being normal).
    /// A sword in either state below is kept off the repair list even when its hp is below hp_max;
    /// the other screens read 1 as under repair and 2 as away (PartyHelper, SwordInfoSprite).
    /// </summary>
    public enum SwordStatusType
    {
        Fatigue = 1,
        Wound = 2,
    }
}
