/*
 * Hides its own GameObject and sets the "Dice" bool on the Animator that QuestMapObject must
 * carry.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.QuestResult;

namespace TORVATRA.Game.Touken.Quest {
	public class Kebiishi : TORVATRAMonoBehaviour {

		public GameObject QuestMapObject;
		public GameObject TutorialNavi;

		public void SetActiveStatus(){
			gameObject.SetActive(false);
			QuestMapObject.GetComponent<Animator>().SetBool("Dice" , true);
		}
	}
}
