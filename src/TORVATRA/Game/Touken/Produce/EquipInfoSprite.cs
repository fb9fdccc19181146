/*
 * Fills equipment status cards. SetEquipInfo sorts an equipment ID into one of ten three-ID
 * soldier groups by comparing it with each group's first ID, from the highest group down. It sets
 * the group's soldier image and a background chosen by the ID's position within the group, then
 * writes the name and stat texts from EquipMasterTable. Every sprite and text goes both to the
 * normal widgets and to the gray ones, through the card's EquipStatus component, while
 * CopyDispInfo copies only the normal texts between two cards.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Master;

namespace TORVATRA.Game.Touken.Produce
{
	public class EquipInfoSprite : ScriptableObject
	{
		/// <summary>
		/// Needs at least ten sprites here and at least three in IconBG, by the indices
		/// SetEquipInfo uses.
		/// </summary>
		public Sprite[] SoldierImages;
		public Sprite[] IconBG;

		public Sprite[] mEquipListPageNo;

		/// <summary>
		/// Ten groups of three consecutive IDs cover 1 to 30. A group's order matches its
		/// SoldierImages index, 0 for IDs 1 to 3 up to 9 for 28 to 30, and an ID's position 0 to 2
		/// within its group picks its IconBG entry.
		/// </summary>
		private int[] StoneSoldier = { 1, 2, 3};
		private int[] LanceSoldier = { 4, 5, 6};
		private int[] LightSoldier = { 7, 8, 9};
		private int[] HeavySoldier = { 10, 11, 12};
		private int[] ShieldSoldier = { 13, 14, 15};
		private int[] LightRider = { 16, 17, 18};
		private int[] HeavyRider = { 19, 20, 21};
		private int[] EliteSoldier = { 22, 23, 24};
		private int[] BowSoldier = { 25, 26, 27};
		private int[] GunSoldier = { 28, 29, 30};

		public void SetEquipInfo( GameObject member, int equip_id) 
		{
			// For example, equip_id 26 fails the 28 check and passes the 25 check, so it gets
			// SoldierImages[8] and IconBG[1], since 26 sits at index 1 of {25, 26, 27}. equip_id
			// must lie in 1 to 30: 31 lands in the gun branch and 0 in the last branch, where
			// IndexOf yields -1 and the IconBG lookup throws.
			if(equip_id >= GunSoldier[0])
			{
				GetStatus( member ).SoldierImage.sprite = SoldierImages[9];
				GetStatus( member ).BackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, GunSoldier ) ];
				GetStatus( member ).GraySoldierImage.sprite = SoldierImages[9];
				GetStatus( member ).GrayBackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, GunSoldier ) ];
			}
			else if(equip_id >= BowSoldier[0])
			{
				GetStatus( member ).SoldierImage.sprite = SoldierImages[8];
				GetStatus( member ).BackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, BowSoldier ) ];
				GetStatus( member ).GraySoldierImage.sprite = SoldierImages[8];
				GetStatus( member ).GrayBackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, BowSoldier ) ];
			}
			else if(equip_id >= EliteSoldier[0])
			{
				GetStatus( member ).SoldierImage.sprite = SoldierImages[7];
				GetStatus( member ).BackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, EliteSoldier ) ];
				GetStatus( member ).GraySoldierImage.sprite = SoldierImages[7];
				GetStatus( member ).GrayBackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, EliteSoldier ) ];
			}
			else if(equip_id >= HeavyRider[0])
			{
				GetStatus( member ).SoldierImage.sprite = SoldierImages[6];
				GetStatus( member ).BackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, HeavyRider ) ];
				GetStatus( member ).GraySoldierImage.sprite = SoldierImages[6];
				GetStatus( member ).GrayBackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, HeavyRider ) ];
			}
			else if(equip_id >= LightRider[0])
			{
				GetStatus( member ).SoldierImage.sprite = SoldierImages[5];
				GetStatus( member ).BackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, LightRider ) ];
				GetStatus( member ).GraySoldierImage.sprite = SoldierImages[5];
				GetStatus( member ).GrayBackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, LightRider ) ];
			}
			else if(equip_id >= ShieldSoldier[0])
			{
				GetStatus( member ).SoldierImage.sprite = SoldierImages[4];
				GetStatus( member ).BackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, ShieldSoldier ) ];
				GetStatus( member ).GraySoldierImage.sprite = SoldierImages[4];
				GetStatus( member ).GrayBackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, ShieldSoldier ) ];
			}
			else if(equip_id >=HeavySoldier[0])
			{
				GetStatus( member ).SoldierImage.sprite = SoldierImages[3];
				GetStatus( member ).BackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, HeavySoldier ) ];
				GetStatus( member ).GraySoldierImage.sprite = SoldierImages[3];
				GetStatus( member ).GrayBackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, HeavySoldier ) ];
			}
			else if(equip_id >= LightSoldier[0])
			{
				GetStatus( member ).SoldierImage.sprite = SoldierImages[2];
				GetStatus( member ).BackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, LightSoldier ) ];
				GetStatus( member ).GraySoldierImage.sprite = SoldierImages[2];
				GetStatus( member ).GrayBackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, LightSoldier ) ];
			}
			else if(equip_id >= LanceSoldier[0])
			{
				GetStatus( member ).SoldierImage.sprite = SoldierImages[1];
				GetStatus( member ).BackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, LanceSoldier ) ];
				GetStatus( member ).GraySoldierImage.sprite = SoldierImages[1];
				GetStatus( member ).GrayBackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, LanceSoldier ) ];
			}
			else
			{
				GetStatus( member ).SoldierImage.sprite = SoldierImages[0];
				GetStatus( member ).BackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, StoneSoldier ) ];
				GetStatus( member ).GraySoldierImage.sprite = SoldierImages[0];
				GetStatus( member ).GrayBackGroundImage.sprite = IconBG[ CheckEquipRank( equip_id, StoneSoldier ) ];
			}

			// Each text re-queries EquipMasterTable for the same ID, and Equip_ID is stored on the
			// card alongside the texts.
			GetStatus( member ).SoldierNameText.text = EquipMasterTable.getData( equip_id ).Name.ToString();
			GetStatus( member ).Soldier.text = EquipMasterTable.getData( equip_id ).Soldier.ToString();
			GetStatus( member ).Attack.text = EquipMasterTable.getData( equip_id ).Atk.ToString();
			GetStatus( member ).Def.text = EquipMasterTable.getData( equip_id ).Def.ToString();
			GetStatus( member ).Mobile.text = EquipMasterTable.getData( equip_id ).Mobile.ToString();
			GetStatus( member ).Back.text = EquipMasterTable.getData( equip_id ).Back.ToString();
			GetStatus( member ).Scout.text = EquipMasterTable.getData( equip_id ).Scout.ToString();
			GetStatus( member ).Hide.text = EquipMasterTable.getData( equip_id ).Hide.ToString();
			GetStatus( member ).Equip_ID = equip_id;

			// The gray widgets receive the same values as the normal ones.
			GetStatus ( member ).GraySoldierNameText.text = EquipMasterTable.getData(equip_id).Name.ToString();
			GetStatus ( member ).GraySoldier.text = EquipMasterTable.getData(equip_id).Soldier.ToString();
			GetStatus ( member ).GrayAttack.text = EquipMasterTable.getData(equip_id).Atk.ToString();
			GetStatus ( member ).GrayDef.text = EquipMasterTable.getData(equip_id).Def.ToString();
			GetStatus ( member ).GrayMobile.text = EquipMasterTable.getData(equip_id).Mobile.ToString();
			GetStatus ( member ).GrayBack.text = EquipMasterTable.getData(equip_id).Back.ToString();
			GetStatus ( member ).GrayScout.text = EquipMasterTable.getData(equip_id).Scout.ToString();
			GetStatus ( member ).GrayHide.text = EquipMasterTable.getData(equip_id).Hide.ToString();
		}

		/// <summary>
		/// Copies from member_copy into member; only the eight normal texts are copied, not the
		/// sprites, the gray texts or Equip_ID.
		/// </summary>
		public void CopyDispInfo( EquipStatus member, EquipStatus member_copy )
		{
			member.SoldierNameText.text = member_copy.SoldierNameText.text;
			member.Soldier.text = member_copy.Soldier.text;
			member.Attack.text = member_copy.Attack.text;
			member.Def.text = member_copy.Def.text;
			member.Mobile.text = member_copy.Mobile.text;
			member.Back.text = member_copy.Back.text;
			member.Scout.text = member_copy.Scout.text;
			member.Hide.text = member_copy.Hide.text;
		}

		/// <summary>
		/// Returns the position 0 to 2 of EquipId within its group, or -1 when the group lacks it.
		/// </summary>
		private int CheckEquipRank( int EquipId, int[] SoldierIDs )
		{
			return System.Array.IndexOf( SoldierIDs, EquipId );
		}

		/// <summary>
		/// GetComponent runs on every call, and obj must carry an EquipStatus.
		/// </summary>
		EquipStatus GetStatus( GameObject obj )  
		{
			return obj.GetComponent<EquipStatus>();
		}

	}

}
