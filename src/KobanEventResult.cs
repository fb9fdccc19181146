/*
 * Fills a reward result panel. It shows a number through up to three Num digit objects, shows up
 * to two reward items from string arrays, and switches between two backgrounds.
 */
using UnityEngine;
using System.Collections;
using System;

public class KobanEventResult : MonoBehaviour {
	public GameObject bg_normal;
	public GameObject bg_all;
	public Num[] nums =  new Num[3];
	public KobanEventResultItem[] items = new KobanEventResultItem[2];

	void Start () {
	}

	void Update () {
	}
	/// <summary>
	/// Reverses the digits so index 0 is the ones digit: 120 becomes {"0","2","1"}.
	/// </summary>
	public void showNum(int num){
		string strNum,s;
		strNum = num.ToString();
		string[] strArray = new string[strNum.Length];
		for (int i=0; i<strNum.Length; i++) {
			s = strNum.Substring (i, 1);
			strArray[strNum.Length-1-i] = s;
		}
		setNum (strArray);
	}

	/// <summary>
	/// Shows one digit object per character and hides the rest, so a two-digit value hides nums[2];
	/// characters past nums.Length are dropped.
	/// </summary>
	private void setNum(string[] arr){
		for (int i=0; i<nums.Length; i++) {
			if (i < arr.Length) {
				string strNum = arr [i];
				nums [i].gameObject.SetActive (true);
				nums [i].showNum (strNum);
			} else {
				nums [i].gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Each entry must be a string array whose first four elements parse as item id, item type,
	/// count and bonus, in that order; unused slots are hidden.
	/// </summary>
	public void showItems(ArrayList paramArray){
		for (int i=0; i < items.Length; i++) {
			KobanEventResultItem item = items[i];
			if(i<paramArray.Count){
				item.gameObject.SetActive (true);
				string[] paramResult = paramArray[i] as string[];
				item.showItem(Int32.Parse(paramResult[0]),Int32.Parse(paramResult[1]),Int32.Parse(paramResult[2]),Int32.Parse(paramResult[3]));
			}else{
				item.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Type 1 shows the normal background and type 2 the all background; any other value leaves
	/// both unchanged.
	/// </summary>
	public void setBg(int type){
		if (type == 1) {
			bg_all.gameObject.SetActive(false);
			bg_normal.gameObject.SetActive(true);
		}else if(type == 2){
			bg_normal.gameObject.SetActive(false);
			bg_all.gameObject.SetActive(true);
		}
	}
}
