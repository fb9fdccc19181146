/*
 * ScriptableObject asset holding the practice data and the chosen offer, which the practice
 * classes read through mPracticeData.
 */
using UnityEngine;
using static TORVATRA.Game.Touken.API.Practice;

namespace TORVATRA.Game.Touken.API
{
	/// <summary>
	/// 演練データ設定クラス
	/// </summary>
	public class PracticeData : ScriptableObject
	{
		public cPractice Practice;
		public cOffer Offer;

	}
}
