/*
 * Tells the battle whether it belongs to the tutorial. Initialize1 marks the battle config as a
 * tutorial only when CheckTutorial has an instance, and then takes that instance's QuestMap_1 so
 * getIsPlayingTutorial can report its flag.
 */
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Quest;
using UnityEngine;

namespace TORVATRA.Game.Touken.Tutorial
{
	public class QuestMapManager : TORVATRAMonoBehaviour
	{
	    public QuestMap_1 questMapManager;
		public BattleScript battleScript;
		void OnEnable()
		{
		}

		public void Initialize1()
		{
			if(this.GetComponent<CheckTutorial>().instance != null) {
				this.questMapManager = this.GetComponent<CheckTutorial>().instance.GetComponent<TutorialBattle>().questMap_1;
				battleScript.BattleConf.isTutorial = true;
			} else {
				battleScript.BattleConf.isTutorial = false;
			}
		}

		public bool getIsPlayingTutorial()
        {
			// questMapManager is set only if Initialize1 found a tutorial instance or the field
			// was assigned in the inspector.
			return questMapManager.isPlayingTutorial;
		}
	}
}
