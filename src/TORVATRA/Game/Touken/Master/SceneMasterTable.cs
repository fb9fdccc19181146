/*
 * Runs static queries over the SceneMaster rows under "SceneMaster" in the inherited masters
 * collection, all in stored order.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace TORVATRA.Game.Touken.Master
{
	public class SceneMasterTable : MasterTableBase<SceneMaster>
	{
		public SceneMasterTable ()
		{

		}
		private static readonly string FileName = "scene_master";

		// 現在のシーンではないよ(注意)
		public static SceneMaster getMaxSceneId()
		{
			// Returns the last row in stored order, which holds the largest Scene_id only if rows
			// are stored in ascending order; Last throws when there are no rows.
			return masters["SceneMaster"].Cast<SceneMaster>().ToList().Last();
		}
		
		public static int getMaxCount()
		{
			// Counts every row, including those with Scene_id 100 or more that getSceneMasterList
			// leaves out.
			return masters["SceneMaster"].Cast<SceneMaster>().ToList().Count();
		}
		
		public static SceneMaster getData(int scene_id)
		{
			return masters["SceneMaster"].Cast<SceneMaster>().Where(x => x.Scene_id == scene_id).ToList().First();
		}
		
		public static List<SceneMaster> getSceneMasterList()
		{
			// Keeps only ids below 100, so 99 is included and 100 is not.
			return masters["SceneMaster"].Cast<SceneMaster>().Where(x => x.Scene_id < 100 ).ToList();
		}
		
		public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
		{
			LoadFromAssetPath(masterdataDic,FileName);
		}
	}
}
