/*
 * Builds the quest result display from a prefab under a position object and links it both ways
 * with the battle script. InstantiateResult spawns the copy and stores it both in the battle
 * script and here. It then points the copy's result manager back to this object, sets the
 * animator's waiting flag and resets the toggle through Initialize.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Practice;

namespace TORVATRA.Game.Touken.QuestResult
{
    public class QuestResult : MonoBehaviour
    {

		public GameObject battleResultPOS;
		public GameObject QuestResultPrefab;					//演習などの結果プレハブ
		private GameObject ResultPrefab;
		public GameObject battleScriptObj;						//戦闘スクリプトがアタッチされているオブジェクト
        public GameObject mToggleObj;
        public bool isFinish;
	    public bool hasNextSquare;
        public bool deadlyFlag;
        public GameObject BackLayerObj;                         // 前のシノビレイヤー

		public PracticeBattleBefore practiceBattle;

		public void Initialize()
		{
			mToggleObj.GetComponent<Toggle>().interactable =  true;
			// Only listeners added from script are removed; any set up in the Inspector stay.
			mToggleObj.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
		}
		
		public GameObject InstantiateResult()
		{
		    var resultPrefab = InstantiatePrefabToObject(QuestResultPrefab, battleResultPOS);

		    battleScriptObj.GetComponent<BattleScript>().BattleResult = resultPrefab;
			ResultPrefab = resultPrefab;

		    battleScriptObj.GetComponent<BattleScript>().QuestResultScript = resultPrefab.GetComponent<QuestResultScriptManager>();
			resultPrefab.GetComponent<QuestResultScriptManager>().questResult = this;

			resultPrefab.GetComponent<Animator>().SetBool("ResultWaitingFlg",true);
			Initialize();
			return resultPrefab;
		}
		
		private GameObject InstantiatePrefabToObject(GameObject prefab,GameObject targetObject){
            // The copy is placed at the prefab's own position and rotation. Because it is then
            // reparented with worldPositionStays false, those values become its local ones under
            // targetObject.
            GameObject instantiatedPrefabItem = (GameObject)GameObject.Instantiate (prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;

			Vector3 tmpScale = instantiatedPrefabItem.transform.localScale;

			instantiatedPrefabItem.transform.SetParent(targetObject.transform,false);

		    // Reapplies the scale that was read before reparenting.
		    instantiatedPrefabItem.transform.localScale = tmpScale;
			
			return instantiatedPrefabItem;
		}
    }
}
