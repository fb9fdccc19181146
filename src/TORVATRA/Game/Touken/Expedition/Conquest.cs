/*
 * Expedition data holders. Conquest records a party, field and finish time, and EpisodeData holds
 * a static conquest id and field id. Three assets track which of four expeditions started, a
 * cancellation with its JSON, and a finished party.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Expedition
{
	public class Conquest : APIParent
	{
		public int party_no;
		public int field_id;
        public string finished_at;
	}

	public static class EpisodeData
	{
		/// <summary>
		/// Static fields, so the values persist across scenes until set again; the properties only
		/// get and set them.
		/// </summary>
		private static int conquest_id;
		private static int field_id;

		public static int Conquest_id {
			get {
				return conquest_id;
			}

			set {
				conquest_id = value;
			}
		}

		public static int Field_id {
			get {
				return field_id;
			}

			set {
				field_id = value;
			}
		}
	}

    public class ConquestData : ScriptableObject
    {
        public Conquest[] conquest;
        public bool conquest1Started;
        public bool conquest2Started;
        public bool conquest3Started;
        public bool conquest4Started;
    }

    public class ConquestCanceledData : ScriptableObject
    {
        public int canceled_party_no;
        public bool canceled;

        //export用データ
        public string canceledJsonData;
        /// <summary>
        /// Kept beside canceledJsonData as the second string of the export data.
        /// </summary>
        public string beforeJsonData;
    }

    public class ConquestFinishedData : ScriptableObject
    {
        public int finished_party_no;
        public bool completed;
    }
}
