/*
 * Holds one named list of RectTransform waypoints, plus drawing settings, which TweenPathManager
 * follows by pathName.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
	public class TweenPath : TORVATRAMonoBehaviour
	{
		public Color pathColor = Color.cyan;

		public bool DrawFlag;

		public string pathName;

		public List<RectTransform> path = new List<RectTransform>();

		private bool DrawDataFlag;
	}
}
