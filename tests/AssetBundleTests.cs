/*
 * Loads assets through the resident AssetBundleManager's own LoadAssets coroutine and checks both
 * outcomes: usable table bytes and an audio clip, or the error flag and then the Error scene.
 */
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AssetBundleTests : ServerTest
    {
        /// <summary>
        /// Waits until the coroutine ends or ErrorFlag is raised, so a failed load returns early
        /// with whatever was filled; results are keyed by requested path.
        /// </summary>
        static Dictionary<string, Object> Load(params string[] paths)
        {
            var manager = SingletonMonoBehaviour<AssetBundleManager>.Instance;
            var loaded = new Dictionary<string, Object>();
            bool done = false;
            manager.StartCoroutine(Scene.Then(manager.LoadAssets(new List<string>(paths), loaded), () => done = true));
            Assert.True(Scene.RunUntil(() => done || manager.ErrorFlag));
            return loaded;
        }

        [Fact]
        public void MasterTableAndLoadingVoiceDownloadThroughTheGamesOwnDownloader()
        {
            BootRegistered();

            var loaded = Load("Touken/Data/Master/Bin/sword_master.bytes", "Touken/Sounds/Voices/000003/Loading/loading_2.mp3");

            // The table is parsed from the downloaded bytes, so sword 7's name shows the download
            // reached the parser.
            SwordMasterTable.Load(loaded);
            Assert.Equal("Blade Seven", SwordMasterTable.getData(7).Name);
            Assert.IsType<AudioClip>(loaded["Touken/Sounds/Voices/000003/Loading/loading_2.mp3"]);
            Assert.False(SingletonMonoBehaviour<AssetBundleManager>.Instance.ErrorFlag);
        }

        [Fact]
        public void AnAssetNoBundleHoldsEndsOnTheErrorScene()
        {
            BootRegistered();

            Load("Touken/Nowhere/none.bytes");

            Assert.True(SingletonMonoBehaviour<AssetBundleManager>.Instance.ErrorFlag);
            // Five frames let the error handling load the Error scene, which must be the only
            // scene loaded.
            PlayerLoop.RunFrames(5);
            Assert.Equal(new[] { "Error" }, UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }
    }
}
