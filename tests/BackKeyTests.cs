using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BackKeyTests : ServerTest
    {
        [Fact]
        public void BackKeyOnTheSceneNoticeOpensTheQuitDialogClosesItAgainAndItsOkQuits()
        {
            BootRegistered();
            var sceneManager = SingletonMonoBehaviour<SceneManager>.Instance;
            // The quit dialog as the resident SceneManager holds it, its Ok button wired as in the inspector.
            var dialog = sceneManager.BackKeyControl.GameQuitDialogObj.AddComponent<GameQuitPopupDialog>();
            dialog.OkBtnObj = new GameObject("Ok", typeof(Button));
            dialog.OkBtnObj.transform.SetParent(dialog.transform, false);
            dialog.OkBtnObj.GetComponent<Button>().onClick.AddListener(dialog.OnClickOkBtn);
            // The scene Notice fades in; the back key waits for the fade to end.
            sceneManager.FadeIn();
            Assert.True(PlayerLoop.RunUntil(() => sceneManager.IsFadeEnd, 100));
            Application.quitRequested = false;

            Input.PressKey(KeyCode.Escape);
            PlayerLoop.RunFrames(2);

            Assert.True(dialog.gameObject.activeSelf);
            // On the dialog the back key answers No; a third press opens it again.
            Input.PressKey(KeyCode.Escape);
            PlayerLoop.RunFrames(2);
            Assert.False(dialog.gameObject.activeSelf);
            Input.PressKey(KeyCode.Escape);
            PlayerLoop.RunFrames(2);
            Assert.True(dialog.gameObject.activeSelf);

            SimulatedInput.Tap(dialog.OkBtnObj);
            Assert.True(Application.quitRequested);
            Assert.False(dialog.gameObject.activeSelf);
        }

        /// <summary>
        /// The back key on the scene Notice where no quit dialog is placed: the resident SceneManager loads the dialog from its
        /// bundle "gamequitdialog" and shows it on its camera canvas.
        /// </summary>
        [Fact]
        public void BackKeyWithNoQuitDialogPlacedLoadsItFromItsBundle()
        {
            BootRegistered();
            var sceneManager = SingletonMonoBehaviour<SceneManager>.Instance;
            // The resident SceneManager with no dialog placed (the start's is taken away) and the camera canvas it goes on.
            Object.DestroyImmediate(sceneManager.BackKeyControl.GameQuitDialogObj);
            var canvas = new GameObject("CameraSpaceCanvas");
            canvas.transform.SetParent(sceneManager.transform, false);
            sceneManager.FadeIn();
            Assert.True(PlayerLoop.RunUntil(() => sceneManager.IsFadeEnd, 100));

            Input.PressKey(KeyCode.Escape);

            Assert.True(Scene.RunUntil(() => sceneManager.BackKeyControl.GameQuitDialogObj != null));
            GameObject dialog = sceneManager.BackKeyControl.GameQuitDialogObj;
            Assert.Equal("GameQuitPopupDialog(Clone)", dialog.name);
            Assert.True(dialog.activeSelf);
            Assert.Same(canvas.transform, dialog.transform.parent);
            Assert.DoesNotContain("Error", UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }
    }
}
