/*
 * Computes the number of whole days from the current server time to one year after the player's
 * creation date, and stores it in firstAnniversaryDay.
 */
using System;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Common
{
    public class CalcElapsedDay : TORVATRAMonoBehaviour
    {
        public static int firstAnniversaryDay;

        /**
        * @brief 経過した日数を取得
        */
        public static void GetElapsedDay()
        {
            int end = 0;

            var PlayerData = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;

            string createAtData = PlayerData.createdPlayer;
            end = createAtData.IndexOf(" ");
            // Both timestamps are cut at their first space so only the date parts are parsed,
            // which means each string must contain a space.
            createAtData = createAtData.Remove(end, createAtData.Length - end);

            string nowAtData = SwordInfoSprite.mNowTime;
            end = nowAtData.IndexOf(" ");
            nowAtData = nowAtData.Remove(end, nowAtData.Length - end);

            DateTime createAt = DateTime.Parse(createAtData).AddYears(1);
            // TimeSpan.Days truncates to whole days, and the value turns negative once the
            // anniversary has passed; a creation date 300 days ago gives 65 in a 365-day year.
            firstAnniversaryDay = createAt.Subtract(DateTime.Parse(nowAtData)).Days;
        }
    }
}
