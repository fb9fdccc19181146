/*
 * Status popup texts; MoveEnd sets end, which releases ResultPartyStatus's waiting coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusInParam : MonoBehaviour {
	public Text Oun;
	public Text Crash;
	public bool end;
	
	public void MoveEnd()
	{
		end = true;
		this.GetComponent<Animator>().SetTrigger("EndFlag");
	}
}
