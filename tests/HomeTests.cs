using TORVATRA.Game.Touken.Home;
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HomeTests : ServerTest
    {
        [Fact]
        public void HomeReplyRefreshesTheResourcesAndCountsTheWaitingPresents()
        {
            BootRegistered();
            Player.charcoal = Player.steel = Player.coolant = Player.file = 0;

            var home = Scene.Add<HomeContentsManager>(h => h.gameObject.AddComponent<HomeTutorial>().mTutorialPos = new GameObject("TutorialPos"));
            Assert.True(Scene.RunUntil(() => home.json != null));

            Assert.Contains("POST /home 200", Requests);
            Assert.Equal(new[] { 1000, 1000, 1000, 1000 }, new[] { Player.charcoal, Player.steel, Player.coolant, Player.file });
            Assert.Equal(2, (int)home.json["receive"]);
            Assert.Equal(0, (int)home.json["party"]["1"]["repair"]);
        }
    }
}
