/*
 * Data classes for sally state. Sally holds one episode and field choice with its layer, history,
 * scenes and file info. SallyData pairs a normal Sally with an event Sally, the newest ids, and
 * the selections remembered from the previous visit.
 */
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Common;
using LitJson;

namespace TORVATRA.Game.Touken.Quest {
	#region 詳細データ

	public class Sally : APIParent {
		public int episode_id;
		public int field_id;
		public int layer_num;
		public int[] history;
		public string[] scene;
		public Info[] info;

		public class Info {
			public int type;
			public string[] file_name;
		}
	}
	#endregion

	public class SallyData : APIParent {
		public Sally sally;
		public Sally event_sally;
		public int NewestEpisodeId;
		public int NewestFieldId;
		public int NewestEventId;
		public int NewestEventFieldId;
		public bool IsPrev;
		public int Prev_SelectedEventId;
		public int Prev_SelectedEventAreaId;
		public int Prev_SelectedPartyId = 1;
		public int Prev_SelectedAreaId = 1;
		public int Prev_SelectedEraId = 1;
		public bool FirstShortCut = true;

		/// <summary>
		/// Only IsPrev, the party, area and era selections and FirstShortCut are reset; the event
		/// selection ids keep their values.
		/// </summary>
		private void OnEnable() {
			IsPrev = false;
			Prev_SelectedPartyId = 1;
			Prev_SelectedAreaId = 1;
			Prev_SelectedEraId = 1;
			FirstShortCut = true;
		}
	}
}
