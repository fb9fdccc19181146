/*
 * Holds the dice sound and the object EndSmb uses to reach QuestMapScript.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

public class DiceController : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
{
    [SerializeField] public GameObject ScriptObj;
    public AudioClip DiceSound;
}
