/*
 * Integer codes for event kinds (none, koban, power) and the identifier of the event shop popup.
 */
using UnityEngine;

public class EventConst : object{
    public const int NONE_TYPE = 0;
    public const int KOBAN_TYPE = 1;
    public const int POWER_TYPE = 2;


    public const int EVENT_ITEM_POPUP = 2;  //イベントショップ Popup
}
