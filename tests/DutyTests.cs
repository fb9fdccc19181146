using System;
using System.Collections.Generic;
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
        [Fact]
        public void PairStartsADutyWhichTheHomeCompletesOnceTheShortcutFinishedIt()
        {
            BootRegistered();
            int first = GiveFirstSword(3);
            int second = int.Parse(ForgeSword());

            // The duty screen's start: the horse pair works for half an hour.
            var rota = DutyScreen();
            int[] slots = { first, second, 0, 0, 0, 0 };
            slots.CopyTo(DutyRota.mSlotSwordId, 0);
            rota.StartBtn();
            Assert.True(Scene.RunUntil(() => Player.duty_end_time != string.Empty));
            var now = SingletonMonoBehaviour<ApptimeManager>.Instance.now;
            Assert.InRange((DateTime.Parse(Player.duty_end_time) - now).TotalMinutes, 29.9, 30);

            // The debug panel's duty shortcut finishes it; the game started again reads the end from /login/start.
            Screens.DebugPanel().DebugChenge(false, true);
            Assert.True(Scene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Contains("Notice")));
            Assert.Contains("POST /dummylogin/dutyfinish 200", Requests);
            PlayerLoop.Reset();
            Boot();
            Assert.True(DateTime.Parse(Player.duty_end_time) <= SingletonMonoBehaviour<ApptimeManager>.Instance.now);

            // The home completes it: the end animations it loads are UI prefabs (a RectTransform, an Animator, the panel).
            var effects = ScreenAssets.Load(false,
                AssetPathUtil.GetPrefabPath("Effects/Duty/DutyFinishAnimation"), AssetPathUtil.GetPrefabPath("Effects/Duty/DutyFinishPanelAnimation"));
            foreach (GameObject prefab in effects.Values)
            {
                prefab.AddComponent<RectTransform>();
                prefab.AddComponent<Animator>();
                prefab.AddComponent<DutyStatusUpPanelManager>().mStatus = new GameObject[0];
            }
            Screens.HomeScreen().StartUpdateWithoutNewsCheck();
            Assert.True(Scene.RunUntil(() => Player.duty_end_time == string.Empty));
            Assert.Contains("POST /duty/complete 200", Requests);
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
