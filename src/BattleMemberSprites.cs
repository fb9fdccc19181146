/*
 * Holds inspector-assigned sprites for showing battle members: face icon backgrounds and type
 * backgrounds for rarity 1 to 6, type text for seven sword types, state face icons, a leader icon
 * and equipment icons.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
						   
public class BattleMemberSprites : TORVATRAMonoBehaviour
{
	/// <summary>
	/// Six rarity variants, Rare1 to Rare6, each in its own field rather than an array, so a rarity
	/// value has to be mapped to a field by name.
	/// </summary>
	[SerializeField]
	public Sprite FaceIconBgRare1;
	[SerializeField]
	public Sprite FaceIconBgRare2;
	[SerializeField]
	public Sprite FaceIconBgRare3;
	[SerializeField]
	public Sprite FaceIconBgRare4;
	[SerializeField]
	public Sprite FaceIconBgRare5;
	[SerializeField]
	public Sprite FaceIconBgRare6;


	/// <summary>
	/// Same six-step rarity split as above, for the type background.
	/// </summary>
	[SerializeField]
	public Sprite FaceIconTypeBgRare1;
	[SerializeField]
	public Sprite FaceIconTypeBgRare2;
	[SerializeField]
	public Sprite FaceIconTypeBgRare3;
	[SerializeField]
	public Sprite FaceIconTypeBgRare4;
	[SerializeField]
	public Sprite FaceIconTypeBgRare5;
	[SerializeField]
	public Sprite FaceIconTypeBgRare6;


	/// <summary>
	/// One type-text sprite per sword type, seven fields in all.
	/// </summary>
	[SerializeField]
	public Sprite TypeTextBoldLongSword;
	[SerializeField]
	public Sprite TypeTextDagger;
	[SerializeField]
	public Sprite TypeTextHalberd;
	[SerializeField]
	public Sprite TypeTextLongSword;
	[SerializeField]
	public Sprite TypeTextShortSword;
	[SerializeField]
	public Sprite TypeTextSpear;
	[SerializeField]
	public Sprite TypeTextStrikingSword;

	/// <summary>
	/// Face icons for member states, kept apart from the rarity backgrounds.
	/// </summary>
	[SerializeField]
	public Sprite FaceIconDestruction;

	[SerializeField]
	public Sprite FaceIconMinorInjury;

	[SerializeField]
	public Sprite FaceIconSeriousIllness;

	[SerializeField]
	public Sprite FaceIconSlander;

	[SerializeField]
	public Sprite ReaderIcon;

	/// <summary>
	/// EqHorsIcon is a single icon, while the Eq...Player fields below are the equipment sprites
	/// for the player side.
	/// </summary>
	[SerializeField]
	public Sprite EqHorsIcon;

	[SerializeField]
	public Sprite EqExecutivePlayer;

	[SerializeField]
	public Sprite EqCaptainPlayer;

	[SerializeField]
	public Sprite EqHorsPlayer;

	[SerializeField]
	public Sprite EqGunPlayer;

	[SerializeField]
	public Sprite EqSsPlayer;

	[SerializeField]
	public Sprite EqSwordPlayer;
}
