/*
 * Gives static lookup over the MissionConditionMaster rows held under that class name in the
 * inherited masters collection; Load passes the asset dictionary and this table's file name to
 * LoadFromAssetPath.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace TORVATRA.Game.Touken.Master
{
	public class MissionConditionMasterTable : MasterTableBase<MissionConditionMaster>
	{
		public MissionConditionMasterTable ()
		{

		}
		private static readonly string FileName = "mission_condition_master";
		
		public static MissionConditionMaster getData(int mission_id)
		{
			// Returns the first matching row in stored order; LINQ's First throws
			// InvalidOperationException when no row matches.
			return masters["MissionConditionMaster"].Cast<MissionConditionMaster>().Where(x => x.Mission_id == mission_id).ToList().First();
		}
		
		public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
		{
			LoadFromAssetPath(masterdataDic,FileName);
		}
	}
}
