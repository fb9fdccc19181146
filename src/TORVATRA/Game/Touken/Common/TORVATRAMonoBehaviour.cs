using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
	/// <summary>
	/// Empty shared base; the components in these scripts derive from it rather than MonoBehaviour.
	/// </summary>
	public class TORVATRAMonoBehaviour : MonoBehaviour
	{
	}
} // end of namespace
