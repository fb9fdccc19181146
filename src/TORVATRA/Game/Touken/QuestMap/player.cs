/*
 * Declares an empty ScriptableObject type with no members or behavior.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
    public class player : ScriptableObject
    {
    }
}
