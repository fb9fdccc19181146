/*
 * Drives a serial-code redemption end to end against the in-process server. After a registered
 * boot, the same web view message with host "serial" is delivered twice to a panel that carries
 * WebViewButtonEvent. The first delivery must add exactly one dialog message, the reward text. The
 * second must load the Error scene and add no dialog.
 */
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Tests
{
    public class SerialCodeTests : ServerTest
    {
        [Fact]
        public void ASerialCodeFromTheWebPageGivesItsRewardOnceAndIsRefusedTheSecondTime()
        {
            BootRegistered();
            // The web view panel as the scene holds it: the page's messages reach WebViewButtonEvent.
            var panel = Scene.Hidden("WebViewPanel");
            var webView = panel.AddComponent<WebView>();
            Scene.Fill(panel.AddComponent<WebViewButtonEvent>());
            panel.SetActive(true);
            var serial = new WebViewMessage
            {
                Host = "serial",
                Arguments = new Dictionary<string, string> { ["reward_id"] = "1", ["serialcode"] = "SERIAL0001" },
            };
            // This is the dialog count before the first message. The reward is read at this index,
            // and the last check expects exactly one more than it.
            int shown = DialogManager.Instance.Messages.Count;

            webView.ReceiveMessage(serial);
            Assert.True(Scene.RunUntil(() => DialogManager.Instance.Messages.Count > shown));
            Assert.Equal("Charcoal, steel, coolant and file +100 each", DialogManager.Instance.Messages[shown]);

            webView.ReceiveMessage(serial);
            Assert.True(Scene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Contains("Error")));
            Assert.Equal(shown + 1, DialogManager.Instance.Messages.Count);
        }
    }
}
