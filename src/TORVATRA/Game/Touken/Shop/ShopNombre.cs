/*
 * Holds the page-number images and matching texts that shop screens recolor to mark the current
 * page.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Master;
using LitJson;
using TORVATRA.Game.Touken.Common;
namespace TORVATRA.Game.Touken.Shop{
	public class ShopNombre : TORVATRAMonoBehaviour {
		
		public Image[] nombre;
		public Text[] nombreText; 
		
	}
}
