/*
 * Holds the QuestMap_1 reference that QuestMapManager.Initialize1 reads from the tutorial
 * instance.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Tutorial
{
	public class TutorialBattle : TORVATRAMonoBehaviour
	{
	    public QuestMap_1 questMap_1;
	}
}
