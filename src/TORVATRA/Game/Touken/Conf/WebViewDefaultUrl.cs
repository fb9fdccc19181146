/*
 * Supplies one constant default URL for web views and holds no state.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Conf
{
	public class WebViewDefaultUrl : ScriptableObject
	{
		public const string dummyStaticUrl = "https://dev-sp-static.example";
	}
}
