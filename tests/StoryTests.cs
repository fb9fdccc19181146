/*
 * Checks how AdvManager fetches scene scripts from the server by hashed name. Hash appends a fixed
 * suffix to a key and runs GameDataManager.calcMd5, and each test looks for the request log line
 * made for that name. One test parses a four-scene script, and one gets a 404 and ends with no
 * scenes. The third loads a strong enemy's effect and then requests its line.
 */
using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.Common;
using Xunit;

namespace Tests
{
    public class StoryTests : ServerTest
    {
        /// <summary>
        /// This builds the file name the tests expect: the key swr_talk_000001 becomes "/d/" plus
        /// its hash plus ".json".
        /// </summary>
        static string Hash(string key)
        {
            return GameDataManager.calcMd5(key + "SALT_PLACEHOLDER");
        }

        [Fact]
        public void ASceneScriptIsLoadedUnderTheNameAdvManagerComputes()
        {
            BootRegistered();
            var manager = Screens.Adv();

            manager.StartCoroutine(manager.AdvSceneStart(1));

            // The (object) cast tests the reference itself, bypassing Unity's overloaded == for
            // destroyed objects. The wait ends once the script has at least one scene.
            Assert.True(Scene.RunUntil(() => (object)manager.advMessage != null && manager.advMessage.SceneCount > 0));
            var message = manager.advMessage;
            Assert.Contains("GET /d/" + Hash("swr_talk_000001") + ".json 200", Requests);
            Assert.Equal(4, message.SceneCount);
            Assert.Equal("Blade Three", message.CharName[3]);
            Assert.Equal(new[] { "CenterIn", "Serif", "Serif", "Out" }, message.StatusList.Values.Select(s => s[3]));
            Assert.Equal("The gate is open. We go at dawn.", message.VoicetoTextList[2].Values.Single());
            Assert.Equal("scene_1_1", message.VoicetoTextList[2].Keys.Single().name);
            Assert.Equal("Keep close.", message.VoicetoTextList[3].Values.Single());
            Assert.Equal("Normal", manager.advEffect.CenterChara.name);
        }

        [Fact]
        public void AKeyWithNoScriptGets404AndTheSceneEndsWithNoLines()
        {
            BootRegistered();
            var manager = Screens.Adv();
            bool ended = false;

            // Scene.Then sets ended after the coroutine returns. This is the only signal that a
            // scene with no script has finished.
            manager.StartCoroutine(Scene.Then(manager.AdvSceneStart(2), () => ended = true));

            Assert.True(Scene.RunUntil(() => ended));
            Assert.Contains("GET /d/" + Hash("swr_talk_000002") + ".json 404", Requests);
            Assert.Equal(0, manager.advMessage.SceneCount);
            Assert.Empty(manager.advMessage.StatusList);
        }

        [Fact]
        public void AStrongEnemysSceneLoadsItsEffectThenRequestsItsLine()
        {
            BootRegistered();
            var manager = Screens.Adv();

            manager.StartCoroutine(manager.AdvPowerfulStart(1, 1));

            // The wait ends when entry 1 appears in VoicetoTextList. The .html request and the
            // effect prefab's name are checked after that.
            Assert.True(Scene.RunUntil(() => (object)manager.advMessage != null && manager.advMessage.VoicetoTextList.ContainsKey(1)));
            Assert.Contains("GET /t/" + Hash("swr_powerful_1_1") + ".html 200", Requests);
            Assert.Equal("PowerfulApp", manager.advEffect.effectPrefab.name);
            Assert.Equal("A strong enemy stands in the way.", manager.advMessage.VoicetoTextList[1].Values.Single());
        }
    }
}
