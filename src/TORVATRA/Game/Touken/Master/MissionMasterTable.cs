/*
 * Runs static queries over the MissionMaster rows stored under "MissionMaster" in the inherited
 * masters collection: one lookup by id and three filters by Mission_category, each building a new
 * list on every call.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace TORVATRA.Game.Touken.Master
{
	public class MissionMasterTable : MasterTableBase<MissionMaster>
	{
		public MissionMasterTable ()
		{

		}
		private static readonly string FileName = "mission_master";
		
		/// <summary>
		/// First throws when no row has this Mission_id.
		/// </summary>
		public static MissionMaster getData(int mission_id)
		{
			return masters["MissionMaster"].Cast<MissionMaster>().Where(x => x.Mission_id == mission_id).ToList().First();
		}

		/// <summary>
		/// Returns rows whose Mission_category is 2; getMainData uses 1 and getManthlyData uses 4.
		/// Each returns an empty list when nothing matches.
		/// </summary>
		public static List<MissionMaster> getDairyData()
		{
			return masters["MissionMaster"].Cast<MissionMaster>().Where(x => x.Mission_category == 2).ToList();
		}
		
		public static List<MissionMaster> getMainData()
		{
			return masters["MissionMaster"].Cast<MissionMaster>().Where(x => x.Mission_category == 1).ToList();
		}
		
		public static List<MissionMaster> getManthlyData()
		{
			return masters["MissionMaster"].Cast<MissionMaster>().Where(x => x.Mission_category == 4).ToList();
		}
		
		public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
		{
			LoadFromAssetPath(masterdataDic,FileName);
		}
	}
}
