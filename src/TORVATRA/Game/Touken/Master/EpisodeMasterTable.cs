/*
 * Looks up one episode row by id in the table stored under the EpisodeMaster type name. Load hands
 * "episode_master" to LoadFromAssetPath.
 */
using System.Collections.Generic;
using UniLinq;

using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Master
{
    public class EpisodeMasterTable : MasterTableBase<EpisodeMaster>
    {

        static readonly string FileName = "episode_master";

        /// <summary>
        /// エピソードごとに渡す
        /// </summary>
        /// <param name="episode_id"></param>
        /// <returns></returns>
        public static EpisodeMaster getData(int episode_id)
        {

            // Returns the first row whose id matches, in table order. First throws when the id is
            // absent.
            var Master = (from EpisodeMaster data in masters[typeof(EpisodeMaster).Name]
                          where data.Episode_id == episode_id
                          select data).ToList();

            return Master.First();
        }

        public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
        {
            LoadFromAssetPath(masterdataDic, FileName);
        }

    }
}
