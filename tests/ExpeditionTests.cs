using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Expedition;
using TORVATRA.Game.Touken.Home;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ExpeditionTests : ServerTest
    {
        [Fact]
        public void PartyLeavesIsFinishedByTheDebugShortcutAndComesBackWithTheReward()
        {
            BootRegistered();
            int serial = GiveFirstSword(3);
            var conquest = Scene.Add<ConfConquestManager>(c =>
            {
                c.FinishData = ScriptableObject.CreateInstance<ConquestFinishedData>();
                c.CancelData = ScriptableObject.CreateInstance<ConquestCanceledData>();
            });
            var parties = SingletonMonoBehaviour<ConfPartyDataManager>.Instance;

            // Party 1 leaves for the first field of the first era. The screen offers parties 2 to 4, which
            // missions open and the formation screen fills (neither on this branch); a new player has party 1.
            var screen = ExpeditionScreen();
            screen.SelectedEraId = 1;
            screen.SelectedAreaId = 1;
            screen.SelectedPartyId = 1;
            screen.StartCoroutine(screen.SendQuestInfo());
            Assert.True(Scene.RunUntil(() => parties.getPartyData(1).isConquest()));
            var now = SingletonMonoBehaviour<ApptimeManager>.Instance.now;
            Assert.InRange((parties.getPartyData(1).finishedAt - now).TotalMinutes, 19.9, 20);
            Assert.Equal(screen.data["now"].ToString(), screen.StartTime[0]);

            // The debug panel's expedition shortcut finishes it; the expedition screen shows it finished.
            Screens.DebugPanel().DebugChenge(true, false);
            Assert.True(Scene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Contains("Notice")));
            Assert.Contains("POST /dummylogin/conquest 200", Requests);
            ExpeditionScreen();
            Assert.True(Scene.RunUntil(() => parties.getPartyData(1).isStatusComplete(SingletonMonoBehaviour<ApptimeManager>.Instance.now)));

            // The home finds the finished party and completes it: the party waits again, the reward is in.
            Screens.HomeScreen().StartUpdateWithoutNewsCheck();
            Assert.True(Scene.RunUntil(() => conquest.conquestCompleteReceiveData != null));
            var reply = conquest.conquestCompleteReceiveData;
            Assert.True(parties.getPartyData(1).isWaiting());
            Assert.Equal("1", reply["item"]["1"]["num"].ToString());
            Assert.Equal("1030", reply["resource"]["charcoal"].ToString());
            Assert.Equal("20", reply["sword"][serial.ToString()]["exp"].ToString());
            Assert.Empty(reply["summary"].Keys);
        }

        /// <summary>
        /// The expedition screen asking for /conquest. Its OnEnable builds the whole screen from bundles
        /// and prefabs that the stand-in serves blank, so the manager stays disabled and gets the three
        /// fields OnEnable sets before the screen's own GetQuestInfo runs.
        /// </summary>
        ExpenditionManager ExpeditionScreen()
        {
            var go = Scene.Hidden("Expedition");
            var manager = go.AddComponent<ExpenditionManager>();
            manager.enabled = false;
            var objects = go.AddComponent<ExpeditionObjects>();
            var pigeon = go.AddComponent<ExpeditionPigeon>();
            go.AddComponent<HeaderContentsManager>();
            objects.PartySelectBtn = new GameObject("PartySelect", typeof(Toggle));
            objects.PartyReturnBtn = new GameObject("PartyReturn", typeof(Toggle));
            objects.PartySelectScroll = Scene.Hidden("PartySelectScroll");
            objects.PartySelectScroll.AddComponent<CustomScroll>();
            objects.CanceledData = SingletonMonoBehaviour<ConfConquestManager>.Instance.CancelData;
            pigeon.mCompleteBtn = new GameObject("Complete", typeof(Toggle), typeof(TabEvent));
            go.SetActive(true);
            Scene.SetField(manager, "eo", objects);
            Scene.SetField(manager, "ep", pigeon);
            Scene.SetField(manager, "summary", new Dictionary<int, PartyStatusData>());
            manager.StartCoroutine(manager.GetQuestInfo());
            Assert.True(Scene.RunUntil(() => manager.data != null));
            return manager;
        }
    }
}
