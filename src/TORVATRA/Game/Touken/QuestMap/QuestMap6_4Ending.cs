/*
 * Hands control back to the quest map when the navi leaves: LeaveFox calls FinishFoxAction on the
 * QuestMapScript attached to QuestMapObj.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class QuestMap6_4Ending : TORVATRAMonoBehaviour
	{
		public GameObject TutorialNavi;

		/// <summary>
		/// Map Object
		/// </summary>
		public GameObject QuestMapObj;

		/// <summary>
		/// Leave Navi
		/// </summary>
		public void LeaveFox()
		{
			// QuestMapObj must carry a QuestMapScript component for this call to reach the map.
			QuestMapObj.GetComponent<QuestMapScript>().FinishFoxAction();
		} 
	}
}
