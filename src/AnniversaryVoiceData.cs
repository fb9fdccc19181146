/*
 * Holds one anniversary voice record parsed from JSON: its id, a validity flag and the sword ids
 * it is open for. checkOpenSowrdId returns true only when the record is valid and the given id is
 * in that list. AnniversaryData only carries a constant id.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.ADV;

public class AnniversaryData{
	public const int FIRST_ANNIVERSARY_VOICE_ID = 1;
}

/// <summary>
/// 記念ボイス一件当たりのデータ
/// プレイヤーの持ってる記念ボイス入手状態から、刀剣一件ごとのを抽出
/// </summary>
public class AnniversaryVoiceData {
	/// <summary>
	/// Null until setData runs; checkOpenSowrdId reads it only when isValid is true, so setData
	/// must come first.
	/// </summary>
	private List<int> openSwordList;
	private int anniversaryId;
	private bool isValid;

	public AnniversaryVoiceData(){
	}

	public int AnniversaryId {
		get {
			return anniversaryId;
		}
		set {
			anniversaryId = value;
		}
	}

	public bool IsValid {
		get {
			return isValid;
		}
		set {
			isValid = value;
		}
	}


	public void setData(JsonData data){
		anniversaryId = int.Parse(data["anniversary_id"].ToString());
		isValid = System.Convert.ToBoolean(data["is_valid"].ToString());
		openSwordList = new List<int>();
		for(int i = 0; i < data["open"].Count; ++i){
			openSwordList.Add(int.Parse(data["open"][i].ToString()));
		}
	}

	public bool checkOpenSowrdId(int swordId){
		if(!isValid){
			return false;
		}
		if(openSwordList.IndexOf(swordId) >= 0){
			return true;
		}
		return false;
	}
}
