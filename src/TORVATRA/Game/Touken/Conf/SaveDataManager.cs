/*
 * Static wrapper that keeps sound and push settings in Unity PlayerPrefs, turning each KEY into a
 * string key by using its numeric value as an index into str_key_tbl.
 */
using System;
using UnityEngine;
using LitJson;

using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Conf
{
    public class SaveDataManager
    {
        /// <summary>
        /// TOP_, SOUND_SETTING_TOP_ and SOUND_SETTING_FLG_SAVE_ all equal 0, MUSIC to PUSH are 1 to
        /// 6, and SOUND_SETTING_END_ and MAX_NUM_ are 7, past the last table index, so passing them
        /// throws IndexOutOfRangeException.
        /// </summary>
        public enum KEY
        {
            TOP_ = 0,

            // サウンド設定
            SOUND_SETTING_TOP_ = 0,
            SOUND_SETTING_FLG_SAVE_ = 0,
            MUSIC,
            SE,
            VOICE,
            FREEVOICE,
            ALLSOUND,
            PUSH,
            SOUND_SETTING_END_,

            MAX_NUM_ = SOUND_SETTING_END_
        }

        /// <summary>
        /// Entry n must be the name for KEY value n; a new KEY member needs its string added here
        /// in the same position.
        /// </summary>
        static string[] str_key_tbl = {
            "SOUND_SETTING_FLG_SAVE_",
            "MUSIC",
            "SE",
            "VOICE",
            "FREEVOICE",
            "ALLSOUND",
            "PUSH",
        };

        // データを書き込む
        public static void SetInt(KEY key, int val)
        {
            PlayerPrefs.SetInt(str_key_tbl[Convert.ToInt32(key)], val);
        }

        public static void SetFloat(KEY key, float val)
        {
            PlayerPrefs.SetFloat(str_key_tbl[Convert.ToInt32(key)], val);
        }

        public static void SetString(KEY key, string val)
        {
            PlayerPrefs.SetString(str_key_tbl[Convert.ToInt32(key)], val);
        }

        // データを読み込む
        public static int GetInt(KEY key)
        {
            // For a key never written, PlayerPrefs returns the type's default, such as 0.
            return PlayerPrefs.GetInt(str_key_tbl[Convert.ToInt32(key)]);
        }

        public static float GetFloat(KEY key)
        {
            return PlayerPrefs.GetFloat(str_key_tbl[Convert.ToInt32(key)]);
        }

        public static string GetString(KEY key)
        {
            return PlayerPrefs.GetString(str_key_tbl[Convert.ToInt32(key)]);
        }

        // データを削除
        public static void Delete(KEY key)
        {
            PlayerPrefs.DeleteKey(str_key_tbl[Convert.ToUInt32(key)]);
        }
    }
}
