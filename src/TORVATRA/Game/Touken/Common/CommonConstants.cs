namespace TORVATRA.Game.Touken.Common
{
    /// <summary>
    /// サーバーとやり取りするJSONのキー名。
    /// Each value is the key that the other screens write out in full for the same data (for example
    /// "party", "slot", "serial_id" and "hp_max" in QuestTopScriptManager and PartyHelper), so a
    /// response reads the same through either form.
    /// </summary>
    public class CommonConstants
    {
        // 部隊
        public const string JSON_ABBR_PARTY = "party";
        public const string JSON_ABBR_PARTYNO = "party_no";
        public const string JSON_ABBR_SLOT = "slot";
        public const string JSON_ABBR_STATUS = "status";
        public const string JSON_ABBR_FINISHEDAT = "finished_at";

        // 刀剣
        public const string JSON_ABBR_SWORD = "sword";
        public const string JSON_ABBR_SERIALID = "serial_id";
        public const string JSON_ABBR_SWORDID = "sword_id";
        public const string JSON_ABBR_HP = "hp";
        public const string JSON_ABBR_HP_MAX = "hp_max";
        public const string JSON_ABBR_EXP = "exp";
        public const string JSON_ABBR_SYMBOL = "symbol";
        public const string JSON_ABBR_FATIGUE = "fatigue";

        // 遠征
        /// <summary>The player's reached conquest, holding its field_id.</summary>
        public const string JSON_ABBR_CONQUEST = "conquest";
        /// <summary>Parties out on an expedition, keyed by party number, each with field_id and party_no.</summary>
        public const string JSON_ABBR_SUMMARY = "summary";
        public const string JSON_ABBR_FIELDID = "field_id";
        public const string JSON_ABBR_NOW = "now";

        // 報酬アイテム
        public const string JSON_ABBR_ITEM_TYPE = "item_type";
        public const string JSON_ABBR_ITEM_ID = "item_id";
    }
}
