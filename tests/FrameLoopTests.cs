/*
 * Drives a TypeScript typewriter through the player loop one frame at a time. The first test
 * checks three things: enabling it writes the first character at once, later characters appear as
 * frames pass, and at the end the arrow shows, the skip button hides and Next becomes tappable.
 * The second test checks that deactivating the object stops the writing, and that a destroyed
 * object compares equal to null only after the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class FrameLoopTests : EngineTest
    {
        /// <summary>A typewriter on an inactive object, its fields set as the scene holds them.</summary>
        static TypeScript Typer(string text)
        {
            // The object starts inactive so that every field below is set before activation starts
            // the typewriter.
            var go = Scene.Hidden("Text");
            var typer = go.AddComponent<TypeScript>();
            typer.TextFild = go.AddComponent<Text>();
            typer.NextArrowObj = new GameObject("Arrow");
            typer.NextArrowObj.SetActive(false);
            typer.SkipBtnObj = new GameObject("Skip");
            typer.NextBtnObj = new GameObject("Next").AddComponent<Button>();
            typer.NextBtnObj.interactable = false;
            typer.Intext = text;
            typer.WritingSpeed = 0.1f;
            return typer;
        }

        [Fact]
        public void TypewriterCoroutineWritesOneCharacterPerWaitThenShowsTheArrow()
        {
            var typer = Typer("ab&c");

            typer.gameObject.SetActive(true);
            // Activation alone, with no frame run yet, already shows the first character.
            Assert.Equal("a", typer.TextFild.text);

            PlayerLoop.RunFrames(4);
            Assert.Equal("ab", typer.TextFild.text);
            Assert.False(typer.NextArrowObj.activeSelf);

            PlayerLoop.RunFrames(10);
            // The '&' in the input is expected to come out as the platform's line break.
            Assert.Equal("ab" + System.Environment.NewLine + "c", typer.TextFild.text);
            Assert.True(typer.NextArrowObj.activeSelf);
            Assert.False(typer.SkipBtnObj.activeSelf);
            Assert.True(typer.NextBtnObj.interactable);
        }

        [Fact]
        public void DeactivationStopsCoroutinesAndDestroyedObjectsCompareNull()
        {
            var typer = Typer("abcdef");
            var go = typer.gameObject;
            go.SetActive(true);
            PlayerLoop.RunFrames(4);
            string shown = typer.TextFild.text;

            go.SetActive(false);
            PlayerLoop.RunFrames(30);
            Assert.Equal(0, typer.Counter);
            // Thirty frames with the object inactive leave the text exactly as it was after four,
            // so the writing did not resume.
            Assert.Equal(shown, typer.TextFild.text);

            Object.Destroy(go);
            // Destroy is deferred, so the object still compares non-null until a frame runs.
            Assert.True(go != null);
            PlayerLoop.RunFrame();
            Assert.True(go == null);
            Assert.Null(GameObject.Find("Text"));
        }
    }
}
