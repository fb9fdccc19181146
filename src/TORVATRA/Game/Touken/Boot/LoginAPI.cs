/*
 * Data holders for the login response. LitJson maps its keys onto WorldData's public fields by
 * name, and LoginAPI keeps the result in its data field.
 */
using TORVATRA.Game.Touken.Boot;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace TORVATRA.Game.Touken.Boot
{
	/// <summary>
	/// LoginAPI
	/// </summary>
	public class LoginAPI : ScriptableObject
	{
		public WorldData data;
	}

	#region Login Data
	public class WorldData
	{
		public int client_ver;
		public bool is_ban;
		public bool is_regist;
		public string url;
		public Dictionary<string, World> world_list;

		public class World
		{
			public int world_id;
			public string world_name;
			public string url;
			public int value;
		}
		
	}
	#endregion
}
