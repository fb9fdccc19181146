/*
 * Holds one inspector reference to a script object; no behaviour.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Produce
{
	public class EqContent : MonoBehaviour
	{
		public GameObject ScriptObj;
	}
}
