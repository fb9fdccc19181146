using UnityEngine;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;

/// <summary>
/// アルバムの文箱タブ用クラス
/// </summary>
public class LetterList : MonoBehaviour {
	public List<LetterListParts> partsList = new List<LetterListParts>();

	public LetterList(){
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 文箱情報をセット
	/// </summary>
	/// <param name="swordID">Sword I.</param>
	/// <param name="openLetterNum">Open letter number.</param>
	public void setData(int swordID, int openLetterNum){
		// The loop runs for i = 0..2, so partsList needs at least three entries.
		const int MAX_LETTER_NUM = 2;
		for(int i = 0; i <= MAX_LETTER_NUM; ++i){
			LetterListParts parts = partsList[i];
			// With openLetterNum 2, parts 0 and 1 open as letters 1 and 2 and part 2 stays closed.
			// With 0 or less, all stay closed.
			if(i > openLetterNum - 1){
				parts.notOpen();
			}else{
				var data = new LetterData();
				data.letterID = i + 1;
				data.swordID = swordID;
				parts.setData(data);
				parts.gameObject.SetActive(true);
			}
		}
	}
}
