/*
 * Checks that GameDataManager round-trips a string and an object through its storage. Saving
 * writes a JSON file named after the key under the GameData folder of the test's data path. Has
 * and Load read the keys back, and Delete removes only the key it names.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class SaveDataTests : EngineTest
    {
        public class Settings
        {
            public string name;
            public int level;
        }

        [Fact]
        public void SavesLoadsAndDeletesUnderThePersistentDataPath()
        {
            GameDataManager.Save("Account", "sp-123");
            // The trailing true is passed to both Save and Load for this key, so the two calls
            // agree on it.
            GameDataManager.Save("Settings", new Settings { name = "guest", level = 3 }, true);

            Assert.True(File.Exists(Path.Combine(DataPath, "GameData", "Account.json")));
            Assert.True(GameDataManager.Has("Account"));
            Assert.Equal("sp-123", GameDataManager.Load<string>("Account"));
            var settings = GameDataManager.Load<Settings>("Settings", true);
            Assert.Equal("guest", settings.name);
            Assert.Equal(3, settings.level);

            GameDataManager.Delete("Account");
            Assert.False(GameDataManager.Has("Account"));
            Assert.True(GameDataManager.Has("Settings"));
        }
    }
}
