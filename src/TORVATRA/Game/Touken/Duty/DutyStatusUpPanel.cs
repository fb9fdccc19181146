/*
 * Holds the increase text, plus mark and max marker for each stat row of one result slot;
 * DutyStatusUpPanelManager indexes all three arrays by mMax's length.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Formation;

/*!
	@brief		遠征ステータス
	
	@date		2014/01/08
	@version	1.0
*/
namespace TORVATRA.Game.Touken.Duty
{
public class DutyStatusUpPanel : TORVATRAMonoBehaviour {
	
	public Text[] mUpStatus;
	public Text[] mPlus;
	public GameObject[] mMax;
	
}
}
