/*
 * Holds the characters, the amulet objects and two sprite arrays for the resurrection display.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

/// <summary>
/// 1320-戦：蘇生符リサイクルの表示
/// </summary>
public class ResurrectionContentCanvas : TORVATRAMonoBehaviour
{
	[SerializeField]
	public GameObject BackChara;
	[SerializeField]
	public GameObject Chara;
	[SerializeField]
	public GameObject CharaBlack;
	[SerializeField]
	public GameObject Amulet;
	[SerializeField]
	public GameObject RotateAmulet;
	/// <summary>
	/// Sprite arrays whose element count the inspector decides; nothing here reads or indexes them.
	/// </summary>
	[SerializeField]
	public Sprite[] AmuletSprite;
	[SerializeField]
	public Sprite[] RotateAmuletSprite;
}
