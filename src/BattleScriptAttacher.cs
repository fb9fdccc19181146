/*
 * Holds one inspector reference to a script GameObject and no logic.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

public class BattleScriptAttacher : TORVATRAMonoBehaviour
{
    [SerializeField]
    public GameObject ScriptObj = null;
}
