/*
 * Reads voice master rows stored under the VoiceMaster type name, returning the first row for a
 * sword id, optionally narrowed by Voice_category; Load must fill the table first.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace TORVATRA.Game.Touken.Master
{

	public class VoiceMasterTable : MasterTableBase<VoiceMaster>
	{
		private static readonly string FileName = "voice_master";
		public static VoiceMaster getData(int sword_id)
		{
			return masters[typeof(VoiceMaster).Name].Cast<VoiceMaster>().ToList().Where(x => x.Sword_id == sword_id).ToList().First();
		}
		/// <summary>
		/// Throws InvalidOperationException when no row matches both values.
		/// </summary>
		public static VoiceMaster getData(int sword_id, int category_id)
		{
			return masters[typeof(VoiceMaster).Name].Cast<VoiceMaster>().ToList().Where(x => x.Sword_id == sword_id && x.Voice_category == category_id).ToList().First();
		}

		public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
		{
			VoiceMasterTable.LoadFromAssetPath(masterdataDic, FileName);
		}
	}
}
