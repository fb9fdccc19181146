/*
 * Gives static lookup of SwordCompositionMaster rows by Sword_id from the "SwordCompositionMaster"
 * entry of the inherited masters collection; Load passes "sword_composition_master" to
 * LoadFromAssetPath.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace TORVATRA.Game.Touken.Master
{
	public class SwordCompositionMasterTable : MasterTableBase<SwordCompositionMaster>
	{
		public SwordCompositionMasterTable ()
		{
			
		}

		private static readonly string FileName = "sword_composition_master";
		
		public static SwordCompositionMaster getData(int sword_id)
		{
			// The first match in stored order is returned; if none matches, First throws.
			return masters["SwordCompositionMaster"].Cast<SwordCompositionMaster>().Where(x => x.Sword_id == sword_id).ToList().First();
		}

		public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
		{
			LoadFromAssetPath(masterdataDic,FileName);
		}
	}
}
