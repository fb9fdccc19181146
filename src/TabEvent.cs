/*
 * Runs ClickEvent when this UI element is clicked while interactable is true, and requires a
 * CanvasRenderer on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(CanvasRenderer))]
public class TabEvent : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent ClickEvent;
    public bool interactable = true;

    public void FuncSet(GameObject v)
    {
    }

    /// <summary>
    /// クリック時にUnityEvent実行
    /// </summary>
    public void OnPointerClick (PointerEventData eventData)
    {
        // Setting interactable to false blocks the event without removing its listeners.
        if (interactable)
        {
            ClickEvent.Invoke();
        }
    }
}
