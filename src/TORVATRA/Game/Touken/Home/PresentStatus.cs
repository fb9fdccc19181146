/*
 * Turns one present record, a string-keyed dictionary, into the icon, "name ×count" label, message
 * and expiry text the present list shows. It stores them on this component and returns itself. A
 * null record clears all four fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Home
{
	public class PresentStatus : TORVATRAMonoBehaviour
	{
		public Sprite icon = null;
		public string name = null;
		public string message = null;
		public string timeLimt = null;

		/// <summary>
		/// プレゼントステータスをセットする
		/// </summary>
		/// <param name="present">プレゼント内容</param>
		/// <returns>プレゼントステータスクラス</returns>
		public PresentStatus SetPresentStatus(Dictionary<string, object> present)
		{
			if (present == null)
			{
				icon = null;
				name = null;
				message = null;
				timeLimt = null;
			}
			else
			{
				var itemType = int.Parse(present["item_type"].ToString());
				var itemId = int.Parse(present["item_id"].ToString());

				icon = gameObject.GetComponent<CommonItemManager>().getPresentItemSprite(itemId, itemType);
				name = present["name"].ToString() + "  ×" + present["item_num"].ToString();
				message = present["message"].ToString();
				// Expiry is created_at plus 30 days, formatted with Japanese year, month and day
				// units. DateTime.Parse throws if the value is not a parseable date.
				timeLimt = "受取期限： " + DateTime.Parse(present["created_at"].ToString()).AddDays(30).ToString("yyyy年MM月dd日 HH:mm:ss");
			}

			return this;
		}
	}
}
