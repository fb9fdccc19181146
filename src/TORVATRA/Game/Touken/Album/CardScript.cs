/*
 * Carries the sword id that AlbumStatus.OpenSwordDetail reads from its OpenButton.
 */
using UnityEngine; 
using UnityEngine.UI; 
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.ADV;

namespace TORVATRA.Game.Touken.Album
{
	public class CardScript : TORVATRAMonoBehaviour
	{
		public int ID;
	}
}
