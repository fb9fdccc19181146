/*
 * Checks that finishing the practice tutorial scene stores its value on the player and that the
 * value survives a second boot.
 */
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialTests : ServerTest
    {
        [Fact]
        public void AFinishedStepsBitIsStoredAndKeptForTheNextLogin()
        {
            BootRegistered();
            var manager = Scene.Add<TutorialManager>(m => m.sceneName = "TUTORIAL_PRACTICE");

            manager.UpdateTutorial();

            // The scene is stepped until the player's tutorial value leaves zero.
            Assert.True(Scene.RunUntil(() => Player.tutorial != 0));
            Assert.Equal((int)Tutorial.TUTORIAL_PRACTICE, Player.tutorial);
            // Resetting first means the final check reads the value after a fresh boot.
            PlayerLoop.Reset();
            Boot();
            Assert.Equal((int)Tutorial.TUTORIAL_PRACTICE, Player.tutorial);
        }
    }
}
