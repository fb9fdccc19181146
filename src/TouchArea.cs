/*
 * Exposes whether a pointer is currently held down on this UI element: TouchFlag turns true on
 * press and false on release.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchArea : TORVATRAMonoBehaviour, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler
{
	public bool TouchFlag;

	public void OnPointerDown(PointerEventData eventData)
	{
		this.TouchFlag = true;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		this.TouchFlag = false;
	}
}
