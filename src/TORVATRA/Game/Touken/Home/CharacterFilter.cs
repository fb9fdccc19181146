/*
 * Sets the SwordFilter material on a character's UI Image, either one passed in or the object
 * found by the "Secretary" tag.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Home
{
	public class CharacterFilter : TORVATRAMonoBehaviour
	{
		public Material SwordFilter;
		
		public void UseFilter()
		{
			GameObject Charactor = GameObject.FindWithTag("Secretary");
			Charactor.GetComponent<Image>().material = SwordFilter;
		}
		
		public void UseFilter(GameObject character)
		{
			character.GetComponent<Image>().material = SwordFilter;
		}
	}
}
