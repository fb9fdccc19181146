/*
 * Shows a number of up to three digits by activating, under each digit object, only the child
 * named "Num" plus that digit and deactivating every other child.
 */
using UnityEngine;
using System.Collections;
using TORVATRA.Game.Touken.Common;

public class EventLayerNumber : MonoBehaviour {
	public GameObject digit1;//１の位
	public GameObject digit2;//１０の位
	public GameObject digit3;//１００の位

	public void SetNumber(int number){
		ArrayList digitObjs = new ArrayList ();
		digitObjs.Add (digit1);
		digitObjs.Add (digit2);
		digitObjs.Add (digit3);

		string numberStr = number.ToString ();
		int count = numberStr.Length;

		for (int i=0; i<digitObjs.Count; i++) {
			GameObject digitObj = digitObjs[i] as GameObject;
			int childNum = digitObj.transform.childCount;
			for(int j=0; j<childNum; j++){
				GameObject child = digitObj.transform.GetChild(j).gameObject;
				// count walks back from the last character, so i=0 takes the ones digit. For 42,
				// digit1 shows Num2, digit2 shows Num4 and digit3 shows nothing. The i check skips
				// the index when the string is shorter, and for 1234 the leading 1 is dropped.
				if(i<numberStr.Length && child.name == "Num"+numberStr[count-1]){
					child.SetActive(true);
				}else{
					child.SetActive(false);
				}
			}
			count--;
		}
	}
}
