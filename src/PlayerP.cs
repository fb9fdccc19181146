/*
 * Holds inspector references for one player slot in battle: layer objects, thumbnail parts, the HP
 * meter and number, three equipment objects and the damage-number anchors. No logic lives here.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;


public class PlayerP : TORVATRAMonoBehaviour
{
	[SerializeField]
	public GameObject PlayerL;
	[SerializeField]
	public GameObject PlayerD;
	[SerializeField]
	public GameObject Player;
	[SerializeField]
	public GameObject PlayerBgThumContent;
	[SerializeField]
	public GameObject PlayerBgThumSakuraBg;
	[SerializeField]
	public GameObject PlayerBgThumCharaFace;
	[SerializeField]
	public GameObject PlayerBgThumTypeBg;
	[SerializeField]
	public GameObject PlayerBgThumTypeBgTextImage;
	[SerializeField]
	public GameObject PlayerBgThumStatusIcon;
	[SerializeField]
	public GameObject PlayerBgThumSpecialIcon;
	[SerializeField]
	public GameObject PlayerBgThumReaderIcon;
	[SerializeField]
	public GameObject PlayerBgThumEqHorsIcon;
	[SerializeField]
	public GameObject PlayerBgHpMeter;
	[SerializeField]
	public GameObject PlayerBgHpNum;
	/// <summary>
	/// One object per equipment position, three in all.
	/// </summary>
	[SerializeField]
	public GameObject Equipment1;
	[SerializeField]
	public GameObject Equipment2;
	[SerializeField]
	public GameObject Equipment3;
	/// <summary>
	/// Three anchors for the member's own damage numbers, mirroring the per-entry slots that
	/// MemberStatus keeps in an array.
	/// </summary>
	[SerializeField]
	public GameObject PlayerDamage1;
	[SerializeField]
	public GameObject PlayerDamage2;
	[SerializeField]
	public GameObject PlayerDamage3;
	/// <summary>
	/// Three anchors per soldier unit, named by unit number first and slot second; MemberStatus
	/// reaches the equivalent slots using the entry index modulo 3.
	/// </summary>
	[SerializeField]
	public GameObject Tousou1Damage1;
	[SerializeField]
	public GameObject Tousou1Damage2;
	[SerializeField]
	public GameObject Tousou1Damage3;
	[SerializeField]
	public GameObject Tousou2Damage1;
	[SerializeField]
	public GameObject Tousou2Damage2;
	[SerializeField]
	public GameObject Tousou2Damage3;
	[SerializeField]
	public GameObject Tousou3Damage1;
	[SerializeField]
	public GameObject Tousou3Damage2;
	[SerializeField]
	public GameObject Tousou3Damage3;
}
