/*
 * Keeps one persistent player for button sound effects. On start it copies each configured clip's
 * mp3 from StreamingAssets into the temporary cache and registers it in a SoundPool under the clip
 * name. Each of the four public play methods reads the saved "SE" volume and then plays a fixed
 * index in ButtonSounds: 0 decision, 1 cancel, 2 selection, 3 page turn. The order of that list
 * therefore decides which sound each button makes.
 */
using TORVATRA.Game.Media;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
    public class ButtonSEManager : SingletonMonoBehaviour<ButtonSEManager>
    {
        /**
         * SEのコンテンツ
         */
        public List<AudioClip> ButtonSounds;

        /**
         * ボタン音再生プール
         */
        private SoundPool soundPool = null;

        public float volume;


        public void Awake()
        {
            ///二つ目以降を削除
            if (this != SingletonMonoBehaviour<ButtonSEManager>.Instance)
            {
                Destroy(this);
                return;
            }

            DontDestroyOnLoad(this);
        }

        // Use this for initialization
        void Start()
        {
            StartCoroutine(LoadSoundFileToPool());
        }

        IEnumerator LoadSoundFileToPool()
        {
            //ボタン音再生用のpool取得
            soundPool = SoundPool.getInstance(5);
            for (int i = 0; i < ButtonSounds.Count; i++)
            {
                string streamingPath = Application.streamingAssetsPath + "/sounds/" + ButtonSounds[i].name + ".mp3";
                // The streaming asset is read through WWW and its bytes are written into the
                // temporary cache; the pool then loads the clip from that cache path, not from
                // StreamingAssets.
                WWW www = new WWW(streamingPath);
                yield return www;
                string cachePath = Application.temporaryCachePath + "/" + ButtonSounds[i].name + ".mp3";;
                System.IO.File.WriteAllBytes(cachePath, www.bytes);
                soundPool.load(ButtonSounds[i].name, cachePath);
            }
            yield break;
        }

        //ボタン音メソッド

        //決定
        public void DecisionPlaySound()
        {
            // The SE setting defaults to 1 when no value has been saved yet.
            if (!PlayerPrefs.HasKey("SE")) PlayerPrefs.SetFloat("SE", 1);

            // The volume is reread from PlayerPrefs on every press, so a changed SE setting
            // applies to the very next sound.
            volume = PlayerPrefs.GetFloat("SE");

            PlaySoundWithNoDelay(0);
        }

        //キャンセル
        public void CancelPlaySound()
        {
            if (!PlayerPrefs.HasKey("SE")) PlayerPrefs.SetFloat("SE", 1);

            volume = PlayerPrefs.GetFloat("SE");

            PlaySoundWithNoDelay(1);
        }

        //選択(カーソルなどの移動及び、項目の選択)
        public void SelectionPlaySound()
        {
            if (!PlayerPrefs.HasKey("SE")) PlayerPrefs.SetFloat("SE", 1);

            volume = PlayerPrefs.GetFloat("SE");

            PlaySoundWithNoDelay(2);
        }

        //ページ送り
        public void PagerClickPlaySound()
        {
            if (!PlayerPrefs.HasKey("SE")) PlayerPrefs.SetFloat("SE", 1);

            volume = PlayerPrefs.GetFloat("SE");

            PlaySoundWithNoDelay(3);
        }

        //Wait無し再生
        private void PlaySoundWithNoDelay(int Clip)
        {
            // Requires the pool created by LoadSoundFileToPool, and looks the clip up by the same
            // name it was loaded under.
            soundPool.play(ButtonSounds[Clip].name, volume, false);
        }
    }
}
