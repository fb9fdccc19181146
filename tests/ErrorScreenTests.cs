/*
 * A guest login with a refused password ends on the Error scene. The test builds that scene's
 * manager by hand, runs one frame and checks that the fade, mask and loading logo are cleared. It
 * then taps the button wired to ErrorManager.Reset and checks that Boot is loaded, objects named
 * NCMBManager and MaskCanvas exist, and no SceneManager instance is left.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Error;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using LoadedScenes = UnityEngine.SceneManagement.SceneManager;

namespace Tests
{
    public class ErrorScreenTests : ServerTest
    {
        [Fact]
        public void AFailedLoginEndsOnTheErrorScreenWhoseButtonGoesBackToTheSceneBoot()
        {
            // A saved guest account whose password the server refuses, so Boot's login fails.
            GameDataManager.Save("PlayType", "Guest");
            GameDataManager.Save("sp_id", "100000001");
            GameDataManager.Save("passwd", "wrong");
            Boot();
            Assert.Equal(new[] { "Error" }, LoadedScenes.LoadedScenes);

            // The scene Error: its manager, canvas and state animator, the mask canvas prefab and the
            // back-to-title button wired as in the inspector.
            var go = Scene.Hidden("Error");
            var error = go.AddComponent<ErrorManager>();
            error.ErrorState = go.AddComponent<Animator>();
            error.ErrorCanvas = new GameObject("ErrorCanvas", typeof(Canvas), typeof(GraphicRaycaster)).GetComponent<Canvas>();
            Scene.SetField(error, "MaskCanvas", PlayerLoop.CreatePrefab("MaskCanvas", typeof(MaskScript)));
            var button = new GameObject("Title", typeof(Button)).GetComponent<Button>();
            // Wired by hand, as the inspector would wire it.
            button.onClick.AddListener(error.Reset);
            go.SetActive(true);
            // One frame lets the manager start before its overlays are read.
            PlayerLoop.RunFrame();

            var sceneManager = SingletonMonoBehaviour<SceneManager>.Instance;
            Assert.Equal(0f, sceneManager.FadeObj.color.a);
            Assert.False(sceneManager.Mask.activeSelf);
            Assert.False(sceneManager.LoadingLogoObj.activeSelf);

            SimulatedInput.Tap(button.gameObject);
            PlayerLoop.RunFrame();

            // Boot is loaded alongside Error rather than replacing it.
            Assert.Equal(new[] { "Error", "Boot" }, LoadedScenes.LoadedScenes);
            Assert.NotNull(GameObject.Find("NCMBManager"));
            Assert.NotNull(GameObject.Find("MaskCanvas"));
            Assert.Null(SingletonMonoBehaviour<SceneManager>.Instance);
        }
    }
}
