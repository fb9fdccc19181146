/*
 * Shows a single digit by deactivating children num0 to num9, then activating the child whose name
 * is "num" plus the given string.
 */
using UnityEngine;

public class Num : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	}

	public void showNum(string num){
		setAllNumActive (false);
		transform.FindChild ("num"+num.ToString()).gameObject.SetActive (true);
	}

	private void setAllNumActive(bool flg){
		for (int i=0; i<=9; i++) {
			transform.FindChild ("num"+i.ToString()).gameObject.SetActive (flg);	
		}
	}
}
