using System;
using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Duty;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class DutyTests : SwordTest
    {
        /// <summary>
        /// A pair (the first sword and a forged one) starts a duty on the duty screen, whose scene (AdvManager.AdvDutyStart)
        /// plays to its end, each sword's duty line in turn, then goes home; once the debug panel's shortcut has finished the
        /// duty, the home completes it and plays the duty's end scene to its end.
        /// </summary>
        [Fact]
        public void PairStartsADutyWhichTheHomeCompletesOnceTheShortcutFinishedIt()
        {
            BootRegistered();
            ScreenAssets.LoadMasterData();
            int first = GiveFirstSword(3);
            int second = int.Parse(ForgeSword());

            // The duty screen's start: the horse pair works for half an hour, and the pair talks (the scene's type 1, the
            // swords' work art and their duty lines 34), each line tapped on as it shows.
            AdvManager scene = DutyScene(3, 12);
            var rota = DutyScreen();
            int[] slots = { first, second, 0, 0, 0, 0 };
            slots.CopyTo(DutyRota.mSlotSwordId, 0);
            rota.StartBtn();
            Assert.True(Scene.RunUntil(() => Player.duty_end_time != string.Empty));
            var now = SingletonMonoBehaviour<ApptimeManager>.Instance.now;
            Assert.InRange((DateTime.Parse(Player.duty_end_time) - now).TotalMinutes, 29.9, 30);
            Assert.True(Screens.PlayStory(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Contains("Home")));
            Assert.Equal("Line 34 of Twelve", scene.advMessage.TextFild.text);

            // The debug panel's duty shortcut finishes it; the game started again reads the end from /login/start.
            Screens.DebugPanel().DebugChenge(false, true);
            Assert.True(Scene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Contains("Notice")));
            Assert.Contains("POST /dummylogin/dutyfinish 200", Requests);
            PlayerLoop.Reset();
            Boot();
            Assert.True(DateTime.Parse(Player.duty_end_time) <= SingletonMonoBehaviour<ApptimeManager>.Instance.now);

            // The home completes it; then the pair's end scene plays (their duty lines 37), left on screen for the home's panel.
            scene = HomeDutyEnd(3, 12);
            Screens.HomeScreen().StartUpdateWithoutNewsCheck();
            Assert.True(Scene.RunUntil(() => Player.duty_end_time == string.Empty));
            Assert.Contains("POST /duty/complete 200", Requests);
            Assert.True(Screens.PlayStory(() => scene.advEffect != null && !scene.advEffect.DutyMaterialFlag));
            Assert.Equal("Line 37 of Twelve", scene.advMessage.TextFild.text);
            Assert.DoesNotContain("Error", UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }

        /// <summary>
        /// What the home's end of a duty takes, as their bundles hold them once loaded: the sword sprites, the end animations
        /// (UI prefabs: a RectTransform, an Animator, the panel) and the pair's scene (DutyScene).
        /// </summary>
        internal static AdvManager HomeDutyEnd(params int[] swordIds)
        {
            var effects = ScreenAssets.Load(false,
                AssetPathUtil.GetPrefabPath("Effects/Duty/DutyFinishAnimation"), AssetPathUtil.GetPrefabPath("Effects/Duty/DutyFinishPanelAnimation"));
            foreach (GameObject prefab in effects.Values)
            {
                prefab.AddComponent<RectTransform>();
                prefab.AddComponent<Animator>();
                prefab.AddComponent<DutyStatusUpPanelManager>().mStatus = new GameObject[0];
            }
            ScreenAssets.PrepareSwordSprites();
            return DutyScene(swordIds);
        }

        /// <summary>
        /// The duty's scene as AdvManager plays it: the resident AdvManager with its ADV prefab (Screens.Adv), the duty's
        /// panel with its CanvasGroup and the swords' work art with its Image, as their bundles hold them once loaded.
        /// </summary>
        static AdvManager DutyScene(params int[] swordIds)
        {
            const string panel = "Touken/Prefabs/ADV/AdvEffects/DutyTypePanel.prefab";
            string[] art = swordIds.Select(id => $"Touken/Prefabs/Characters/Swords/{id:D6}/Common/Work.prefab").ToArray();
            var assets = ScreenAssets.Load(false, art.Append(panel).ToArray());
            foreach (string path in art) ((GameObject)assets[path]).AddComponent<Image>();
            ((GameObject)assets[panel]).AddComponent<CanvasGroup>();
            return Screens.Adv();
        }

        /// <summary>
        /// The duty screen. Its Update asks for /duty and builds the sword list and slots from bundles the
        /// stand-in serves blank, so it stays disabled: the player's slot choice is handed to it as
        /// SelectBtn leaves it, in DutyRota.mSlotSwordId.
        /// </summary>
        DutyRota DutyScreen()
        {
            var go = Scene.Hidden("Duty");
            var rota = go.AddComponent<DutyRota>();
            rota.enabled = false;
            rota.mConfPlayer = Player;
            rota.mSlotSelect = new FormationStatus[0];
            rota.mStartBtn = new GameObject("Start");
            rota.mDutyingBoard = new GameObject("Dutying");
            rota.mStartAnime = new GameObject("StartAnime", typeof(Animator));
            rota.mStartAnimeSkip = new GameObject("Skip").AddComponent<Toggle>();
            go.SetActive(true);
            return rota;
        }
    }
}
