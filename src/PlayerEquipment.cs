/*
 * Holds inspector references for one equipment slot: four colored background objects, a meter, a
 * soldier image and an HP number, with no logic.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

public class PlayerEquipment : TORVATRAMonoBehaviour
{
	/// <summary>
	/// The four backgrounds are separate objects, so showing one variant means toggling these
	/// objects rather than swapping a sprite.
	/// </summary>
	[SerializeField]
	public GameObject BgGreen;
	[SerializeField]
	public GameObject BgBlue;
	[SerializeField]
	public GameObject BgSilver;
	[SerializeField]
	public GameObject BgGold;
	[SerializeField]
	public GameObject Meter;
	[SerializeField]
	public GameObject SoldierImage;
	[SerializeField]
	public GameObject HpNum;
}
