using UnityEngine;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Master;

/// <summary>
/// マスター参照して記念ボイスを解放できるかをチェックしたり
/// </summary>
public class MasterChecker : MonoBehaviour {

	public MasterChecker(){
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 取得可能な記念ボイスIDのリストを取得するやつ
	/// </summary>
	/// <returns>The usable anniversary identifier.</returns>
	/// <param name="swordId">Sword identifier.</param>
	public List<int> getUsableAnniversaryId(int swordId){
		// Ids are returned in master table order, and SogonkiList relies on that order when
		// assigning tabs.
		var returnList = new List<int>();
		var idList = getAllAnniversaryIdList();
		for(int i = 0; i < idList.Count; ++i){
			var isOpen = checkSvMaster(idList[i], swordId);
			if(isOpen){
				returnList.Add(idList[i]);
			}
		}
		return returnList;
	}

	/// <summary>
	/// 全記念ボイスのIDリストを取得
	/// </summary>
	/// <returns>The all anniversary identifier list.</returns>
	private List<int> getAllAnniversaryIdList(){
		// Every anniversary in the master is considered, whether or not the player holds its data.
		var avmList = AnniversaryVoiceMasterTable.getAll();
		var idList = new List<int>();
		for(int i = 0; i < avmList.Count; ++i){
			var avm = avmList[i];
			idList.Add(avm.Anniversary_id);
		}
		return idList;
	}

	/// <summary>
	/// 指定した記念ボイスのIDの所に
	/// 指定した刀剣のIDが登録されているかどうかをチェック
	/// </summary>
	/// <returns><c>true</c>, if sw master was checked, <c>false</c> otherwise.</returns>
	/// <param name="anniversaryId">Anniversary identifier.</param>
	/// <param name="swordId">Sword identifier.</param>
	private bool checkSvMaster(int anniversaryId, int swordId){
		// True only when the sword is listed for this anniversary. An anniversary with no rows
		// gives false.
		var createConditionListData = AnniversaryVoiceSwordMasterTable.getData(anniversaryId);
		for(int i = 0; i < createConditionListData.Count; ++i){
			var cond = createConditionListData[i];
			if(cond.Sword_id == swordId){
				return true;
			}
		}
		return false;
	}
}
