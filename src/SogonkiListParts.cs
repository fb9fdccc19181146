/*
 * One tab in the album's anniversary voice list. setData stores the sword id and voice record and
 * switches between the opened and closed look. tapHandler sends the anniversary id, sword id,
 * validity and open state to AlbumManager. playAnniversary starts an anniversary ADV through
 * AdvManager with the player's furniture id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Album;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Common;

/// <summary>
/// アルバムの相呼応記念語りのタブ用クラス
/// </summary>
public class SogonkiListParts : MonoBehaviour {
	public GameObject bgOn;
	public GameObject bgOff;
	
	private int swordId;
	private AnniversaryVoiceData voiceData;
	public AlbumManager albumManager;
	public Image voiceNameOn;
	public Image voiceNameOff;

	public SogonkiListParts(){
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 受け取った記念ボイス解放情報データからセットアップ
	/// </summary>
	/// <param name="data">Data.</param>
	public void setData(AnniversaryVoiceData data, int sId){
		swordId = sId;
		voiceData = data;
		// checkOpenSowrdId already returns false for an invalid record, so invalid records also
		// get the closed look.
		if(data.checkOpenSowrdId(swordId)){
			voiceNameOn.gameObject.SetActive(true);
			bgOn.SetActive(true);
			voiceNameOff.gameObject.SetActive(false);
			bgOff.SetActive(false);
		}else{
			voiceNameOn.gameObject.SetActive(false);
			bgOn.SetActive(false);
			voiceNameOff.gameObject.SetActive(true);
			bgOff.SetActive(true);
		}
	}

	/// <summary>
	/// Reads voiceData directly, so setData must have run before the first tap.
	/// </summary>
	public void tapHandler(){
		bool isOpen;
		// isOpen matches checkOpenSowrdId's own result. IsValid is passed as well, so an invalid
		// record and a valid but unopened one reach AlbumManager as different argument pairs.
		if(!voiceData.IsValid){
			isOpen = false;
		}else{
			isOpen = voiceData.checkOpenSowrdId(swordId);
		}
		albumManager.SogonkiListTapHandler(voiceData.AnniversaryId, swordId,
		                                   voiceData.IsValid, isOpen);
	}

	IEnumerator playAnniversary(){
		var conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
		yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance
		                            .AdvAnniversaryStart(conf.furniture_id, swordId));
	}
}
