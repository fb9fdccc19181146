/*
 * Gives static lookup of MissionRewardMaster rows stored under that class name in the inherited
 * masters collection; Load passes the asset dictionary and "mission_reward_master" to
 * LoadFromAssetPath.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace TORVATRA.Game.Touken.Master
{
	public class MissionRewardMasterTable : MasterTableBase<MissionRewardMaster>
	{
		public MissionRewardMasterTable ()
		{

		}
		private static readonly string FileName = "mission_reward_master";
		
		public static MissionRewardMaster getData(int mission_id)
		{
			// Returns the first match in stored order; First throws if no row has this Mission_id.
			return masters["MissionRewardMaster"].Cast<MissionRewardMaster>().Where(x => x.Mission_id == mission_id).ToList().First();
		}
		
		public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
		{
			LoadFromAssetPath(masterdataDic,FileName);
		}
	}
}
