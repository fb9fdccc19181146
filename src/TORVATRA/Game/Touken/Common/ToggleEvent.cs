/*
 * Fires ClickEvent when an interactable Toggle that is already on is clicked, once per time it is
 * switched on. eventFlag is armed when the toggle turns off and disarmed after the event fires.
 * Invoke fires the event without checking the flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Common
{
	[RequireComponent(typeof(Toggle))]
	[RequireComponent(typeof(CanvasRenderer))]
	public class ToggleEvent : TORVATRAMonoBehaviour, IEventSystemHandler, IPointerClickHandler
	{
		public Toggle toggle;

		public UnityEvent ClickEvent;

		public bool eventFlag = true;

		public List<UnityEngine.Object> obj = new List<UnityEngine.Object>();

		public void Start()
		{
			this.toggle = base.GetComponent<Toggle>();
			if (this.toggle.isOn)
			{
				// A toggle that starts on stays unarmed until it has been turned off once.
				this.eventFlag = false;
			}
			else
			{
				this.eventFlag = true;
			}
			this.toggle.onValueChanged.AddListener(delegate(bool a)
			{
				this.IsOnCheck(this.toggle.isOn);
			});
		}

		public void IsOnCheck(bool flag)
		{
			if (!flag)
			{
				this.eventFlag = true;
			}
		}

		public void SetEvent(UnityEngine.Events.UnityAction action)
		{
			this.ClickEvent.AddListener(action);
			// Keeps each listener's target, or null when the target is not a UnityEngine.Object.
			this.obj.Add(action.Target as UnityEngine.Object);
		}

		public void Invoke()
		{
			if (this.toggle.interactable && this.toggle.isOn)
			{
				this.ClickEvent.Invoke();
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (this.toggle.interactable && this.toggle.isOn && this.eventFlag)
			{
				this.ClickEvent.Invoke();
				this.eventFlag = false;
			}
		}
	}
}
