/*
 * Passes a pointer click on this object's UI Toggle to setAreaDetail on ScriptObj's
 * QuestTopScriptManager, only while the toggle reads as on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TORVATRA.Game.Touken.Quest;

public class AreaToggleScript : MonoBehaviour, IEventSystemHandler, IPointerClickHandler {
	
	public GameObject ScriptObj;
	public int ButtonId;
	
	private UnityEngine.UI.Toggle Toggle;
	public UnityEngine.Events.UnityEvent ClickEvent;
	public bool interactable = true;
	
	//--------------------------------------------------------
	// Use this for initialization
	public void Start () {
		Toggle = GetComponent<UnityEngine.UI.Toggle>();
		
		// FuncSet adds a runtime listener each time it runs, so a second call would make each
		// click run setAreaDetail twice.
		FuncSet();
	}
	
	//--------------------------------------------------------
	public void FuncSet()
	{
		ClickEvent.AddListener(()=>
		{
			ScriptObj.GetComponent<QuestTopScriptManager>().setAreaDetail();
		});
	}
	
	public void OnPointerClick(PointerEventData eventData)
	{
		if (Toggle.isOn)
		{
			ClickEvent.Invoke();
		}
	}
}
