/*
 * One letter tab in the album. setData stores a LetterData and shows the opened look, and notOpen
 * clears the data and shows the closed look. tapHandler passes the stored data to AlbumManager
 * only when some is set, so a closed tab ignores taps.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Album;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Common;

/// <summary>
/// アルバムの文箱のタブ用クラス
/// </summary>
public class LetterListParts : MonoBehaviour {
	public GameObject bgOn;
	public GameObject bgOff;
	public AlbumManager albumManager;
	public Image letterNameOn;
	public Image letterNameOff;

	public LetterListParts(){

	}

	/// <summary>
	/// The setter is internal, so from outside the assembly only setData and notOpen change it.
	/// </summary>
	public LetterData letterData{ get; internal set; }

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 文箱情報をセット
	/// </summary>
	/// <param name="data">Data.</param>
	public void setData(LetterData data){
		letterData = data;
		letterNameOn.gameObject.SetActive(true);
		bgOn.SetActive(true);
		letterNameOff.gameObject.SetActive(false);
		bgOff.SetActive(false);
	}

	public void notOpen(){
		letterData = null;
		letterNameOn.gameObject.SetActive(false);
		bgOn.SetActive(false);
		letterNameOff.gameObject.SetActive(true);
		bgOff.SetActive(true);
	}

	public void tapHandler(){
		if(letterData != null){
			albumManager.LetterListTapHandler(letterData);
		}
	}
}
