using TORVATRA.Game.Touken.Common;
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
        [Fact]
        public void SessionDataLoadsAndTheTapGoesOnToTheSceneLoading()
        {
            BootRegistered();

            // The scene Notice: its manager with the state animator and the update check beside it.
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
            state.AddStateBehaviour("FadeOut", ScriptableObject.CreateInstance<FadeOutSmb>());
            go.SetActive(true);

            state.Play("FadeIn");
            Assert.True(Scene.RunUntil(() => LoadingSoundManager.Instance.Clip != null && LoadingSoundManager.Instance.Clip.Count == 3));
            Assert.All(LoadingSoundManager.Instance.Clip, clip => Assert.NotNull(clip));
            Assert.NotEmpty(SwordMasterTable.getPlayerSword());

            // The tap on the notice fades out; the controller then enters FadeOut on FadeFlag.
            notice.Click();
            Assert.True(Scene.RunUntil(() => state.GetBool("FadeFlag")));
            state.Play("FadeOut");
            Assert.True(Scene.RunUntil(() => LoadedScenes.LoadedScenes.Count > 0));

            Assert.Equal(new[] { "Loading" }, LoadedScenes.LoadedScenes);
            Assert.Contains(Requests, r => r.Contains("masterdata.unity3d.zip 200"));
            Assert.Contains(Requests, r => r.Contains("voice_loading.unity3d.zip 200"));
        }
    }
}
