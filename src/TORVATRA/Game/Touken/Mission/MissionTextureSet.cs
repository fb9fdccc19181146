using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Mission
{
    /// <summary>
    /// Maps mission types and states to sprites; the constants below are indexes into fontSprite
    /// and iconSprite.
    /// </summary>
    public class MissionTextureSet : TORVATRAMonoBehaviour
    {

        /// <summary> 難易度表示用のスプライト </summary>
        public Sprite[] fontSprite;

        /// <summary> ミッションの一覧のアイコン指定用のスプライト </summary>
        public Sprite[] iconSprite;
        
        /// <summary>
        /// The values index fontSprite, so their order must match the sprites assigned in the
        /// inspector.
        /// </summary>
        public class FONT_SPRITE
        {
            /// <summary> [低]50% </summary>
            public const int FIFTY = 0;

            /// <summary> [中]80% </summary>
            public const int EIGHTY = 1;

            /// <summary> 鍛刀 </summary>
            public const int FORGE = 2;

            /// <summary> 修行 </summary>
            public const int REPAIR = 3;

            /// <summary> 遠征 </summary>
            public const int EXPEDITION = 4;

            /// <summary> 演練 </summary>
            public const int PRACTICE = 5;

            /// <summary> 出陣 </summary>
            public const int BATTLE = 6;

            /// <summary> 手入れ </summary>
            public const int PRODUCE = 7;

            /// <summary> 資材調達 </summary>
            public const int COMPOSITION = 8;

            /// <summary> 陣形決定 </summary>
            public const int FORMATION = 9;

            /// <summary> [記録]任務数 </summary>
            public const int DUTY = 10;

            /// <summary> [記録]指揮 </summary>
            public const int RECORD = 11;
        }

        /// <summary>
        /// The values index iconSprite, so their order must match the sprites assigned in the
        /// inspector.
        /// </summary>
        public class ICON_SPRITE
        {
            /// <summary> 非達成(青) </summary>
            public const int BLUE = 0;

            /// <summary> 達成時間外(赤) </summary>
            public const int RED = 1;

            /// <summary> 全部達成(紫) </summary>
            public const int PURPLE = 2;

            /// <summary> 完了のアイコン </summary>
            public const int COMPLETE = 3;

            /// <summary> [画面右上]クリアの判子 </summary>
            public const int CLEAR = 4;

            /// <summary> 無し </summary>
            public const int NONE = 5;
        }




        /// <summary>
        /// ミッションの種類に合わせ、アイコンを返す
        /// </summary>
        /// <param name="missionType"> ミッションの種類 </param>
        /// <returns> 画像 </returns>
        private Sprite getIconTexture(int missionType)
        {

            //修練追加
            switch (missionType)
            {
                case 1: // 鍛刀
                case 2: // 修行
                case 3: // 遠征
                case 4: // 演練
                case 5: // 出陣-出陣
                case 6: // 出陣-戦果
                case 7: // 出陣-戦闘
                case 15: // 修練
                    // The constant names and the comments beside the cases do not line up; the
                    // returned index is what counts.
                    return iconSprite[(int)ICON_SPRITE.RED];

                case 8:  // 手入れ(医療班)
                case 9:  // 手入れ(鍛冶班)
                case 10: // 資材調達
                case 11: // 陣形決定
                case 12: // 手入れ
                case 13: // 手入れ(陸奥)
                case 14: // 陣形決定
                    return iconSprite[(int)ICON_SPRITE.BLUE];

                case 16: // 記録-任務
                case 17: // 記録-討伐
                case 18: // 記録-収集
                    return iconSprite[(int)ICON_SPRITE.PURPLE];

                // Unknown types fall back to the blue icon instead of throwing.
                default:
                    return iconSprite[(int)ICON_SPRITE.BLUE];
            }
            
        }

        /// <summary>
        /// ミッションの種類に合わせ、中央のアイコンを返す
        /// </summary>
        /// <param name="missionType"> ミッションの種類 </param>
        /// <returns> 画像 </returns>
        private Sprite getIconTextTexture(int missionType)
        {

            //修練追加
            switch (missionType)
            {
                case 1: // 鍛刀
                    return fontSprite[(int)FONT_SPRITE.FORMATION];

                case 2: // 修行
                case 3: // 遠征
                case 4: // 演練
                case 15: //修練
                    return fontSprite[(int)FONT_SPRITE.BATTLE];

                case 5: // 出陣-出陣
                case 6: // 出陣-戦果
                    return fontSprite[(int)FONT_SPRITE.PRACTICE];

                case 7: // 出陣-戦闘
                    return fontSprite[(int)FONT_SPRITE.EXPEDITION];

                case 8:  // 手入れ(医療班)
                case 12: // 手入れ
                    return fontSprite[(int)FONT_SPRITE.FORGE];

                case 9:  // 手入れ(鍛冶班)
                case 13: // 手入れ(陸奥)
                    return fontSprite[(int)FONT_SPRITE.PRODUCE];

                case 10: // 資材調達
                    return fontSprite[(int)FONT_SPRITE.REPAIR];

                case 11: // 陣形決定
                    return fontSprite[(int)FONT_SPRITE.COMPOSITION];

                case 14: // 陣形決定
                    return fontSprite[(int)FONT_SPRITE.DUTY];

                case 16: // 記録-任務
                case 17: // 記録-討伐
                case 18: // 記録-収集
                    return fontSprite[(int)FONT_SPRITE.RECORD];

                // Unknown types fall back to the FORGE index.
                default:
                    return fontSprite[(int)FONT_SPRITE.FORGE];
            }
        }

        /// <summary>
        /// ミッションの種類に合わせ、アイコンとその上の画像を返す
        /// </summary>
        /// <param name="missionType">ミッションの種類</param>
        /// <returns>画像</returns>
        
        public Sprite[] getMissionIconTexture(int missionType)
        {
            // Element 0 is the frame icon and element 1 the text drawn on top of it.
            Sprite[] array = new Sprite[2];

            array[0] = this.getIconTexture(missionType);
            array[1] = this.getIconTextTexture(missionType);

            return array;
        }


        /// <summary>
        /// ミッションの達成状態と、達成率に合わせ、枠の横に付けるアイコンを返す
        /// </summary>
        /// <param name="missionStatus"> ミッションの達成状態 </param>
        /// <param name="achievementRate"> ミッションの達成率 </param>
        /// <returns> 画像 </returns>
        public Sprite getAchievementIcon(int missionStatus, int achievementRate)
        {
            switch (missionStatus)
            {
                case 1: // 実行中(全部id==0)
                    // The 80 check must come first, since any rate of 80 or more also passes the
                    // 50 check; 79 shows the 50% mark.
                    if (achievementRate >= 80)
                    {
                        return fontSprite[(int)FONT_SPRITE.EIGHTY];
                    }

                    if (achievementRate >= 50)
                    {
                        return fontSprite[(int)FONT_SPRITE.FIFTY];
                    }

                    return iconSprite[(int)ICON_SPRITE.NONE];

                case 2: // 成功(クリア)
                    return iconSprite[(int)ICON_SPRITE.CLEAR];

                case 3: // 達成あり
                    return iconSprite[(int)ICON_SPRITE.COMPLETE];

                default:
                    return iconSprite[(int)ICON_SPRITE.NONE];
            }
            

        }

        
    }
}
