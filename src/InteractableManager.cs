/*
 * Sets the sibling TabEvent's interactable flag; turning it on is skipped while the same object's
 * Toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractableManager : MonoBehaviour {

	public void TabEventOn()
	{
		if (GetComponent<Toggle> ().isOn)
			return;

		GetComponent <TabEvent> ().interactable = true;
	}

	public void TabEventOff()
	{
		GetComponent <TabEvent> ().interactable = false;
	}
}
