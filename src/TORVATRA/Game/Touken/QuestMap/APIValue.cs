/*
 * Carries a QuestMap payload as a subclass of APIParent.
 */
using UnityEngine;
using LitJson;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class APIValue : TORVATRA.Game.Touken.Common.APIParent
	{
		public QuestMap QuestMap;
	}
}
