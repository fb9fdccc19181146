/*
 * Builds resource paths for sword voice clips from a six-digit zero-padded sword id folder, a
 * caller-given subfolder and a file name looked up in the voice master table.
 */
using UnityEngine;

using TORVATRA.Game.Touken.Master;

namespace TORVATRA.Game.Touken.Util
{
	public class VoicePathUtil
	{
		private const string SWORD_VOICE_PATH = "Touken/Sounds/Voices/";
		public const string BATTLE = "Battle";
		public const string SCENE = "Scene-";
		public const string DUTY = "Duty";
		public const string FORGE = "Forge";
		public const string RANK = "Rank";
		/// <summary>
		/// Unlike its neighbours this is a static field, not a const, so it can be reassigned at
		/// run time.
		/// </summary>
		public static string RANK_MASTER = "RankMaster";
        public const string ANNIVERSARY = "Anniversary";
        public const string ALBUM = "Album";
		public const string COMPOSITION = "Composition";
		public const string EXPENDITION = "Expendition";
        public const string EXPENDITIONRESULT = "ExpenditionResult";
		public const string FORMATION = "Formation";
		public const string HOME = "Home";
		public const string LOADING = "Loading";
		public const string MISSION = "Mission";
		public const string PRACTICE = "Practice";
		public const string PRODUCE = "Produce";
		public const string QUESTMAP = "QuestMap";
		public const string QUESTTOP = "QuestTop";
		public const string RECORD = "Record";
		public const string REPAIR = "Repair";
		public const string SHOP = "Shop";

		/// <summary>
		/// For base ids 107 or 112 with Symbol 1 the folder always uses Base_id, and the voice
		/// lookup uses it too unless category is 23, which keeps the sword's own id; every other
		/// sword uses swordID for both.
		/// </summary>
		public static string GetVoicePath (string v, int swordID, int category) {

            
			SwordMaster swordData = SwordMasterTable.getData(swordID);
			if (swordData.Base_id == 107 || swordData.Base_id == 112)
			{
				if (swordData.Symbol == 1)
				{
                    
                    if (category != 23)
                    {
                        swordID = swordData.Base_id;
                    }
					return GetVoicePathFromFileName(v, swordData.Base_id, VoiceMasterTable.getData(swordID, category).Filename);

				}

			}
			 return GetVoicePathFromFileName(v, swordID, VoiceMasterTable.getData(swordID, category).Filename);
		}
		public static string GetVoicePathFromFileName (string v, int swordId, string filename)
		{
			// Example: swordId 7, v "Home", filename "voice01" gives
			// "Touken/Sounds/Voices/000007/Home/voice01.mp3".
			return SWORD_VOICE_PATH + swordId.ToString("D6") + "/" + v + "/" + filename + ".mp3";
		}
	}
}
