using Xunit;
using LoadedScenes = UnityEngine.SceneManagement.SceneManager;

namespace Tests
{
    public class BootTests : ServerTest
    {
        [Fact]
        public void NewPlayerGetsAGuestAccountLogsInAndReachesTheNextScene()
        {
            Boot();

            Assert.Equal(new[] { "World" }, LoadedScenes.LoadedScenes);
            Assert.Contains("POST /sp/guest 200", Requests);
            Assert.Contains("GET /login/sp/ 200", Requests);
            Assert.Equal("Guest", GameDataManager.Load<string>("PlayType"));
            Assert.NotEmpty(GameDataManager.Load<string>("passwd"));
        }

        [Fact]
        public void RegisteredPlayerLogsIntoItsWorldAndStartsTheGame()
        {
            var scene = BootRegistered();

            Assert.Contains("POST /login/sp/ 200", Requests);
            Assert.Contains("POST /login/start 200", Requests);
            Assert.True(Player.isGamePlay);
            Assert.Equal(scene.Auth.UserId, TORVATRA.Game.Touken.Boot.Auth.playingUserId);
        }

        [Fact]
        public void SavedAccountWithAWrongPasswordEndsOnTheErrorScene()
        {
            GameDataManager.Save("PlayType", "Guest");
            GameDataManager.Save("sp_id", "100000001");
            GameDataManager.Save("passwd", "wrong");

            var scene = Boot();

            Assert.Equal(new[] { "Error" }, LoadedScenes.LoadedScenes);
            Assert.True(scene.Auth.HasError);
            Assert.DoesNotContain(Requests, r => r.Contains("/sp/guest"));
        }
    }
}
