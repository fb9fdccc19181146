/*
 * Runs a sound settings panel whose three sliders set BGM, sound effect and voice volume and whose
 * three toggles switch FreeVoice, mute-all and PushSound, all stored on the SoundManager
 * singleton. Initialize copies the manager's state into the controls. The per-channel save methods
 * then write slider values back and keep each channel's mute flag and the shared mute-all toggle
 * consistent. Button handlers flip flags and stash or restore volumes under PlayerPrefs keys.
 * Toggle icons sit at x = -49.4 when shown as On and 49.4 when Off: iTween slides them during
 * input and SendMessage jumps them on load, and TweenFlag makes the handlers ignore input while a
 * slide runs.
 */
using UnityEngine;
using TORVATRA.Game.Touken;

using TORVATRA.Game.Touken.Common;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Conf
{
    public class SoundSetting : TORVATRAMonoBehaviour
    {
        /// <summary>
        /// PlayerPrefs key for the music volume to restore when music or mute-all is switched back
        /// on; a stored 0 makes the restore use a fallback value.
        /// </summary>
        private const string RETURN_VOL_BGM_ = "SOUND_SETTING_RETURN_VOL_BGM_";
        /// <summary>
        /// Same as the music key, for sound effect volume.
        /// </summary>
        private const string RETURN_VOL_SE_ = "SOUND_SETTING_RETURN_VOL_SE_";
        /// <summary>
        /// Same as the music key, for voice volume.
        /// </summary>
        private const string RETURN_VOL_VOICE_ = "SOUND_SETTING_RETURN_VOL_VOICE_";

        public Slider volMusic;
        public Slider volSe;
        public Slider volVoice;

        public AudioClip ButtonSounds;

        // かんたん台詞
        public GameObject FreeVoiceOnTextObj;
        public GameObject FreeVoiceOffTextObj;

        // 消音
        public GameObject AllSoundOnTextObj;
        public GameObject AllSoundOffTextObj;

        // スマートフォンのプッシュ通知
        public GameObject PushOnTextObj;
        public GameObject PushOffTextObj;

        public RectTransform FreeVoiceRadiusIconRect;
        public RectTransform AllSoundRadiusIconRect;
        public RectTransform PushRadiusIconRect;

        // かんたん台詞
        public Image FreeVoiceBtnImg;
        // 消音
        public Image AllSoundBtnImg;
        // スマートフォンのプッシュ通知
        public Image PushBtnImg;

        public Image MusicSettingIcon;
        public Image SoundSettingIcon;
        public Image VoiceSettingIcon;

        public Sprite MeterIconOn;
        public Sprite MeterIconOff;

        private GameObject GlobalCloseButton;
        /// <summary>
        /// False while a toggle icon tween runs: Tween clears it and complete sets it again, and
        /// each button handler does nothing while it is false.
        /// </summary>
        private bool TweenFlag = true;
        public GameObject PushContent;
        static bool saveFlg = true;
        /// <summary>
        /// Entry point for showing the panel; it only runs Load.
        /// </summary>
        public void Initialize()
        {
            Load();
        }

        /// <summary>
        /// Copies SoundManager state into the controls without tweening, then runs Save so the
        /// meter icons and channel mute flags match the slider values.
        /// </summary>
        private void Load()
        {
            volMusic.value = SingletonMonoBehaviour<SoundManager>.Instance.BGMVolume;
            volSe.value = SingletonMonoBehaviour<SoundManager>.Instance.SEVolume;
            volVoice.value = SingletonMonoBehaviour<SoundManager>.Instance.VoiceVolume;
            if (SingletonMonoBehaviour<SoundManager>.Instance.FreeVoice)
            {
                // With FreeVoice set, the button image is hidden, the Off text shown and the icon
                // placed at x = 49.4; SendMessage calls FreeVoiceRadiusIcon directly, so no tween
                // starts and TweenFlag stays true.
                SendOffSet(FreeVoiceBtnImg, FreeVoiceOnTextObj, FreeVoiceOffTextObj, "FreeVoiceRadiusIcon");
            }
            else if (!SingletonMonoBehaviour<SoundManager>.Instance.FreeVoice)
            {
                SendOnSet(FreeVoiceBtnImg, FreeVoiceOnTextObj, FreeVoiceOffTextObj, "FreeVoiceRadiusIcon");
            }

            if (SingletonMonoBehaviour<SoundManager>.Instance.MuteAll)
            {
                SendOffSet(AllSoundBtnImg, AllSoundOnTextObj, AllSoundOffTextObj, "AllSoundRadiusIcon");
                // While everything is muted the sliders show 0 whatever the stored volumes are, so
                // the Save below marks each channel muted.
                volMusic.value = 0;
                volSe.value = 0;
                volVoice.value = 0;
            }
            else if (!SingletonMonoBehaviour<SoundManager>.Instance.MuteAll)
            {
                SendOnSet(AllSoundBtnImg, AllSoundOnTextObj, AllSoundOffTextObj, "AllSoundRadiusIcon");
            }
            if (SingletonMonoBehaviour<SoundManager>.Instance.PushSound)
            {
                SendOffSet(PushBtnImg, PushOnTextObj, PushOffTextObj, "PushRadiusIcon");
            }
            
            else if (!SingletonMonoBehaviour<SoundManager>.Instance.PushSound)
            {
                SendOnSet(PushBtnImg, PushOnTextObj, PushOffTextObj, "PushRadiusIcon");

            }

            // Save writes 0 into the restore key of every slider at 0, which after a mute-all load
            // would wipe the volumes to restore; they are read here and written back afterwards.
            var old_money_VOL = PlayerPrefs.GetFloat(RETURN_VOL_BGM_);
            var old_sound_VOL = PlayerPrefs.GetFloat(RETURN_VOL_SE_);
            var old_voice_VOL = PlayerPrefs.GetFloat(RETURN_VOL_VOICE_);
            Save();
            PlayerPrefs.SetFloat(RETURN_VOL_BGM_, old_money_VOL);
            PlayerPrefs.SetFloat(RETURN_VOL_SE_, old_sound_VOL);
            PlayerPrefs.SetFloat(RETURN_VOL_VOICE_, old_voice_VOL);
        }

        /// <summary>
        /// Runs the three channel saves in order; each may flip MuteAll, and the later ones see the
        /// flag as the earlier ones left it.
        /// </summary>
        public void Save()
        {
            SaveBGM();
            SaveSE();
            SaveVOICE();


        }

        /// <summary>
        /// Pushes the music slider into SoundManager and derives BGMMute from it: 0 mutes the
        /// channel, stores 0 as its restore volume and shows the off meter icon, and any other
        /// value unmutes it.
        /// </summary>
        public void SaveBGM()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.BGMVolume = volMusic.value;
            // Start value only; both branches below overwrite BGMMute.
            SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = SingletonMonoBehaviour<SoundManager>.Instance.MuteAll;
            if (volMusic.value == 0)
            {
                PlayerPrefs.SetFloat(RETURN_VOL_BGM_, 0);
                SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = true;
                MusicSettingIcon.sprite = MeterIconOff;
                // When all three sliders reach 0, mute-all is switched on and its toggle slid to
                // Off; e.g. BGM 0, SE 0, voice 0 with MuteAll false ends with MuteAll true and a
                // tween started.
                if (!SingletonMonoBehaviour<SoundManager>.Instance.MuteAll && volSe.value == 0 && volVoice.value == 0)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.MuteAll = true;
                    SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = true;
                    OffSet(AllSoundBtnImg, AllSoundOnTextObj, AllSoundOffTextObj, "AllSoundRadiusIcon");
                }
            }
            else
            {
                SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = false;
                MusicSettingIcon.sprite = MeterIconOn;
                // Any audible channel cancels mute-all and slides its toggle back to On.
                if (SingletonMonoBehaviour<SoundManager>.Instance.MuteAll)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.MuteAll = false;
                    SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = false;
                    OnSet(AllSoundBtnImg, AllSoundOnTextObj, AllSoundOffTextObj, "AllSoundRadiusIcon");
                }
            }
        }

        /// <summary>
        /// Same rules as SaveBGM, applied to the sound effect slider, SEMute and SoundSettingIcon.
        /// </summary>
        public void SaveSE()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.SEVolume = volSe.value;
            SingletonMonoBehaviour<SoundManager>.Instance.SEMute = SingletonMonoBehaviour<SoundManager>.Instance.MuteAll;
            if (volSe.value == 0)
            {
                PlayerPrefs.SetFloat(RETURN_VOL_SE_, 0);
                SingletonMonoBehaviour<SoundManager>.Instance.SEMute = true;
                SoundSettingIcon.sprite = MeterIconOff;
                if (!SingletonMonoBehaviour<SoundManager>.Instance.MuteAll && volMusic.value == 0 && volVoice.value == 0)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.MuteAll = true;
                    SingletonMonoBehaviour<SoundManager>.Instance.SEMute = true;
                    OffSet(AllSoundBtnImg, AllSoundOnTextObj, AllSoundOffTextObj, "AllSoundRadiusIcon");
                }
            }
            else
            {
                SingletonMonoBehaviour<SoundManager>.Instance.SEMute = false;
                SoundSettingIcon.sprite = MeterIconOn;
                if (SingletonMonoBehaviour<SoundManager>.Instance.MuteAll)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.MuteAll = false;
                    SingletonMonoBehaviour<SoundManager>.Instance.SEMute = false;
                    OnSet(AllSoundBtnImg, AllSoundOnTextObj, AllSoundOffTextObj, "AllSoundRadiusIcon");
                }
            }
        }

        /// <summary>
        /// Same rules as SaveBGM, applied to the voice slider, VoiceMute and VoiceSettingIcon.
        /// </summary>
        public void SaveVOICE()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.VoiceVolume = volVoice.value;
            SingletonMonoBehaviour<SoundManager>.Instance.VoiceMute = SingletonMonoBehaviour<SoundManager>.Instance.MuteAll;
            if (volVoice.value == 0)
            {
                PlayerPrefs.SetFloat(RETURN_VOL_VOICE_, 0);
                SingletonMonoBehaviour<SoundManager>.Instance.VoiceMute = true;
                VoiceSettingIcon.sprite = MeterIconOff;
                if (!SingletonMonoBehaviour<SoundManager>.Instance.MuteAll && volMusic.value == 0 && volSe.value == 0)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.MuteAll = true;
                    SingletonMonoBehaviour<SoundManager>.Instance.VoiceMute = true;
                    OffSet(AllSoundBtnImg, AllSoundOnTextObj, AllSoundOffTextObj, "AllSoundRadiusIcon");
                }
            }
            else
            {
                SingletonMonoBehaviour<SoundManager>.Instance.VoiceMute = false;
                VoiceSettingIcon.sprite = MeterIconOn;
                if (SingletonMonoBehaviour<SoundManager>.Instance.MuteAll)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.MuteAll = false;
                    SingletonMonoBehaviour<SoundManager>.Instance.VoiceMute = false;
                    OnSet(AllSoundBtnImg, AllSoundOnTextObj, AllSoundOffTextObj, "AllSoundRadiusIcon");
                }
            }
        }

        /// <summary>
        /// Music on/off button: unmuting restores the stored volume, or 0.05 when the stored value
        /// is 0; muting stores the current volume and drops the slider to 0.
        /// </summary>
        public void VolMusic()
        {
            if (TweenFlag)
            {
                if (SingletonMonoBehaviour<SoundManager>.Instance.BGMMute)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = false;
                    volMusic.value = PlayerPrefs.GetFloat(RETURN_VOL_BGM_);
                    if (volMusic.value == 0)
                    {
                        volMusic.value = 0.05f;
                    }
                }
                else if (!SingletonMonoBehaviour<SoundManager>.Instance.BGMMute)
                {
                    PlayerPrefs.SetFloat(RETURN_VOL_BGM_, volMusic.value);
                    SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = true;
                    volMusic.value = 0;
                }
                // SaveBGM writes 0 to the restore key when the slider is 0, so the key is kept
                // around the call; e.g. muting at 0.6 stores 0.6, SaveBGM overwrites it with 0,
                // and 0.6 is put back afterwards.
                var old_money_VOL = PlayerPrefs.GetFloat(RETURN_VOL_BGM_);
                SaveBGM();
                PlayerPrefs.SetFloat(RETURN_VOL_BGM_, old_money_VOL);
            }
        }

        /// <summary>
        /// Same toggle as VolMusic for sound effects, with the same 0.05 fallback.
        /// </summary>
        public void VolSe()
        {
            if (TweenFlag)
            {
                if (SingletonMonoBehaviour<SoundManager>.Instance.SEMute)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.SEMute = false;
                    volSe.value = PlayerPrefs.GetFloat(RETURN_VOL_SE_);
                    if (volSe.value == 0)
                    {
                        volSe.value = 0.05f;
                    }
                }
                else if (!SingletonMonoBehaviour<SoundManager>.Instance.SEMute)
                {
                    PlayerPrefs.SetFloat(RETURN_VOL_SE_, volSe.value);
                    SingletonMonoBehaviour<SoundManager>.Instance.SEMute = true;
                    volSe.value = 0;
                }
                var old_sound_VOL = PlayerPrefs.GetFloat(RETURN_VOL_SE_);
                SaveSE();
                PlayerPrefs.SetFloat(RETURN_VOL_SE_, old_sound_VOL);
            }
        }

        /// <summary>
        /// Same toggle as VolMusic for voice, with a smaller fallback of 0.025.
        /// </summary>
        public void VolVoice()
        {
            if (TweenFlag)
            {
                if (SingletonMonoBehaviour<SoundManager>.Instance.VoiceMute)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.VoiceMute = false;
                    volVoice.value = PlayerPrefs.GetFloat(RETURN_VOL_VOICE_);
                    if (volVoice.value == 0)
                    {
                        volVoice.value = 0.025f;
                    }
                }
                else if (!SingletonMonoBehaviour<SoundManager>.Instance.VoiceMute)
                {
                    PlayerPrefs.SetFloat(RETURN_VOL_VOICE_, volVoice.value);
                    SingletonMonoBehaviour<SoundManager>.Instance.VoiceMute = true;
                    volVoice.value = 0;
                }
                var old_voice_VOL = PlayerPrefs.GetFloat(RETURN_VOL_VOICE_);
                SaveVOICE();
                PlayerPrefs.SetFloat(RETURN_VOL_VOICE_, old_voice_VOL);
            }
        }

        /// <summary>
        /// Flips FreeVoice and slides its toggle; clearing the flag shows On and setting it shows
        /// Off, the same mapping Load uses.
        /// </summary>
        public void FreeVoice()
        {
            if (TweenFlag)
            {
                if (SingletonMonoBehaviour<SoundManager>.Instance.FreeVoice)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.FreeVoice = false;
                    OnSet(FreeVoiceBtnImg, FreeVoiceOnTextObj, FreeVoiceOffTextObj, "FreeVoiceRadiusIcon");
                }
                else if (!SingletonMonoBehaviour<SoundManager>.Instance.FreeVoice)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.FreeVoice = true;
                    OffSet(FreeVoiceBtnImg, FreeVoiceOnTextObj, FreeVoiceOffTextObj, "FreeVoiceRadiusIcon");
                }
            }
        }

        /// <summary>
        /// Mute-all button. Switching it off restores the three stored volumes, replacing each
        /// stored 0 with a default (BGM 0.2, SE 0.33, voice 0.5); switching it on stores the
        /// current volumes and zeros all sliders.
        /// </summary>
        public void AllSound()
        {
            if (TweenFlag)
            {
                // MuteAll changes before Save runs, so the channel saves find it already matching
                // the sliders and do not slide the mute-all toggle a second time.
                if (SingletonMonoBehaviour<SoundManager>.Instance.MuteAll)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.MuteAll = false;
                    OnSet(AllSoundBtnImg, AllSoundOnTextObj, AllSoundOffTextObj, "AllSoundRadiusIcon");
                    volMusic.value = PlayerPrefs.GetFloat(RETURN_VOL_BGM_);
                    volSe.value = PlayerPrefs.GetFloat(RETURN_VOL_SE_);
                    volVoice.value = PlayerPrefs.GetFloat(RETURN_VOL_VOICE_);
                    if(volMusic.value == 0)
                    {
                        volMusic.value = 0.2f;
                    }
                    if (volSe.value == 0)
                    {
                        volSe.value = 0.33f;
                    }
                    if (volVoice.value == 0)
                    {
                        volVoice.value = 0.5f;
                    }
                }
                else if (!SingletonMonoBehaviour<SoundManager>.Instance.MuteAll)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.MuteAll = true;
                    OffSet(AllSoundBtnImg, AllSoundOnTextObj, AllSoundOffTextObj, "AllSoundRadiusIcon");
                    PlayerPrefs.SetFloat(RETURN_VOL_BGM_, volMusic.value);
                    PlayerPrefs.SetFloat(RETURN_VOL_SE_, volSe.value);
                    PlayerPrefs.SetFloat(RETURN_VOL_VOICE_, volVoice.value);
                    volMusic.value = 0;
                    volSe.value = 0;
                    volVoice.value = 0;
                }
                // Keys are kept around Save as in Load; otherwise muting would replace the volumes
                // just stored with zeros.
                var old_money_VOL = PlayerPrefs.GetFloat(RETURN_VOL_BGM_);
                var old_sound_VOL = PlayerPrefs.GetFloat(RETURN_VOL_SE_);
                var old_voice_VOL = PlayerPrefs.GetFloat(RETURN_VOL_VOICE_);
                Save();
                PlayerPrefs.SetFloat(RETURN_VOL_BGM_, old_money_VOL);
                PlayerPrefs.SetFloat(RETURN_VOL_SE_, old_sound_VOL);
                PlayerPrefs.SetFloat(RETURN_VOL_VOICE_, old_voice_VOL);
            }

        }

        /// <summary>
        /// Same pattern as FreeVoice, for the PushSound flag.
        /// </summary>
        public void PushSound()
        {
            if (TweenFlag)
            {
                if (SingletonMonoBehaviour<SoundManager>.Instance.PushSound)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PushSound = false;
                    OnSet(PushBtnImg, PushOnTextObj, PushOffTextObj, "PushRadiusIcon");
                }
                else if (!SingletonMonoBehaviour<SoundManager>.Instance.PushSound)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PushSound = true;
                    OffSet(PushBtnImg, PushOnTextObj, PushOffTextObj, "PushRadiusIcon");
                }
            }
        }

        /// <summary>
        /// Shows a toggle's On state and slides its icon from 49.4 to -49.4; FuncName must name one
        /// of the RadiusIcon methods, which iTween calls with each intermediate value.
        /// </summary>
        void OnSet(Image BtImg, GameObject OnTextObj, GameObject OffTextObj, string FuncName)
        {
            BtImg.enabled = true;
            OnTextObj.SetActive(true);
            OffTextObj.SetActive(false);
            Tween(49.4f, -49.4f, FuncName);

        }

        /// <summary>
        /// Mirror of OnSet: shows Off and slides the icon from -49.4 to 49.4.
        /// </summary>
        void OffSet(Image BtImg, GameObject OnTextObj, GameObject OffTextObj, string FuncName)
        {
            BtImg.enabled = false;
            OnTextObj.SetActive(false);
            OffTextObj.SetActive(true);
            Tween(-49.4f, 49.4f, FuncName);
        }

        /// <summary>
        /// Sets the On state at once: SendMessage calls the named method on this GameObject with
        /// -49.4, so no tween runs and TweenFlag is left unchanged.
        /// </summary>
        void SendOnSet(Image BtImg, GameObject OnTextObj, GameObject OffTextObj, string FuncName)
        {
            BtImg.enabled = true;
            OnTextObj.SetActive(true);
            OffTextObj.SetActive(false);
            SendMessage(FuncName, -49.4f);
        }

        /// <summary>
        /// Instant Off counterpart of SendOnSet, placing the icon at 49.4.
        /// </summary>
        void SendOffSet(Image BtImg, GameObject OnTextObj, GameObject OffTextObj, string FuncName)
        {
            BtImg.enabled = false;
            OnTextObj.SetActive(false);
            OffTextObj.SetActive(true);
            SendMessage(FuncName, 49.4f);
        }

        /// <summary>
        /// Starts a 0.1 second linear iTween value animation, calling funcname on this GameObject
        /// on every update and complete at the end; handlers stay blocked until then.
        /// </summary>
        public void Tween(float from, float to, string funcname)
        {
            TweenFlag = false;
            iTween.ValueTo(this.gameObject, iTween.Hash
             (
                 "from", from,
                 "to", to,
                 "time", 0.1f,
                 "easetype", iTween.EaseType.linear,
                 "onupdate", funcname,
                 "oncomplete", "complete",
                 "oncompletetarget", gameObject
             ));
        }

        /// <summary>
        /// Tween update or SendMessage target; moves the icon horizontally and keeps y at 0.
        /// </summary>
        public void FreeVoiceRadiusIcon(float value)
        {
            FreeVoiceRadiusIconRect.anchoredPosition = new Vector2(value, 0);
        }

        public void AllSoundRadiusIcon(float value)
        {
            AllSoundRadiusIconRect.anchoredPosition = new Vector2(value, 0);
        }

        public void PushRadiusIcon(float value)
        {
            PushRadiusIconRect.anchoredPosition = new Vector2(value, 0);
        }

        /// <summary>
        /// Named as the oncomplete callback in Tween; lets the button handlers run again.
        /// </summary>
        void complete()
        {
            TweenFlag = true;
        }

        /// <summary>
        /// Asks SoundManager to persist the sound data, plays the button sound, makes the global
        /// menu close toggle interactable again, hides this panel and resets the back-key callback.
        /// </summary>
        public void CloseSettingButton()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.SetSoundData();
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(ButtonSounds);
            // The lookup depends on the names Bg and GlobalMenuCloseBtn under this panel's parent.
            GlobalCloseButton = this.transform.parent.FindChild("Bg").FindChild("GlobalMenuCloseBtn").gameObject;
            GlobalCloseButton.GetComponent<Toggle>().interactable = true;
            this.gameObject.SetActive(false);
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
        }
    }
}
