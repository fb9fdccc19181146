using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TORVATRA.Game.Touken.Common;

/// <summary>
/// プレイヤーが持ってるの記念ボイス解放状況を
/// すべて受け取るためのクラス
/// </summary>
public class AnniversaryVoiceListData : MonoBehaviour {
	public List<AnniversaryVoiceData> dataList;
	public Dictionary<int, AnniversaryVoiceData> dataDic;

	public AnniversaryVoiceListData(){
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 記念ボイスの解放状況データをセット
	/// </summary>
	/// <param name="data">記念ボイスの解放状況</param>
	public IEnumerator setData(JsonData data){
		// The dictionary is rebuilt on every call. A duplicate anniversary_id makes Add throw.
		dataDic = new Dictionary<int, AnniversaryVoiceData>();
		for(int i = 0; i < data.Count; ++i){
			AnniversaryVoiceData voiceData = new AnniversaryVoiceData();
			voiceData.setData(data[i]);
			dataDic.Add(voiceData.AnniversaryId, voiceData);
		}
		// The work is synchronous. The coroutine form only lets callers yield on it.
		yield break;
	}

	/// <summary>
	/// IDから記念ボイスの解放状況データ一件ずつを抽出したものをリストで送る
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="anniversaryId">Anniversary identifier.</param>
	public AnniversaryVoiceData getData(int anniversaryId){
		// Indexing throws KeyNotFoundException for an id that the player data did not include, and
		// before setData dataDic is null.
		AnniversaryVoiceData returnData = dataDic[anniversaryId];
		return returnData;
	}
}
