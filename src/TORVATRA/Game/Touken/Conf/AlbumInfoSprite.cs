using UnityEngine;
using LitJson;
using TORVATRA.Game.Touken.Formation;

namespace TORVATRA.Game.Touken.Conf
{
    /// <summary>
    ///　アルバム図鑑　スプライトデータ
    /// </summary>
    public class AlbumInfoSprite : ScriptableObject
    {
        /// <summary>
        /// ステータスアイコン
        /// </summary>
        public const int ICON_STATE_CARE_ = 3;
        public const int ICON_STATE_QUEST_ = 4;

        public const int PAGE_NO_BACK_NORMAL_ = 0;
        public const int PAGE_NO_BACK_SELECT_ = 1;

        /// <summary>
        /// Being negative, this value cannot equal any array index, so it cannot be mistaken for a
        /// real entry.
        /// </summary>
        public const int PARTY_STATUS_NOT_ = -1;

        /// <summary>
        /// 共通パーツ物
        /// </summary>
        public GameObject mCommon;

        /// <summary>
        /// 刀種背景スプライト
        /// </summary>
        public Sprite[] mSwordTypeBg;

        /// <summary>
        /// 刀名テキストスプライト
        /// </summary>
        public Sprite[] mSwordTypeName;

        /// <summary>
        /// 破損度スプライト
        /// </summary>
        public Sprite[] mDamage;
       
        /// <summary>
        /// 疲労度スプライト
        /// </summary>
        public Sprite[] mFatigue;

        /// <summary>
        /// 疲労度アイコンスプライト
        /// </summary>
        public Sprite[] mFatigueIcon;

        /// <summary>
        /// キャラ背景スプライト
        /// </summary>
        public Sprite[] mCharaBack;

        /// <summary>
        /// ステートスプライト
        /// </summary>
        public Sprite[] mState;

        /// <summary>
        /// 装備背景スプライト
        /// </summary>
        public Sprite[] mEquipBack;

        /// <summary>
        /// 刀剣一覧ページのNo
        /// </summary>
        public Sprite[] mSwordListPageNo;

        /// <summary>
        /// 装備馬アイコン
        /// </summary>
        public Sprite[] mEquipHorseIcon;

        /// <summary>
        /// 装備
        /// </summary>
        public Sprite[] mEquip;

       
        /// <summary>
        /// 刀情報セット
        /// </summary>
        public void SetSwordInfo(GameObject member, JsonData json_member)
        {
            // The status component is looked up on every call rather than cached, so it follows
            // whatever FormationStatus the member currently carries.
            SetDisp(GetStatus(member), true);
            // The text of json_member must parse as an integer, otherwise int.Parse throws
            // FormatException; by then SetDisp has already run, so the display change is not
            // undone.
            int state = int.Parse(json_member.ToString());
        }

        /// <summary>
        /// 表示状態設定
        /// </summary>
        public void SetDisp(FormationStatus member, bool disp)
        {
        }

        /// <summary>
        /// 状態コピー
        /// </summary>
        public void CopyDispInfo(FormationStatus member
            , FormationStatus member_copy)
        {
        }

        /// <summary>
        /// ステータスコンポーネント取得
        /// </summary>
        private FormationStatus GetStatus(GameObject obj)
        {
            // GetComponent returns null when the object has no FormationStatus, and this null is
            // passed on to SetDisp unchecked.
            return obj.GetComponent<FormationStatus>();
        }
    }
}
