using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アルバムの相呼応記念語り用クラス
/// </summary>
public class SogonkiList : MonoBehaviour {
	public List<SogonkiListParts> partsList = new List<SogonkiListParts>();

	public SogonkiList(){
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// データをセットしたり
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="swordId">Sword identifier.</param>
	public void setData(AnniversaryVoiceListData data, int swordId){
		// Every tab is hidden first, so tabs left over from a previous sword don't stay visible.
		allPartsReset();
		var mc = new MasterChecker();
		var usableList = mc.getUsableAnniversaryId(swordId);
		for(int i = 0; i < usableList.Count; ++i){
			// Usable ids beyond the number of tabs are not shown.
			if(i < partsList.Count){
				// This throws if the player data lacks an id that the master lists.
				var avd = data.getData(usableList[i]);
				var parts = partsList[i];
				parts.gameObject.SetActive(true);
				parts.setData(avd, swordId);
			}
		}
	}

	private void allPartsReset(){
		var partsNum = partsList.Count;
		for(int i = 0; i < partsNum; ++i){
			var parts = partsList[i];
			parts.gameObject.SetActive(false);
		}
	}
}
