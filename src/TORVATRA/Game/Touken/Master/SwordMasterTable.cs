/*
 * Looks up sword master rows stored under the SwordMaster type name, picks a random id from rows
 * with Sword_id below 10000, and compares two rows by Base_id or checks one row's Symbol. Load
 * must have filled masters before any lookup.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace TORVATRA.Game.Touken.Master
{

	public class SwordMasterTable : MasterTableBase<SwordMaster>
	{
		private static readonly string FileName = "sword_master";
		/// <summary>
		/// First throws InvalidOperationException when no row has this id, so every method below
		/// that calls this throws too.
		/// </summary>
		public static SwordMaster getData(int sword_id)
		{
			return masters[typeof(SwordMaster).Name].Cast<SwordMaster>().ToList().Where(x => x.Sword_id == sword_id).ToList().First();
		}
		public static SwordMaster[] getPlayerSword()
		{
			return masters[typeof(SwordMaster).Name].Cast<SwordMaster>().Where(x => x.Sword_id < 10000).ToArray();
		}
		/// <summary>
		/// Draws from getPlayerSword, so only ids below 10000 can come back.
		/// </summary>
		public static int getRandomSwordId()
		{
			SwordMaster[] arrays = getPlayerSword();
			return Shuffle<SwordMaster>(arrays).Sword_id;
		}
		public static T Shuffle<T>(T[] array)
		{
			int index = UnityEngine.Random.Range(0, array.Count());	//整数版は最大値を含まない
			return array[index];
		}
		public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
		{
			SwordMasterTable.LoadFromAssetPath(masterdataDic, FileName);
		}

		public static bool IsSameBaseId(int sword_id1, int sword_id2)
		{
			return getData(sword_id1).Base_id == getData(sword_id2).Base_id;
		}
		public static bool IsSameBaseId(string sword_id1, string sword_id2)
		{
			// int.Parse throws FormatException on text that isn't a whole number.
			int sword_id_1 = int.Parse(sword_id1);
			int sword_id_2 = int.Parse(sword_id2);
			return getData(sword_id_1).Base_id == getData(sword_id_2).Base_id;
		}
		public static bool IsKiwame(int sword_id)
		{
			int symbol_id = 2;
			return getData(sword_id).Symbol == symbol_id;
		}
	}
}
