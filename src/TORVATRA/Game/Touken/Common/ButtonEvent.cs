/*
 * Relays pointer click, down, up and exit events received by this UI object to four UnityEvents
 * wired in the inspector, one per event, and fires each only while interactable is true.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Common
{
    /// <summary>
    /// RequireComponent makes Unity add a CanvasRenderer whenever this component is added to an
    /// object.
    /// </summary>
    [RequireComponent (typeof (CanvasRenderer))]
    public class ButtonEvent : TORVATRAMonoBehaviour, IEventSystemHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        [SerializeField]
        public UnityEvent ClickEvent;
        [SerializeField]
        public UnityEvent DownEvent;
        [SerializeField]
        public UnityEvent UpEvent;
        [SerializeField]
        public UnityEvent ExitEvent;

        /// <summary>
        /// When false, all four handlers still receive their pointer callbacks but return without
        /// invoking anything.
        /// </summary>
        public bool interactable = true;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (this.interactable)
            {
                this.ClickEvent.Invoke();
            }
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            if (this.interactable)
            {
                this.DownEvent.Invoke();
            }
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            if (this.interactable)
            {
                this.UpEvent.Invoke();
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (this.interactable)
            {
                this.ExitEvent.Invoke();
            }
        }
    }
}
