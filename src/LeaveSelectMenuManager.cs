/*
 * Reads how many of items 18, 19 and 20 the player holds and shows each count before and after
 * using one.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaveSelectMenuManager : MonoBehaviour {

	public Text before18;
	public Text before19;
	public Text before20;
	public Text after18;
	public Text after19;
	public Text after20;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Must be called from outside, because Start and Update do nothing. Each after value is the
	/// count minus one, so a held count of 0 shows -1.
	/// </summary>
	public void setItemText(){
		//所持しているアイテムの数を取得
		TORVATRA.Game.Touken.Conf.PlayerData playerData = TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.ConfManager>.Instance.PlayerData;
		int first =playerData.getItemNum(18);
		int second =playerData.getItemNum(19);
		int third =playerData.getItemNum(20);

		//変化前
		this.before18.text = first.ToString();
		this.before19.text = second.ToString();
		this.before20.text = third.ToString();

		//変化後
		this.after18.text = (first-1).ToString();
		this.after19.text = (second - 1).ToString();
		this.after20.text = (third - 1).ToString();

	}



}
