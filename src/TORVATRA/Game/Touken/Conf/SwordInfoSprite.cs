/*
 * Fills formation and battle member panels from server JSON, using the sprite tables held by this
 * ScriptableObject and the master tables for names, types, levels and equipment. SetSwordInfo is
 * the formation entry point: it first turns every present part of the FormationStatus on through
 * SetDisp, then overwrites text, gauges, badges and sprites from the JSON, and when equipment JSON
 * is given it ends with SetSwordEquipInfo, which adds equipment stats onto the base stats. SetDisp
 * shows or hides a panel's parts, and CopyDispInfo mirrors one panel's state onto another. For
 * battle, SetBattleSwordInfo reads the JSON once and stores HP and troop values on MemberStatus,
 * and UpdateBattleSwordStatus later redraws from only those stored values, so it depends on
 * SetBattleSwordInfo having run first. Both battle methods and SetSwordInfo pick HP gauge sprites
 * by damage state through GetDamageStateHpGaugeImage.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.ViewHelper;
using LitJson;
using TORVATRA.Game.Touken.Formation;

namespace TORVATRA.Game.Touken.Conf
{
    /// <summary>
    /// 刀剣・スプライトデータ一覧.
    /// </summary>
    public class SwordInfoSprite : ScriptableObject
    {
        /// <summary>
        /// 経験値中断状態。
        /// </summary>
        public const int ICON_STATE_CARE_ = 4;

        /// <summary>
        /// 演練中状態。
        /// </summary>
        public const int ICON_STATE_QUEST_ = 5;

        /// <summary>
        /// 出陣中状態。
        /// </summary>
        public const int ICON_STATE_LEAVE_ = 6;

        /// <summary>
        /// ページ番号:背景 通常.
        /// </summary>
        public const int PAGE_NO_BACK_NORMAL_ = 0;

        /// <summary>
        /// ページ番号:背景 選択.
        /// </summary>
        public const int PAGE_NO_BACK_SELECT_ = 1;

        /// <summary>
        /// 隊に所属しているステータス 表示しない.
        /// </summary>
        public const int PARTY_STATUS_NOT_ = -1;

        /// <summary>刀種。</summary>
        [FileNamePathAttribute("sprite/Features/string/string_SwordInfo")]
        public Sprite[] mSwordTypeBg;

        /// <summary>刀種。</summary>
        [FileNamePathAttribute("sprite/Features/string/string_SwordInfo")]
        public Sprite[] mSwordTypeName;

        /// <summary>ダメージ。</summary>
        [FileNamePathAttribute("sprite/Features/string/string_SwordInfo")]
        public Sprite[] mDamage;

        /// <summary>体力ゲージ。</summary>
        [FileNamePathAttribute("sprite/Features/string/string_SwordInfo")]
        public Sprite[] mHpGauge;

        /// <summary>疲労。</summary>
        [FileNamePathAttribute("sprite/Features/string/string_SwordInfo")]
        public Sprite[] mFatigue;

        /// <summary>疲労アイコン。</summary>
        [FileNamePathAttribute("sprite/Features/string/string_SwordInfo")]
        public Sprite[] mFatigueIcon;

        /// <summary>キャラ背景。</summary>
        [FileNamePathAttribute("sprite/Features/string/string_SwordInfo")]
        public Sprite[] mCharaBack;

        /// <summary>状態</summary>
        [FileNamePathAttribute("sprite/Features/string/string_SwordInfo")]
        public Sprite[] mState;

        /// <summary>装備背景。</summary>
        [FileNamePathAttribute("sprite/Features/string/string_SwordInfo")]
        public Sprite[] mEquipBack;

        /// <summary>ページ数表示背景。</summary>
        [FileNamePathAttribute("sprite/Touken/Sword/string/string_SwordInfo")]
        public Sprite[] mSwordListPageNo;

        /// <summary>騎乗アイコン。</summary>
        [FileNamePathAttribute("sprite/Touken/Sword/string/string_SwordInfo")]
        public Sprite[] mEquipHorseIcon;

        /// <summary>装備。</summary>
        [FileNamePathAttribute("sprite/Features/string/Battle/equip")]
        public Sprite[] mEquip;
        
        
        /// <summary>現在時刻</summary>
        public static string mNowTime = string.Empty;

        /// <summary>
        /// 刀剣情報設定.
        /// </summary>
        /// <param name="member">メンバーステータスUnitパーツオブジェクトです</param>
        /// <param name="party_status">表示刀剣が編成中かどうか</param>
        /// <param name="json_member">刀剣情報</param>
        /// <param name="json_equip">装備情報</param>
        /// <param name="dmg_setting">dmg_setting</param>
        public void SetSwordInfo( GameObject member, int party_status, JsonData json_member,
            JsonData json_equip, bool dmg_setting = true )
        {
            // Turns every present part on before any value is written; later steps switch
            // individual parts back off according to the data (damage badge, fatigue markers,
            // symbol markers, gray-out), so moving this call after them would undo those choices.
            // member must carry a FormationStatus component for any of this method to work.
            SetDisp( GetStatus( member ), true );

            // Rows are indexed directly by the master Type: column 0 feeds mSwordTypeNameText and
            // column 1 feeds Hani. Row 0 holds empty strings so that Type 1 lands on row 1; a Type
            // outside 0 to 7 throws IndexOutOfRangeException at either lookup.
            string[,] damage = {{ string.Empty, string.Empty }, { "短刀", "狭" }, { "脇差", "狭" }, { "打刀", "狭" },
                { "太刀", "狭" }, { "大太刀", "広" }, { "槍", "縦" }, { "薙刀", "横" }};

            // Numeric JSON fields in this class are read as ToString followed by int.Parse, so a
            // value whose text is not an integer throws FormatException.
            int sword_id = int.Parse( json_member[ "sword_id" ].ToString() );
            
            // repairTime drives three thresholds below: above 49 shows mSakuraAnime, 20 or less
            // shows the fatigue markers, and 8 or less switches those markers to their second
            // sprite.
            int repairTime = SwordData.GetFatigueRecover( json_member );

            // 刀剣キャラクター.
            if ( GetStatus( member ).mRankUp != null )
            {
                // symbol 1 shows only mRankUp; symbol 2 shows mRankUp together with both mSymbol
                // and mUltimateSymbol, since those two share the same == 2 test; symbol 0 hides
                // all three, overriding the SetDisp(true) above.
                GetStatus( member ).mRankUp.SetActive( int.Parse( json_member[ "symbol" ].ToString() ) >= 1 );
            }
            
            if ( GetStatus( member ).mSymbol != null )
            {
                GetStatus( member ).mSymbol.SetActive( int.Parse( json_member[ "symbol" ].ToString() ) == 2 );
            }
            
            if ( GetStatus( member ).mUltimateSymbol != null )
            {
                GetStatus( member ).mUltimateSymbol.SetActive( int.Parse( json_member[ "symbol" ].ToString() ) == 2 );
            }
            
            if ( GetStatus( member ).mSakuraAnime != null )
            {
                // Strictly greater than 49, so a repairTime of 49 hides the object and 50 shows
                // it.
                GetStatus( member ).mSakuraAnime.SetActive( repairTime > 49 );
            }

            // 名前.
            if ( GetStatus( member ).mCharaName != null )
            {
                // The name comes from the master row for sword_id, not from the JSON.
                GetStatus( member ).mCharaName.text = SwordMasterTable.getData( sword_id ).Name;
            }

            // 種類名
            if ( GetStatus( member ).mSwordTypeNameText != null )
            {
                // Column 0 of the table row chosen by the master Type, e.g. Type 3 reads row 3.
                GetStatus( member ).mSwordTypeNameText.text = damage[ SwordMasterTable.getData( sword_id ).Type, 0 ];
            }

            // 刀剣レベル.
            int level = int.Parse( json_member[ "level" ].ToString() );
            if ( GetStatus( member ).mLv != null )
            {
                // Shows the raw JSON text; the parsed level is used only for the experience lookup
                // below.
                GetStatus( member ).mLv.text = json_member[ "level" ].ToString();
            }

            // HP.
            int hpMax = int.Parse( json_member[ "hp_max" ].ToString() );
            int hp = int.Parse( json_member[ "hp" ].ToString() );
            if ( GetStatus( member ).mHpGauge != null )
            {
                // Fill is hp / hpMax as floats, e.g. 27 of 36 gives 0.75.
                GetStatus( member ).mHpGauge.gameObject.GetComponent<Image>().fillAmount = (float)hp / (float)hpMax;
            }
            
            if ( GetStatus( member ).mHpText != null )
            {
                // Formats as hp, slash, hpMax, e.g. 27/36.
                GetStatus( member ).mHpText.text = hp.ToString() + "/" + hpMax.ToString();
            }

            // Both start at 1 so that, when the level branch below is skipped, the gauge fill is 1
            // / 1, a full bar.
            int Exp = 1;  // 次のレベルに必要な経験値量.
            int DelExp = 1; // 獲得した経験値

            // 経験値
            if ( GetStatus( member ).mExpGauge != null )
            {
                // Only levels up to 98 are looked up; at level 99 or higher the level table is not
                // read and the full-bar defaults stay.
                if ( level + 1 < 100 )
                {
                    int growType = SwordMasterTable.getData( sword_id ).Grow_type;
                    // Experience needed for this level step is the difference of the cumulative
                    // Sword_exp rows at level + 1 and level for the sword's growth type; for
                    // example, if those rows read 1300 and 1000, Exp is 300.
                    Exp = SwordLevelMasterTable.getData( level + 1, growType ).Sword_exp - 
                        SwordLevelMasterTable.getData( level, growType ).Sword_exp;
                    // Experience gained within the current level is total exp minus the cumulative
                    // Sword_exp of the current level; continuing the example, exp 1150 gives
                    // DelExp 150 and a fill of 0.5 below.
                    DelExp = int.Parse( json_member[ "exp" ].ToString() ) - SwordLevelMasterTable.getData( level, growType ).Sword_exp;
                }

                GetStatus( member ).mExpGauge.gameObject.GetComponent<Image>().fillAmount = (float)DelExp / (float)Exp;
            }

            // 星の数.
            int rarity = int.Parse( json_member[ "rarity" ].ToString() );
            // Star i is active when rarity is at least i + 1, e.g. rarity 3 on five stars lights
            // the first three and turns off the last two.
            for ( int i = 0; i < GetStatus( member ).mRarity.Length; i++ )
            {
                GetStatus( member ).mRarity[ i ].gameObject.SetActive( rarity >= i + 1 );
            }

            // HPゲージ.
            if ( GetStatus( member ).mHpGauge != null )
            {
                // Resets to the default gauge sprite; the damage block below replaces it when
                // DamageCheck reports a state.
                GetStatus( member ).mHpGauge.GetComponent<Image>().sprite = mHpGauge[ 0 ];
            }
            
            // ダメージ判定
            bool serious = false;
            // Later steps use this reference instead of calling GetStatus again.
            FormationStatus formationStatus = GetStatus( member );
            if ( formationStatus.mDamageState != null )
            {
                // The badge object is made active but its Image disabled, so it stays invisible
                // unless one of the branches below picks a sprite and enables it.
                formationStatus.mDamageState.gameObject.SetActive( true );
                formationStatus.mDamageState.enabled = false;
                int damageState = SwordData.DamageCheck( hp, hpMax );
                // A result of -1 means no damage badge; any other value indexes both mDamage and
                // GetDamageStateHpGaugeImage, and the latter accepts only 0 to 3.
                if ( damageState > -1 )
                {
                    formationStatus.mDamageState.sprite = mDamage[ damageState ];
                    formationStatus.mDamageState.enabled = true;
                    
                    // 中破以上で重傷判定
                    if ( PartyHelper.getInjury( hp, hpMax ) >= 2 )
                    {
                        // serious is set only when DamageCheck found a state and getInjury returns
                        // 2 or more; together with dmg_setting it decides the second argument
                        // passed to InitSetSwordImage, so dmg_setting false always passes false.
                        serious = true;
                    }
                    // HPゲージ.
                    if ( formationStatus.mHpGauge != null )
                    {
                        formationStatus.mHpGauge.GetComponent<Image>().sprite = GetDamageStateHpGaugeImage( damageState );
                    }
                }

                // The three overrides below run in order and the last matching one wins:
                // party_status 2 sets mDamage[5], JSON status 1 sets mDamage[4], status 2 sets
                // mDamage[6]; for example party_status 2 with status 2 ends on mDamage[6]. They
                // change only the badge sprite, not the HP gauge sprite or serious.
                if ( party_status == 2 )
                {
                    formationStatus.mDamageState.sprite = mDamage[ 5 ];
                    formationStatus.mDamageState.enabled = true;
                }

                if ( int.Parse( json_member[ "status" ].ToString() ) == 1 )
                {
                    formationStatus.mDamageState.sprite = mDamage[ 4 ];
                    formationStatus.mDamageState.enabled = true;
                }

                // injured also drives grayOut, replacing the value SetDisp(true) gave it, so the
                // gray-out shows only for status 2.
                bool injured = int.Parse( json_member[ "status" ].ToString() ) == 2;
                if ( injured )
                {
                    formationStatus.mDamageState.sprite = mDamage[ 6 ];
                    formationStatus.mDamageState.enabled = true;
                }

                if ( formationStatus.grayOut != null )
                {
                    formationStatus.grayOut.SetActive( injured );
                }
            }

            // 刀剣画像.
            formationStatus.InitSetSwordImage(sword_id, serious && dmg_setting, false, false);

            // 疲労.
            if ( formationStatus.mFatigue != null )
            {
                // Both fatigue markers use the same split: repairTime 21 or more hides them, 9 to
                // 20 shows sprite 0, and 8 or less shows sprite 1; the two tests below cover every
                // value, so exactly one sprite is set, e.g. repairTime 8 shows mFatigue[1].
                formationStatus.mFatigue.SetActive( repairTime <= 20 );
                if ( repairTime > 8 )
                {
                    formationStatus.mFatigue.GetComponent<Image>().sprite = mFatigue[ 0 ];
                }

                if ( repairTime <= 8 )
                {
                    formationStatus.mFatigue.GetComponent<Image>().sprite = mFatigue[ 1 ];
                }
            }

            // 疲労アイコン
            if ( formationStatus.mFatigueIcon != null )
            {
                // Same thresholds as mFatigue, applied with the mFatigueIcon sprites.
                formationStatus.mFatigueIcon.SetActive( repairTime <= 20 );
                if ( repairTime > 8 )
                {
                    formationStatus.mFatigueIcon.GetComponent<Image>().sprite = mFatigueIcon[ 0 ];
                }

                if ( repairTime <= 8 )
                {
                    formationStatus.mFatigueIcon.GetComponent<Image>().sprite = mFatigueIcon[ 1 ];
                }
            }

            // 種別.
            if ( formationStatus.mSwordTypeBack != null )
            {
                // Indexed by rarity - 1, so rarity 1 picks entry 0 and rarity 0 or below would
                // index out of range.
                formationStatus.mSwordTypeBack.sprite = mSwordTypeBg[ rarity - 1 ];
            }

            if ( formationStatus.mSwordTypeName != null )
            {
                // Type - 1, so Type 1 picks sprite 0, while the text table above used row 1 for
                // the same type.
                formationStatus.mSwordTypeName.sprite = mSwordTypeName[ SwordMasterTable.getData( sword_id ).Type - 1 ];
            }

            // 背景.
            if ( formationStatus.mCharaBack != null )
            {
                // Same rarity - 1 indexing as the type background.
                formationStatus.mCharaBack.sprite = mCharaBack[ rarity - 1 ];
            }

            // 範囲
            if ( formationStatus.Hani != null )
            {
                // Column 1 of the same row that supplied the type name text.
                formationStatus.Hani.text = damage[ SwordMasterTable.getData( sword_id ).Type, 1 ];
            }

            // 生存率.
            if ( formationStatus.Seizon != null )
            {
                // Shows hpMax, not the current hp.
                formationStatus.Seizon.text = hpMax.ToString();
            }

            // Without equipment JSON the stat texts and equipment slots keep whatever they held;
            // SetDisp(true) above only re-enabled them.
            if ( json_equip != null )
            {
                // Runs last so its stat texts and slot visibility are written after SetDisp(true)
                // enabled those parts.
                SetSwordEquipInfo( member, json_member, json_equip );
            }
        }

        // 刀剣情報 装備関係設定.
        /// <summary>
        /// 刀剣情報 装備関係設定.
        /// </summary>
        /// <param name="member">メンバーステータスUnitパーツオブジェクトです</param>
        /// <param name="json_member">刀剣情報</param>
        /// <param name="json_equip">装備情報</param>
        public void SetSwordEquipInfo(GameObject member, JsonData json_member, JsonData json_equip)
        {
            // addSoldier sums Soldier; best sums six stats in the order atk, def, mobile, back,
            // scout, hide, matching the texts below; strName and rarity have five slots, the first
            // four for the entries of target and the last for the item name.
            int addSoldier = 0;
            int[] best = { 0, 0, 0, 0, 0, 0 };
            string[] strName = new string[5];
            int[] rarity = new int[5];
            // Slots 0 to 2 are equipment and slot 3 the horse; this order decides which strName
            // entries land in HeiName and which in UmaName.
            string[] target = {
                "equip_serial_id1", "equip_serial_id2", "equip_serial_id3", "horse_serial_id"
            };

            int sword_id = int.Parse(json_member["sword_id"].ToString());

            for (int i = 0; i < target.Length; i++)
            {
                string serial = string.Empty;

                // An entry that comes back null is skipped, so that slot keeps its default name
                // and rarity 0 and adds nothing to the totals.
                if (json_member[target[i]] == null)
                {
                    continue;
                }

                // The serial is used as a string key into json_equip, whose entry supplies the
                // master equip_id.
                serial = json_member[target[i]].ToString();
                int equipId = int.Parse(json_equip[serial]["equip_id"].ToString());
                strName[i] = EquipMasterTable.getData(equipId).Name;
                rarity[i] = EquipMasterTable.getData(equipId).Rarity;
                // The horse adds its Soldier and stats the same way as the three equipment slots.
                addSoldier += EquipMasterTable.getData(equipId).Soldier;
                best[0] += EquipMasterTable.getData(equipId).Atk;
                best[1] += EquipMasterTable.getData(equipId).Def;
                best[2] += EquipMasterTable.getData(equipId).Mobile;
                best[3] += EquipMasterTable.getData(equipId).Back;
                best[4] += EquipMasterTable.getData(equipId).Scout;
                best[5] += EquipMasterTable.getData(equipId).Hide;
            }

            // 打撃.
            if (GetStatus(member).Dageki != null)
            {
                // Each shown value is the JSON base stat plus the equipment sum; for example atk
                // 50 with equipment Atk 3 and 4 shows 57.
                GetStatus(member).Dageki.text = (int.Parse(json_member["atk"].ToString()) + best[0]).ToString();
            }

            // 統率.
            if (GetStatus(member).Tousotu != null)
            {
                GetStatus(member).Tousotu.text = (int.Parse(json_member["def"].ToString()) + best[1]).ToString();
            }

            // 機動.
            if (GetStatus(member).Kidou != null)
            {
                GetStatus(member).Kidou.text = (int.Parse(json_member["mobile"].ToString()) + best[2]).ToString();
            }

            // 殺傷.
            if (GetStatus(member).Syoryoku != null)
            {
                GetStatus(member).Syoryoku.text = (int.Parse(json_member["back"].ToString()) + best[3]).ToString();
            }

            // 偵察.
            if (GetStatus(member).Teisatu != null)
            {
                GetStatus(member).Teisatu.text = (int.Parse(json_member["scout"].ToString()) + best[4]).ToString();
            }

            // 隠蔽.
            if (GetStatus(member).Inpei != null)
            {
                GetStatus(member).Inpei.text = (int.Parse(json_member["hide"].ToString()) + best[5]).ToString();
            }

            // 秘蔵数.
            if (GetStatus(member).Hisatu != null)
            {
                // Parsing before printing makes a non-integer value throw instead of being shown;
                // no equipment is added to this value.
                GetStatus(member).Hisatu.text = int.Parse(json_member["loyalties"].ToString()).ToString();
            }

            // お守り.
            if (json_member["item_id"] != null)
            {
                // A present item_id fills slot 4 of strName from the consumable table; otherwise
                // slot 4 stays null for OmamoriName.
                int itemID = int.Parse(json_member["item_id"].ToString());
                strName[4] = ConsumableMasterTable.getData(itemID).Consumable_name;
            }

            // Maps equipment rarity to one of four backgrounds: rarity 0 to entry 0, 1 and 2 to
            // entry 1, 3 and 4 to entry 2, and 5 to entry 3; a rarity above 5 throws
            // IndexOutOfRangeException where it is used.
            Sprite[] rarityBack = {
                mEquipBack[0], mEquipBack[1], mEquipBack[1], mEquipBack[2], mEquipBack[2], mEquipBack[3]
            };

            // 兵装数.
            if (GetStatus(member).Hei != null)
            {
                // Total Soldier of every equipment and horse entry found.
                GetStatus(member).Hei.text = addSoldier.ToString();
            }

            // 兵装.
            for (int i = 0; i < GetStatus(member).HeiBack.Length; i++)
            {
                if (GetStatus(member).HeiBack[i] != null)
                {
                    // A slot's parent is active only while its index is below the master
                    // Equip_slot, e.g. Equip_slot 2 shows slots 0 and 1 and hides slot 2; strName
                    // and rarity are read with the same index, so HeiBack may hold at most five
                    // entries.
                    GetStatus(member).HeiBack[i].transform.parent.gameObject.SetActive(
                        SwordMasterTable.getData(sword_id).Equip_slot > i);
                    if (strName[i] != string.Empty)
                    {
                        // rarity[i] is the equipment master Rarity gathered above, mapped through
                        // rarityBack.
                        GetStatus(member).HeiBack[i].sprite = rarityBack[rarity[i]];
                    }
                }
            }

            // Once HeiName has any entry, entries 0 to 2 are read, so a non-empty HeiName needs at
            // least three.
            if (GetStatus(member).HeiName.Length > 0)
            {
                if (GetStatus(member).HeiName[0] != null)
                {
                    GetStatus(member).HeiName[0].text = strName[0];
                }

                if (GetStatus(member).HeiName[1] != null)
                {
                    GetStatus(member).HeiName[1].text = strName[1];
                }

                if (GetStatus(member).HeiName[2] != null)
                {
                    GetStatus(member).HeiName[2].text = strName[2];
                }
            }

            if (GetStatus(member).UmaName != null)
            {
                // Slot 3 is the horse name gathered from horse_serial_id.
                GetStatus(member).UmaName.text = strName[3];
            }

            if (GetStatus(member).OmamoriName != null)
            {
                // Slot 4 is the item name set above, or null without item_id.
                GetStatus(member).OmamoriName.text = strName[4];
            }
        }

        // 表示判定.
        /// <summary>
        /// 表示判定.
        /// </summary>
        /// <param name="member">メンバーステータスUnitパーツオブジェクトです</param>
        /// <param name="disp">dispです(true=表示、false=非表示)</param>
        public void SetDisp( FormationStatus member, bool disp )
        {
            // 刀剣キャラクター.
            if ( member.mCharaFace != null )
            {
                // Text and Image parts are toggled through enabled, which leaves their objects'
                // active state alone; GameObject parts such as the markers are toggled through
                // SetActive instead. Calling with true re-shows parts but refills no value.
                member.mCharaFace.enabled = disp;
            }

            // ダメージ変数
            if ( member.mDamageState != null )
            {
                member.mDamageState.enabled = disp;
            }

            // 名前.
            if ( member.mCharaName != null )
            {
                member.mCharaName.enabled = disp;
            }

            // 刀剣レベル.
            if ( member.mLv != null )
            {
                member.mLv.enabled = disp;
            }
            
            // HP
            if ( member.mHpText != null )
            {
                member.mHpText.enabled = disp;
            }
            
            // 種類アイコン
            if ( member.mSwordTypeBack != null )
            {
                member.mSwordTypeBack.enabled = disp;
            }

            // 種類アイコン
            if ( member.mSwordTypeName != null )
            {
                member.mSwordTypeName.enabled = disp;
            }

            // 種類名
            if ( member.mSwordTypeNameText != null )
            {
                member.mSwordTypeNameText.enabled = disp;
            }

            // キャラ背景
            if ( member.mCharaBack != null )
            {
                member.mCharaBack.enabled = disp;
            }

            // ランクアップ
            if ( member.mRankUp != null )
            {
                member.mRankUp.SetActive( disp );
            }
            
            // 窮理解体
            if ( member.mUltimateSymbol != null )
            {
                member.mUltimateSymbol.SetActive( disp );
            }

            // 奥義顕現
            if ( member.mSymbol != null )
            {
                member.mSymbol.SetActive( disp );
            }
            
            // 真剣必殺
            if ( member.mSakuraAnime != null )
            {
                member.mSakuraAnime.SetActive( disp );
            }

            // 疲労.
            if ( member.mFatigue != null )
            {
                member.mFatigue.SetActive( disp );
            }

            // 疲労アイコン
            if ( member.mFatigueIcon != null )
            {
                member.mFatigueIcon.SetActive( disp );
            }

            // 星の数表示.           
            for ( int i = 0; i < member.mRarity.Length; i++ )
            {
                if ( member.mRarity[ i ] != null )
                {
                    // Null entries are skipped here, so a star array with gaps is allowed.
                    member.mRarity[ i ].gameObject.SetActive( disp );
                }
            }

            // 打撃.
            if ( member.Dageki != null )
            {
                member.Dageki.enabled = disp;
            }

            // 統率.
            if ( member.Tousotu != null )
            {
                member.Tousotu.enabled = disp;
            }

            // 機動.
            if ( member.Kidou != null )
            {
                member.Kidou.enabled = disp;
            }

            // 殺傷.
            if ( member.Syoryoku != null )
            {
                member.Syoryoku.enabled = disp;
            }

            // 範囲.
            if ( member.Hani != null )
            {
                member.Hani.enabled = disp;
            }

            // 秘蔵数.
            if ( member.Hisatu != null )
            {
                member.Hisatu.enabled = disp;
            }

            // 偵察.
            if ( member.Teisatu != null )
            {
                member.Teisatu.enabled = disp;
            }

            // 隠蔽.
            if ( member.Inpei != null )
            {
                member.Inpei.enabled = disp;
            }

            // 生存率.
            if ( member.Seizon != null )
            {
                member.Seizon.enabled = disp;
            }

            // 兵装数.
            if ( member.Hei != null )
            {
                member.Hei.enabled = disp;
            }

            // 兵装.
            for ( int i = 0; i < member.HeiBack.Length; i++ )
            {
                if ( member.HeiBack[ i ] != null )
                {
                    // Each equipment slot is hidden through its parent object, the same object
                    // SetSwordEquipInfo shows by Equip_slot. HeiName is indexed with HeiBack's
                    // length, so it must be at least as long.
                    member.HeiBack[ i ].transform.parent.gameObject.SetActive( disp );
                }

                if ( member.HeiName[ i ] != null )
                {
                    member.HeiName[ i ].enabled = disp;
                }
            }

            // 名前.
            if ( member.UmaName != null )
            {
                member.UmaName.enabled = disp;
            }

            // 名前.
            if ( member.OmamoriName != null )
            {
                member.OmamoriName.enabled = disp;
            }
            
            if ( !disp )
            {
                // Only hiding empties the gauges; showing leaves the fill amounts for SetSwordInfo
                // to set.
                if ( member.mHpGauge != null )
                {
                    member.mHpGauge.GetComponent<Image>().fillAmount = 0;
                }
                
                if ( member.mExpGauge != null )
                {
                    member.mExpGauge.GetComponent<Image>().fillAmount = 0;
                }
            }

            if ( member.grayOut != null )
            {
                // Follows disp in both directions; SetSwordInfo then sets it again from the JSON
                // status.
                member.grayOut.SetActive( disp );
            }
        }

        /// <summary>
        /// 表示関連コピー.
        /// </summary>
        /// <param name="member">Member.</param>
        /// <param name="member_copy">Member copy.</param>
        public void CopyDispInfo( FormationStatus member, FormationStatus member_copy )
        {
            // 刀剣キャラクター.
            if ( member.mCharaFace != null )
            {
                // Copies from member_copy into member. Each step checks only member's part and
                // then reads the same part on member_copy, so member_copy must have every part
                // that member has. Sprites, texts, active states and fill amounts are copied.
                member.mCharaFace.sprite = member_copy.mCharaFace.sprite;
            }

            // ダメージ表示.
            if ( member.mDamageState != null )
            {
                member.mDamageState.sprite = member_copy.mDamageState.sprite;
                // The badge is the only part whose enabled state is copied, matching SetSwordInfo,
                // which hides it by disabling its Image rather than its object.
                member.mDamageState.enabled = member_copy.mDamageState.enabled;
            }

            // 種別.
            if ( member.mSwordTypeBack != null )
            {
                member.mSwordTypeBack.sprite = member_copy.mSwordTypeBack.sprite;
            }

            // 種別.
            if ( member.mSwordTypeName != null )
            {
                member.mSwordTypeName.sprite = member_copy.mSwordTypeName.sprite;
            }

            // 背景.
            if ( member.mCharaBack != null )
            {
                member.mCharaBack.sprite = member_copy.mCharaBack.sprite;
            }

            // ランクアップ.
            if ( member.mRankUp != null )
            {
                member.mRankUp.SetActive( member_copy.mRankUp.activeSelf );
            }
            
            // 窮理解体
            if ( member.mUltimateSymbol != null )
            {
                member.mUltimateSymbol.SetActive( member_copy.mUltimateSymbol.activeSelf );
            }

            // 奥義顕現
            if ( member.mSymbol != null )
            {
                member.mSymbol.SetActive( member_copy.mSymbol.activeSelf );
            }
            
            // 真剣必殺
            if ( member.mSakuraAnime != null )
            {
                member.mSakuraAnime.SetActive( member_copy.mSakuraAnime.activeSelf );
            }

            // 疲労.
            if ( member.mFatigue != null )
            {
                // Reads activeInHierarchy here where the other markers use activeSelf, so a
                // fatigue object that is active itself but sits under an inactive parent is copied
                // as inactive.
                member.mFatigue.SetActive( member_copy.mFatigue.activeInHierarchy );
                member.mFatigue.GetComponent<Image>().sprite = member_copy.mFatigue.GetComponent<Image>().sprite;
            }

            // 疲労アイコン
            if ( member.mFatigueIcon != null )
            {
                member.mFatigueIcon.SetActive( member_copy.mFatigueIcon.activeInHierarchy );
                member.mFatigueIcon.GetComponent<Image>().sprite = member_copy.mFatigueIcon.GetComponent<Image>().sprite;
            }

            // 名前.
            if ( member.mCharaName != null )
            {
                member.mCharaName.text = member_copy.mCharaName.text;
            }

            // 種類名
            if ( member.mSwordTypeNameText != null )
            {
                member.mSwordTypeNameText.text = member_copy.mSwordTypeNameText.text;
            }

            // 刀剣レベル.
            if ( member.mLv != null )
            {
                member.mLv.text = member_copy.mLv.text;
            }
            
            // HP
            if ( member.mHpText != null )
            {
                member.mHpText.text = member_copy.mHpText.text;
            }

            // 星の数表示.           
            for ( int i = 0; i < member.mRarity.Length; i++ )
            {
                if ( member.mRarity[ i ] != null )
                {
                    // Indexed by member's star count, so member_copy needs at least as many stars.
                    member.mRarity[ i ].gameObject.SetActive( member_copy.mRarity[ i ].gameObject.activeSelf );
                }
            }

            // 打撃.
            if ( member.Dageki != null )
            {
                member.Dageki.text = member_copy.Dageki.text;
            }

            // 統率.
            if ( member.Tousotu != null )
            {
                member.Tousotu.text = member_copy.Tousotu.text;
            }

            // 機動.
            if ( member.Kidou != null )
            {
                member.Kidou.text = member_copy.Kidou.text;
            }

            // 殺傷.
            if ( member.Syoryoku != null )
            {
                member.Syoryoku.text = member_copy.Syoryoku.text;
            }

            // 範囲.
            if ( member.Hani != null )
            {
                member.Hani.text = member_copy.Hani.text;
            }

            // 秘蔵数.
            if ( member.Hisatu != null )
            {
                member.Hisatu.text = member_copy.Hisatu.text;
            }

            // 偵察.
            if ( member.Teisatu != null )
            {
                member.Teisatu.text = member_copy.Teisatu.text;
            }

            // 隠蔽.
            if ( member.Inpei != null )
            {
                member.Inpei.text = member_copy.Inpei.text;
            }

            // 生存率.
            if ( member.Seizon != null )
            {
                member.Seizon.text = member_copy.Seizon.text;
            }

            // 兵装数.
            if ( member.Hei != null )
            {
                member.Hei.text = member_copy.Hei.text;
            }

            // 兵装.
            for ( int i = 0; i < member.HeiBack.Length; i++ )
            {
                if ( member.HeiBack[ i ] != null )
                {
                    // HeiBack's length drives both arrays on both panels; only the slot sprite and
                    // name text are copied, not the slot parent's active state.
                    member.HeiBack[ i ].sprite = member_copy.HeiBack[ i ].sprite;
                }

                if ( member.HeiName[ i ] != null )
                {
                    member.HeiName[ i ].text = member_copy.HeiName[ i ].text;
                }
            }

            // 名前.
            if ( member.UmaName != null )
            {
                member.UmaName.text = member_copy.UmaName.text;
            }

            // 名前.
            if ( member.OmamoriName != null )
            {
                member.OmamoriName.text = member_copy.OmamoriName.text;
            }

            // HPゲージ.
            if ( member.mHpGauge != null )
            {
                // Copying fill amounts keeps the gauges in line with the copied HP and level
                // texts.
                member.mHpGauge.GetComponent<Image>().fillAmount = member_copy.mHpGauge.GetComponent<Image>().fillAmount;
            }

            if ( member.mExpGauge != null )
            {
                member.mExpGauge.GetComponent<Image>().fillAmount = member_copy.mExpGauge.GetComponent<Image>().fillAmount;
            }

            // グレーアウト.
            if ( member.grayOut != null )
            {
                member.grayOut.SetActive( member_copy.grayOut.activeSelf );
            }
        }

        /// <summary>
        /// ステータス取得.
        /// </summary>
        /// <returns>The status.</returns>
        /// <param name="obj">Object.</param>
        private FormationStatus GetStatus( GameObject obj )
        {
            // Each call performs a GetComponent lookup on obj.
            return obj.GetComponent<FormationStatus>();
        }

        /// <summary>
        /// 戦闘用刀剣情報更新.
        /// </summary>
        /// <param name="member">Member.</param>
        /// <param name="json_member">Json member.</param>
        public void SetBattleSwordInfo( GameObject member, JsonData json_member, GameObject iconAsset )
        {
            // The result gates three things below: the rank markers, the horse id and the three
            // equipment ids. While it is false those JSON keys are never read, so the horse icon
            // is hidden and every equipment slot is drawn empty.
            bool tutorialRepairStart = Tutorial.Tutorial.isCompelte(
                (uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_REPAIR_START );

            // member must carry a MemberStatus; every value later read by UpdateBattleSwordStatus
            // is written on this component.
            MemberStatus battleStatus = member.GetComponent<MemberStatus>();

            if ( iconAsset != null )
            {
                // Stores the asset in the static FormationStatus.mAssets under the sword id, so it
                // is shared beyond this member; when iconAsset is null neither this entry nor
                // swordIcons changes.
                FormationStatus.mAssets[ int.Parse( json_member[ "sword_id" ].ToString() ) ] = iconAsset;
                // swordIcons supplies the face sprites; while it is null the face update below is
                // skipped.
                battleStatus.swordIcons = iconAsset.GetComponent<SwordInfoAssetBundle>();
            }

            // Identity table, so scale_re[type_num] equals type_num for 0 to 9, and a type_num
            // outside that range throws.
            int[] scale_re = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };

            // Same rarity-to-background mapping as in SetSwordEquipInfo.
            Sprite[] rarityBack = {
                mEquipBack[0], mEquipBack[1], mEquipBack[1], mEquipBack[2], mEquipBack[2], mEquipBack[3]
            };

            int sword_id = int.Parse( json_member[ "sword_id" ].ToString() );
            
            int serial_id = int.Parse( json_member[ "serial_id" ].ToString() );
            
            battleStatus.serialID = serial_id;
            
            // Same marker rules as SetSwordInfo: symbol 1 shows mRankUp only and symbol 2 shows
            // all three; without the tutorial step the markers keep their previous state.
            if ( tutorialRepairStart )
            {
                // ランクアップ.
                if ( battleStatus.mRankUp != null )
                {
                    battleStatus.mRankUp.SetActive( int.Parse( json_member[ "symbol" ].ToString() ) >= 1 );
                }
                
                // 通常極ランク
                if ( battleStatus.mSymbol != null )
                {
                    battleStatus.mSymbol.SetActive( int.Parse( json_member[ "symbol" ].ToString() ) == 2 );
                }

                // 極ランク
                if ( battleStatus.mUltimateSymbol != null )
                {
                    battleStatus.mUltimateSymbol.SetActive( int.Parse( json_member[ "symbol" ].ToString() ) == 2 );
                }
            }

            // HP
            int hpMax = int.Parse( json_member[ "hp_max" ].ToString() );
            int hp = int.Parse( json_member[ "hp" ].ToString() );
            if ( battleStatus.mHpGauge != null )
            {
                // mHp and mMaxHp are written only when the HP gauge exists, while
                // UpdateBattleSwordStatus reads them regardless, so a member without a gauge keeps
                // whatever those fields held.
                battleStatus.mHpGauge.gameObject.GetComponent<Image>().fillAmount = (float)hp / (float)hpMax;
                battleStatus.mHp = hp;
                battleStatus.mMaxHp = hpMax;
            }
            
            if ( battleStatus.mHpText != null )
            {
                battleStatus.mHpText.text = hp.ToString() + "/" + hpMax.ToString();
            }
            
            // キャラ絵
            if ( battleStatus.mCharaFace != null && battleStatus.swordIcons != null )
            {
                // Any DamageCheck result of 1 or more shows the injury face, otherwise the battle
                // face; isSerious is not consulted here, unlike in UpdateBattleSwordStatus.
                if ( SwordData.DamageCheck( hp, hpMax) >= 1 )
                {
                    battleStatus.mCharaFace.sprite = battleStatus.swordIcons.mInjury;
                }
                else
                {
                    battleStatus.mCharaFace.sprite = battleStatus.swordIcons.mBattle;
                }
            }
            
            // HPゲージ.
            if ( battleStatus.mHpGauge != null )
            {
                // Default gauge sprite first, replaced below when a damage state exists.
                battleStatus.mHpGauge.GetComponent<Image>().sprite = mHpGauge[ 0 ];
            }

            // ダメージ変数.
            if ( battleStatus.mDamageState != null )
            {
                // Hidden by default and shown only when DamageCheck returns 0 or more.
                battleStatus.mDamageState.enabled = false;
                int dam = SwordData.DamageCheck( hp, hpMax);
                if ( dam > -1 )
                {
                    battleStatus.mDamageState.sprite = mDamage[ dam ];
                    battleStatus.mDamageState.enabled = true;
                    
                    // HPゲージ.
                    if ( battleStatus.mHpGauge != null )
                    {
                        battleStatus.mHpGauge.GetComponent<Image>().sprite = GetDamageStateHpGaugeImage( dam );
                    }
                }
                
                // mDownLayer turns on only for damage state 3 and off for every other result,
                // including -1; it is updated only when the badge Image exists.
                if ( battleStatus.mDownLayer != null )
                {
                    battleStatus.mDownLayer.SetActive( dam == 3 );
                }
            }

            // Rarity picks the type background and character background with the same rarity - 1
            // indexing as SetSwordInfo.
            int rarity = int.Parse( json_member[ "rarity" ].ToString() );

            // 種別.
            if ( battleStatus.mSwordTypeBack != null )
            {
                battleStatus.mSwordTypeBack.sprite = mSwordTypeBg[ rarity - 1 ];
            }

            // 種別.
            if ( battleStatus.mSwordTypeName != null )
            {
                battleStatus.mSwordTypeName.sprite = mSwordTypeName[ SwordMasterTable.getData( sword_id ).Type - 1 ];
            }

            // 背景.
            if ( battleStatus.mCharaBack != null )
            {
                battleStatus.mCharaBack.sprite = mCharaBack[ rarity - 1 ];
            }

            int horse_id = 0;
            if ( tutorialRepairStart )
            {
                horse_id = int.Parse( json_member[ "horse_id" ].ToString() );
            }

            // Any horse_id above 0 counts as a horse; 0, the default when the tutorial step is
            // incomplete, hides the icon.
            bool hasHorse = ( horse_id > 0 ) ? true : false;
            if ( battleStatus.mUmaIcon != null )
            {
                battleStatus.mUmaIcon.SetActive( hasHorse );
            }
            
            // Three slots, read from keys built by appending 1 to 3, e.g. equip_id1, init_soldier1
            // and max_soldier1 for slot 0.
            for ( int j = 0; j < 3; j++ )
            {
                int equip_id = 0;
                if ( tutorialRepairStart )
                {
                    equip_id = int.Parse( json_member[ "equip_id" + (j + 1) ].ToString() );
                }

                // An id below 1 marks an empty slot: icon hidden, background mEquipBack[1], meter
                // 0 and an empty label; UpdateBattleSwordStatus keeps an empty label empty, so
                // such a slot never shows a number.
                if ( equip_id < 1 )
                {
                    if ( battleStatus.mTousouIcon != null )
                    {
                        battleStatus.mTousouIcon[ j ].gameObject.SetActive( false );
                    }

                    if ( battleStatus.mTousouBack != null )
                    {
                        battleStatus.mTousouBack[ j ].sprite = mEquipBack[ 1 ];
                    }

                    if ( battleStatus.mTousouHpMeter != null )
                    {
                        battleStatus.mTousouHpMeter[ j ].gameObject.GetComponent<Image>().fillAmount = 0;
                    }

                    if ( battleStatus.mTousouHpNum != null )
                    {
                        battleStatus.mTousouHpNum[ j ].text = string.Empty;
                    }
                }
                else
                {
                    int rarity_num = EquipMasterTable.getData( equip_id ).Rarity;
                    // Master Type is one-based; subtracting 1 makes it a zero-based sprite index.
                    int type_num = (int)EquipMasterTable.getData( equip_id ).Type - 1;

                    if ( battleStatus.mTousouIcon != null )
                    {
                        // A swordId of 100000 or more adds 10, selecting the second block of ten
                        // sprites; for example Type 4 gives type_num 3, so index 3, or 13 when
                        // swordId is 100005.
                        battleStatus.mTousouIcon[ j ].sprite = mEquip[ battleStatus.swordId >= 100000 ?
                            scale_re[ type_num ] + 10 : scale_re[ type_num ] ];
                    }

                    if ( battleStatus.mTousouIcon != null && battleStatus.isEnemy && battleStatus.swordId < 100000 )
                    {
                        // Enemy members with swordId below 100000 get their equipment icons
                        // mirrored horizontally by a negative x scale.
                        battleStatus.mTousouIcon[ j ].transform.localScale = new Vector3( -1, 1, 1 );
                    }

                    if ( battleStatus.mTousouBack != null )
                    {
                        battleStatus.mTousouBack[ j ].sprite = rarityBack[ rarity_num ];
                    }

                    // Current and maximum troop values for this slot, read only when the slot
                    // holds equipment.
                    int init_soldier = int.Parse( json_member[ "init_soldier" + (j + 1) ].ToString() );

                    int max_soldier = int.Parse( json_member[ "max_soldier" + (j + 1) ].ToString() );

                    // 装備ゲージ.
                    if ( battleStatus.mTousouHpMeter != null )
                    {
                        // Fill is init / max, e.g. 3 of 4 gives 0.75, and both values are stored
                        // for UpdateBattleSwordStatus.
                        battleStatus.mTousouHpMeter[ j ].gameObject.GetComponent<Image>().fillAmount = (float)init_soldier / (float)max_soldier;
                        battleStatus.mTousouHp[ j ] = init_soldier;
                        battleStatus.mTousouMaxHp[ j ] = max_soldier;
                    }
                    else
                    {
                        // Without a meter, 0 of 1 is stored, so the later init / max in
                        // UpdateBattleSwordStatus yields 0 instead of dividing by zero.
                        battleStatus.mTousouHp[ j ] = 0;
                        battleStatus.mTousouMaxHp[ j ] = 1;
                    }

                    if ( battleStatus.mTousouHpNum != null )
                    {
                        // The label shows the current troop value only, without the maximum.
                        battleStatus.mTousouHpNum[ j ].text = init_soldier.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// 戦闘用刀剣ステータス更新.
        /// </summary>
        /// <param name="member">Member.</param>
        public void UpdateBattleSwordStatus( GameObject member )
        {
            // Redraws from values stored on MemberStatus and reads no JSON, so SetBattleSwordInfo
            // must have run on this member first; changes made to mHp or mTousouHp between calls
            // show up here.
            MemberStatus battleStatus = member.GetComponent<MemberStatus>();

            int hpMax = battleStatus.mMaxHp;
            int hp = battleStatus.mHp;
            if ( battleStatus.mHpGauge != null )
            {
                battleStatus.mHpGauge.gameObject.GetComponent<Image>().fillAmount = (float)hp / (float)hpMax;
            }

            if ( battleStatus.mHpText != null )
            {
                battleStatus.mHpText.text = hp.ToString() + "/" + hpMax.ToString();
            }
            
            // キャラ絵
            if ( battleStatus.mCharaFace != null && battleStatus.swordIcons != null)
            {
                // isSerious takes precedence and shows mSerious even when DamageCheck would report
                // no damage; otherwise the faces follow the same rule as SetBattleSwordInfo.
                if (battleStatus.isSerious)
                {
                    battleStatus.mCharaFace.sprite = battleStatus.swordIcons.mSerious;
                }
                else if (SwordData.DamageCheck(hp, hpMax) >= 1)
                {
                    battleStatus.mCharaFace.sprite = battleStatus.swordIcons.mInjury;
                }
                else
                {
                    battleStatus.mCharaFace.sprite = battleStatus.swordIcons.mBattle;
                }
            }
            
            // HPゲージ.
            if ( battleStatus.mHpGauge != null )
            {
                // Gauge sprite reset, then replaced by damage state, as in SetBattleSwordInfo.
                battleStatus.mHpGauge.GetComponent<Image>().sprite = mHpGauge[ 0 ];
            }

            // ダメージ変数.
            if ( battleStatus.mDamageState != null )
            {
                battleStatus.mDamageState.enabled = false;
                int dam = SwordData.DamageCheck( hp, hpMax );
                if ( dam > -1 )
                {
                    battleStatus.mDamageState.sprite = mDamage[ dam ];
                    battleStatus.mDamageState.enabled = true;
                    
                    // HPゲージ.
                    if ( battleStatus.mHpGauge != null )
                    {
                        battleStatus.mHpGauge.GetComponent<Image>().sprite = GetDamageStateHpGaugeImage( dam );
                    }
                }
                
                if ( battleStatus.mDownLayer != null )
                {
                    // Same rule as at setup: the layer is on only for state 3.
                    battleStatus.mDownLayer.SetActive( dam == 3 );
                }
            }

            // Loops all three slots, including those SetBattleSwordInfo drew as empty.
            for ( int j = 0; j < 3; j++ )
            {
                int init_soldier = battleStatus.mTousouHp[ j ];
                int max_soldier = battleStatus.mTousouMaxHp[ j ];
                // 装備ゲージ.
                if ( battleStatus.mTousouHpMeter != null )
                {
                    // For example 2 of 4 remaining gives a half meter and 0 remaining an empty
                    // one.
                    battleStatus.mTousouHpMeter[ j ].gameObject.GetComponent<Image>().fillAmount = (float)init_soldier / (float)max_soldier;
                }

                // A positive value refreshes the number; zero or less hides the icon instead.
                if ( init_soldier > 0 )
                {
                    if ( battleStatus.mTousouHpNum != null )
                    {
                        battleStatus.mTousouHpNum[ j ].text = init_soldier.ToString();
                    }
                }
                else
                {
                    // Once a slot reaches 0 its icon is hidden, and nothing in this method shows
                    // it again.
                    if ( battleStatus.mTousouIcon != null )
                    {
                        battleStatus.mTousouIcon[ j ].gameObject.SetActive( false );
                    }

                    // Keeps an empty label empty, so slots that never had equipment do not show
                    // "0".
                    if ( battleStatus.mTousouHpNum != null )
                    {
                        battleStatus.mTousouHpNum[ j ].text = battleStatus.mTousouHpNum[ j ].text == string.Empty ? string.Empty : "0";
                    }
                }
            }
        }

        /// <summary>
        /// 各ダメージ状態に対応する体力ゲージの画像を返す.
        /// </summary>
        /// <param name="damage_state">ダメージ状態</param>
        /// <returns>体力ゲージの画像</returns>
        public Sprite GetDamageStateHpGaugeImage( int damage_state )
        {
            // index順にダメージ状態と対応付けている
            Sprite[] hp_gauge_sprite =
                {
                    mHpGauge[ 0 ],
                    mHpGauge[ 1 ],
                    mHpGauge[ 2 ],
                    mHpGauge[ 2 ]
                };

            // Damage state 0 maps to mHpGauge[0], 1 to mHpGauge[1], and both 2 and 3 to
            // mHpGauge[2]; any other value throws IndexOutOfRangeException, and the callers here
            // pass only results above -1. The array is rebuilt on each call, so mHpGauge needs at
            // least three entries.
            return hp_gauge_sprite[ damage_state ];
        }

        /// <summary>
        /// 審査版かどうかを返す.
        /// </summary>
        /// <returns>The exam version.</returns>
        public static bool CheckExamVersion()
        {
            // Mirrors examFlag: false when it is off, true otherwise.
            if ( !ToukenAppServerRequest.examFlag )
            {
                return false;
            }

            return true;
        }
    }
}
