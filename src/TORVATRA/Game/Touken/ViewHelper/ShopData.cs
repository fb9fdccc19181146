/*
 * Shared integer codes for the shop: five category values and three types of notice-close flag.
 * They are kept as plain constants so that every shop screen uses the same numbers.
 */
namespace TORVATRA.Game.Touken.ViewHelper
{
    /// <summary>
    /// ショップの共有データ
    /// </summary>
    public class ShopData
    {
        /// <summary>
        /// カテゴリ
        /// </summary>
        public const int CATEGORY_RESOURCE = 1;
        public const int CATEGORY_VOTIVEPICTURES = 2;
        public const int CATEGORY_EXTENSION = 3;
        public const int CATEGORY_SALE = 4;
        public const int CATEGORY_ITEM = 5;

        /// <summary>
        /// defaultconfigに保存するための
        /// お知らせ表示を閉じたフラグのタイプ
        /// </summary>
        public const int TYPE_NONE = 0;
        public const int TYPE_FIRST = 1;
        public const int TYPE_DAILY = 2;
    }
}
