/*
 * Static storage for the chosen episode id, field id and powerful status string, shared by every
 * scene in the process until overwritten; the ints start at 0 and the string starts empty.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Quest
{
	public static class EpisodeData
	{
		//プロパティ
		static int episode_id = 0;
		static int field_id = 0;
		static string powerful_status = string.Empty;
		
		//////////////////////
		//プロパティ アクセサ
		//////////////////////
		public static int Episode_id
		{
			set
			{
				episode_id = value;
			}
			get
			{
				return episode_id;
			}
		}
		
		public static int Field_id
		{
			set
			{
				field_id = value;
			}
			get
			{
				return field_id;
			}
		}
		
		//敵編成変化ステータスの保持
		public static string Powerful_status
		{
			set
			{
				powerful_status = value;
			}
			get
			{
				return powerful_status;
			}
		}
	}
}
