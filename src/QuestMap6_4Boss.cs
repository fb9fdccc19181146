using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap;
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine;

/// <summary>
/// Boss-stage variant; delegates the narrator exit to QuestMapScript.
/// </summary>
public class QuestMap6_4Boss : TORVATRAMonoBehaviour
{
	/// <summary>
	/// Map Object
	/// </summary>
	public GameObject QuestMapObj;

	/// <summary>
	/// Leave Navi
	/// </summary>
	public void LeaveFox()
	{
		// QuestMapObj must carry a QuestMapScript.
		QuestMapObj.GetComponent<QuestMapScript>().FinishFoxAction();
	} 
}
