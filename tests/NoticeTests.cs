using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Loading;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Notice;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using LoadedScenes = UnityEngine.SceneManagement.SceneManager;

namespace Tests
{
    public class NoticeTests : ServerTest
    {
        /// <summary>
        /// The scene Notice (its manager with the state animator and the update check beside it) run from its
        /// fade-in, which loads the session data, through the tap on the notice to the scene it loads.
        /// </summary>
        static void RunNotice()
        {
            new GameObject("LoadingSoundManager").AddComponent<LoadingSoundManager>();
            var go = Scene.Hidden("Notice");
            var notice = go.AddComponent<NoticeManager>();
            var state = go.AddComponent<Animator>();
            go.AddComponent<AppUpdateManager>().updateContent = new GameObject("UpdateContent");
            notice.NoticeState = state;
            notice.NoticeCanvas = new GameObject("NoticeCanvas", typeof(Canvas), typeof(GraphicRaycaster)).GetComponent<Canvas>();
            notice.AttentionStartArrow = new GameObject("Arrow").AddComponent<Image>();
            notice.Background = new GameObject("Background").AddComponent<Image>();
            Scene.SetField(notice, "conf", Player);
            // Named in full: a FadeInSmb of the global namespace would be taken before the using's.
            state.AddStateBehaviour("FadeIn", ScriptableObject.CreateInstance<TORVATRA.Game.Touken.Notice.FadeInSmb>());
            state.AddStateBehaviour("FadeOut", ScriptableObject.CreateInstance<TORVATRA.Game.Touken.Notice.FadeOutSmb>());
            go.SetActive(true);

            state.Play("FadeIn");
            Assert.True(Scene.RunUntil(() => LoadingSoundManager.Instance.Clip != null && LoadingSoundManager.Instance.Clip.Count == 3));

            // The tap on the notice fades out; the controller then enters FadeOut on FadeFlag.
            notice.Click();
            Assert.True(Scene.RunUntil(() => state.GetBool("FadeFlag")));
            state.Play("FadeOut");
            Assert.True(Scene.RunUntil(() => LoadedScenes.LoadedScenes.Count > 0));
        }

        [Fact]
        public void SessionDataLoadsAndTheTapGoesOnToTheSceneLoading()
        {
            BootRegistered();

            RunNotice();

            Assert.All(LoadingSoundManager.Instance.Clip, clip => Assert.NotNull(clip));
            Assert.NotEmpty(SwordMasterTable.getPlayerSword());
            Assert.Equal(new[] { "Loading" }, LoadedScenes.LoadedScenes);
            Assert.Contains(Requests, r => r.Contains("masterdata.unity3d.zip 200"));
            Assert.Contains(Requests, r => r.Contains("voice_loading.unity3d.zip 200"));
        }

        /// <summary>
        /// The scene Loading that the scene Notice loaded: its manager with its states (the gauge, texts and buttons
        /// blank), run from its fade-in through its load of every bundle to the full gauge that shows GAME START.
        /// </summary>
        static LoadingManager LoadingScene()
        {
            LoadedScenes.LoadedScenes.Clear();
            var go = Scene.Hidden("Loading");
            var loading = go.AddComponent<LoadingManager>();
            loading.LoadingState = go.AddComponent<Animator>();
            Scene.Fill(loading);
            loading.DataTakeoverBt.AddComponent<RectTransform>();
            Scene.SetField(loading, "conf", Player);
            var state = loading.LoadingState;
            state.AddStateBehaviour("FadeIn", ScriptableObject.CreateInstance<TORVATRA.Game.Touken.Loading.FadeInSmb>());
            state.AddStateBehaviour("Loading", ScriptableObject.CreateInstance<LoadingSmb>());
            state.AddStateBehaviour("FadeOut", ScriptableObject.CreateInstance<TORVATRA.Game.Touken.Loading.FadeOutSmb>());
            go.SetActive(true);
            state.Play("FadeIn");
            Assert.True(Scene.RunUntil(() => state.GetBool("FadeFlag")));
            state.Play("Loading");
            Assert.True(Scene.RunUntil(() => !loading.LoadingContensObj.activeSelf));
            Assert.Equal(1f, loading.LoadingMeterObj.fillAmount);
            return loading;
        }

        /// <summary>GAME START tapped: once the screen has faded out (FadeFlag), its controller enters FadeOut, which loads the next scene.</summary>
        static void GameStart(LoadingManager loading)
        {
            loading.GameStart();
            Assert.True(Scene.RunUntil(() => loading.LoadingState.GetBool("FadeFlag")));
            loading.LoadingState.Play("FadeOut");
            Assert.True(Scene.RunUntil(() => LoadedScenes.LoadedScenes.Count > 0));
        }

        [Fact]
        public void ARegisteredPlayersGameStartReachesHome()
        {
            // A player who chose a first sword and a name, booted again: /login/start gives both.
            BootRegistered();
            GiveFirstSword(3);
            Call("/user/name", new Dictionary<string, string> { ["text_id"] = "Starter" });
            PlayerLoop.Reset();
            Boot();
            LoadedScenes.LoadedScenes.Clear();
            RunNotice();
            var loading = LoadingScene();

            GameStart(loading);

            Assert.Equal(new[] { "Home" }, LoadedScenes.LoadedScenes);
        }

        [Fact]
        public void ANewPlayersGameStartPlaysTheOpeningMovieThenGoesToRegister()
        {
            BootRegistered();
            RunNotice();
            // The movie prefab as the bundle "movie" holds it once loaded, with its player; the opening text has played.
            var movie = (GameObject)ScreenAssets.Load(true, "movie")["Touken/Prefabs/Common/MovieManager.prefab"];
            var player = Scene.Fill(movie.AddComponent<MovieManager>());
            player.MovieText.SetBool("EndFlag", true);
            var loading = LoadingScene();
            Assert.Same(movie, loading.Movie);

            GameStart(loading);

            Assert.Equal(new[] { "Register" }, LoadedScenes.LoadedScenes);
        }
    }
}
