/*
 * ScriptableObject holding battle JSON text, a test JSON string and flags for the kind of battle.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Battle.Conf
{
	public class BattleConf : ScriptableObject
	{
		public string battleJsonString;
		public bool isNormalBattle;
		public bool isPractice = false;
		public bool isTutorial = false;
		public bool hasNext = false;
		public string testBattleJsonString;

	}
}
