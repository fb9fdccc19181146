/*
 * Runs static queries over SwordLevelMaster rows under "SwordLevelMaster" in the inherited masters
 * collection, matching on Sword_level and Type together.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace TORVATRA.Game.Touken.Master
{
	public class SwordLevelMasterTable : MasterTableBase<SwordLevelMaster>
	{
		public SwordLevelMasterTable ()
		{
			
		}

		private static readonly string FileName = "sword_level_master";
		
		public static SwordLevelMaster getData(int sword_level,int type)
		{
			return masters["SwordLevelMaster"].Cast<SwordLevelMaster>().Where(x => x.Sword_level == sword_level && x.Type == type).ToList().First();
		}

		public static int getMaxLevel()
		{
			// Takes Sword_level from the last stored row whatever its Type, so the result is the
			// maximum only when the rows end with the highest level.
			return masters["SwordLevelMaster"].Cast<SwordLevelMaster>().ToList().Last().Sword_level;
		}

		public static int getExp(int sword_level,int type)
		{
			// Uses the same match as getData but returns only Sword_exp; for example, (5, 1)
			// returns the Sword_exp of the first row with level 5 and type 1, and throws if no
			// such row exists.
			return masters["SwordLevelMaster"].Cast<SwordLevelMaster>().ToList().Where(x => x.Sword_level == sword_level && x.Type == type).First().Sword_exp;
		}

		public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
		{
			LoadFromAssetPath(masterdataDic,FileName);
		}
	}
}
