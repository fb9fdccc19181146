/*
 * Holds one forge slot's UI references: hour, minute and second timer texts, stay and complete
 * objects, and the mNotDisp objects.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Forge
{

public class ForgeSlotStatus : TORVATRAMonoBehaviour
{
 public Text mForgeTimeHourText;

 public Text mForgeTimeMinutesText;

 public Text mForgeTimeSecondsText;

 public GameObject mStayText;

 public GameObject mComplete;

 public GameObject[] mNotDisp;
}
}
