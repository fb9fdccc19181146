namespace TORVATRA.Game.Touken.Sounds
{
    /***サウンドデーター***/
    public class SoundData
    {
        //------------ BGM
        public const int SWR_BGM_1 = 1;  //本丸
        /// <summary>
        /// BGM and SE ids share numbers; the category is given by the constant's prefix, not the
        /// value.
        /// </summary>
        public const int SWR_BGM_2 = 2;  //トップページ&遠征帰還
        public const int SWR_BGM_3 = 3;  //遠征選択
        public const int SWR_BGM_4 = 4;  //鍛刀
        public const int SWR_BGM_5 = 5;  //刀剣解体 & 刀装
        public const int SWR_BGM_6 = 6;  //手合せ
        public const int SWR_BGM_7 = 7;  //チュートリアル ＆ 手合せ編成選択
        public const int SWR_BGM_8 = 8;  //出陣選択
        public const int SWR_BGM_9 = 9;  //ボス出現
        public const int SWR_BGM_10 = 10;//出陣選択（ボス戦）
        public const int SWR_BGM_900 = 900;//戦闘BGM

        //------------　SE
        public const int SWR_SE_1 = 1;  //共通
        public const int SWR_SE_2 = 2;  //刀剣訓練-成功
        public const int SWR_SE_3 = 3;  //鍛刀
        public const int SWR_SE_4 = 4;  //刀剣解体
        public const int SWR_SE_5 = 5;  //報酬
        public const int SWR_SE_6 = 6;  //遠征成功
        public const int SWR_SE_7 = 7;  //遠征失敗 & 刀剣訓練-失敗
        public const int SWR_SE_8 = 8;  //戦闘結果（S以下）
        public const int SWR_SE_9 = 9;  //戦闘結果（S）
        public const int SWR_SE_10 = 10;//刀剣保管数オーバー
        public const int SWR_SE_11 = 11;//錬度-アップ
        public const int SWR_SE_12 = 12;//イルミネーション
        public const int SWR_SE_13 = 13;//チュートリアル-刀剣が出現
        public const int SWR_SE_14 = 14;//霊石獲得（霊石を巡回させる前）
        public const int SWR_SE_15 = 15;//霊石いただく（巡回させたあと）
        public const int SWR_SE_16 = 16;//ランクアップパフォーマンス
        public const int SWR_SE_17 = 17;//戦闘結果リザルト親速度
        public const int SWR_SE_18 = 18;//戦史確定後の判定
        public const int SWR_SE_19 = 19;//新ロゴ文字列
        public const int SWR_SE_20 = 20;//新ロゴグラフィック
        public const int SWR_SE_21 = 21;//レアとんちゃく
        public const int SWR_SE_22 = 22;//とう解説
        public const int SWR_SE_25 = 25;//700,701他

        //------------　キャラクターボイス
        //遠征
        public const int SWORD_EXPEDITION_VOICE_ID = 5;
        //本丸
        public const int SWORD_HOME_VOICE_ID_1 = 6;
        public const int SWORD_HOME_VOICE_ID_2 = 7;
        public const int SWORD_HOME_VOICE_ID_3 = 8;
        //受傷（この刀のボイス）
        public const int SWORD_INJURY_VOICE_ID = 9;
        //待機（この刀のショートボイス）
        public const int SWORD_WITE_VOICE_ID = 10;
    }
}
