namespace TORVATRA.Game.Touken.ViewHelper
{
    /// <summary>
    /// 負傷度 (PartyHelper.getInjury: 0 none, 1 light, 2 half, 3 heavy, 4 broken).
    /// </summary>
    public enum PartyInjury
    {
        /// <summary>
        /// 中傷。From this level up the other screens count a sword as injured and show its damaged
        /// picture (MemberStatus.isInjury, SwordInfoSprite, FormationParty).
        /// </summary>
        Burned = 2,
    }
}
