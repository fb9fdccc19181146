/*
 * Forwards a click on a Toggle that is on to ProduceScript.SelectDestroyButton with this ButtonId.
 * It then disables itself so later clicks are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TORVATRA.Game.Touken.Produce;

public class SelectToggle : MonoBehaviour,IPointerClickHandler {


	public GameObject ProduceObject;

    public int ButtonId;

    Toggle Toggle;

    public UnityEvent ClickEvent;

    public bool interactable = true;
    public void Start()
    {
		Toggle = GetComponent<Toggle>();
		FuncSet();
    }

    public void FuncSet()
    {
        // Each call adds one more listener, so Start must be the only caller.
        ClickEvent.AddListener(() =>
        {
            ProduceObject.GetComponent<ProduceScript>().SelectDestroyButton(ButtonId);
        });
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(Toggle.isOn)
        {
            ClickEvent.Invoke();
            enabled = false;
        }
    }


}
