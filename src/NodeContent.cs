/*
 * Marks a scene object with an integer NodeID that other components can read.
 */
using UnityEngine; 
using UnityEngine.UI; 
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.ADV;


public class NodeContent : TORVATRAMonoBehaviour
{
    public int NodeID;
    public NodeContent()
    { }
}
