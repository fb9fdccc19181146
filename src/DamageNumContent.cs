/*
 * Holds the UI Text whose string MemberStatus sets to a damage number.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

public class DamageNumContent : TORVATRAMonoBehaviour
{
	public Text damageNumText = null;
}
