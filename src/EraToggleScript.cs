/*
 * Same click bridge as for areas, but an era click runs setAreaToggle and then setAreaDetail on
 * ScriptObj's QuestTopScriptManager, only while the toggle reads as on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TORVATRA.Game.Touken.Quest;

public class EraToggleScript : MonoBehaviour, IEventSystemHandler, IPointerClickHandler
{
	
	public GameObject ScriptObj;
	public int ButtonId;
	
	private UnityEngine.UI.Toggle Toggle;
	public UnityEngine.Events.UnityEvent ClickEvent;
	public bool interactable = true;
	
	//--------------------------------------------------------
	// Use this for initialization
	public void Start () {
		Toggle = GetComponent<UnityEngine.UI.Toggle>();
		
		FuncSet();
	}
	
	//--------------------------------------------------------
	public void FuncSet()
	{
		// A UnityEvent invokes runtime listeners in the order they were added, so setAreaToggle
		// runs before setAreaDetail on each click.
		ClickEvent.AddListener(()=>
		{
			ScriptObj.GetComponent<QuestTopScriptManager>().setAreaToggle();
		});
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
