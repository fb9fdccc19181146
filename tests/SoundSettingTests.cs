/*
 * Checks that changes on the sound settings panel survive a restart. After a registered boot, the
 * panel is built under a GlobalMenu, and the music volume and voice switches are changed before
 * the panel closes. The player loop is reset and a second boot follows. The resident SoundManager
 * must then report the saved values, and a new panel must show them and restore the voice volume
 * when the voice is unmuted.
 */
using System;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SoundSettingTests : ServerTest
    {
        /// <summary>The settings panel under the global menu, whose Bg holds the menu's close toggle.</summary>
        static SoundSetting OpenPanel()
        {
            // The GlobalMenu/Bg/GlobalMenuCloseBtn chain is built around the panel's object. That
            // object stays inactive until every reference is set, and only then is Initialize
            // called by hand.
            var menu = new GameObject("GlobalMenu");
            var bg = new GameObject("Bg");
            bg.transform.SetParent(menu.transform, false);
            new GameObject("GlobalMenuCloseBtn", typeof(Toggle)).transform.SetParent(bg.transform, false);
            var go = Scene.Hidden("SoundSetting");
            go.transform.SetParent(menu.transform, false);
            var panel = go.AddComponent<SoundSetting>();
            Func<Slider> slider = () => new GameObject("Slider", typeof(Slider)).GetComponent<Slider>();
            Func<Image> image = () => new GameObject("Image").AddComponent<Image>();
            Func<GameObject> text = () => new GameObject("Text");
            Func<RectTransform> icon = () => new GameObject("Icon", typeof(RectTransform)).GetComponent<RectTransform>();
            panel.volMusic = slider(); panel.volSe = slider(); panel.volVoice = slider();
            panel.FreeVoiceOnTextObj = text(); panel.FreeVoiceOffTextObj = text();
            panel.AllSoundOnTextObj = text(); panel.AllSoundOffTextObj = text();
            panel.PushOnTextObj = text(); panel.PushOffTextObj = text();
            panel.FreeVoiceRadiusIconRect = icon(); panel.AllSoundRadiusIconRect = icon(); panel.PushRadiusIconRect = icon();
            panel.FreeVoiceBtnImg = image(); panel.AllSoundBtnImg = image(); panel.PushBtnImg = image();
            panel.MusicSettingIcon = image(); panel.SoundSettingIcon = image(); panel.VoiceSettingIcon = image();
            go.SetActive(true);
            panel.Initialize();
            return panel;
        }

        [Fact]
        public void VolumesAndSwitchesSetOnThePanelAreReadBackAfterANewStart()
        {
            BootRegistered();
            var panel = OpenPanel();
            panel.volMusic.value = 0.7f;
            panel.SaveBGM();
            panel.FreeVoice();
            PlayerLoop.RunFrames(10);
            panel.VolVoice();
            panel.CloseSettingButton();

            // The reset comes before the second Boot, so the values asserted below are the ones
            // that boot produces.
            PlayerLoop.Reset();
            Boot();

            var sound = SingletonMonoBehaviour<SoundManager>.Instance;
            Assert.Equal(0.7f, sound.BGMVolume);
            Assert.True(sound.FreeVoice);
            Assert.True(sound.VoiceMute);
            // The voice button muted the voice, so its volume reads 0 here.
            Assert.Equal(0f, sound.VoiceVolume);
            Assert.False(sound.MuteAll);
            // Unmuting the voice on the panel brings back the volume it had before.
            panel = OpenPanel();
            Assert.Equal(0.7f, panel.volMusic.value);
            panel.VolVoice();
            // Unmuting brings the volume back to 0.5, the value held before the mute, rather than
            // leaving it at 0.
            Assert.Equal(0.5f, sound.VoiceVolume);
            Assert.False(sound.VoiceMute);
        }
    }
}
