namespace TORVATRA.Game.Touken.Common
{
    /// <summary>
    /// ページ番号表示の設定 (SwordScrollList.SetDispPageNo)
    /// </summary>
    public enum ScrollListEnum
    {
        /// <summary>
        /// page_center: the page shown in the middle of the five page labels once the window
        /// moves, the 3 that every other page list passes.
        /// </summary>
        LIMIT = 3,
    }
}
