/*
 * ScriptableObject asset gathering the sprites used to draw sword cards, such as attribute
 * backgrounds and symbols, rarity frames, type names, damage and fatigue images, plus single mark
 * and effect sprites, alongside three integer constants that other code compares against.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Conf
{
    public class CardInfoSprite : ScriptableObject
    {
        /*========================================================
         * Member
         *======================================================*/
        // 刀剣情報
        public Sprite[] mSwordBg;        // 刀剣属性の背景
        public Sprite[] mSwordTop;       // 刀剣属性の種類記号
        public Sprite[] mSwordFrame;     // 刀剣レアリティのフレーム
        public Sprite[] mSwordTypeName;  // 刀剣タイプ（例：口太刀　など）
        public Sprite[] mDamage;         // 刀剣ダメージ（例：軽傷　など）
        public Sprite[] mFatigue;        // 刀剣疲労
        public Sprite[] mFatigueIcon;    // 刀剣疲労アイコン
        public Sprite mUltimateSymbol;   // 極可能マーク
        public Sprite kirakira;          // キラキラ演出
        public const int ICON_STATE_CARE_  = 3; //「手入れ中」アイコン
        public const int ICON_STATE_QUEST_ = 4; //「遠征中」アイコン
        public const int PARTY_STATUS_NOT_ = -1;
    }
}
