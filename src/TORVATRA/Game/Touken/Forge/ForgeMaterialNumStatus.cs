/*
 * Holds the Text showing one number in a scroll list item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Forge
{

public class ForgeMaterialNumStatus : MonoBehaviour
{
 public Text mNum;
}
}
