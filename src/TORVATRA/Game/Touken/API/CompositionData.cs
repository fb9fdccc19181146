/*
 * Bundles one Composition and one Compose object as a single asset.
 */
using System;
using UnityEngine;

namespace TORVATRA.Game.Touken.API {
	[Serializable]
	public class CompositionData : ScriptableObject {
		public Composition Composition;
		public Compose Compose;
	}
}
