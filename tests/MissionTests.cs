/*
 * Builds the mission screen by hand as its scene would hold it: a ListScroll of three nodes with
 * five mission objects each, and a MissionManager with its clear counts, arrows, header and reward
 * panel. The panel shares that ListScroll. Prepare must run before OpenMissions, which waits until
 * the screen has loaded. The test opens two screens for one player, claims a reward on one, and
 * then claims the same reward on the other to check that the server refuses it.
 */
using System.Linq;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Mission;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MissionTests : ServerTest
    {
        /// <summary>What the scenes before the mission screen leave: the header and reward icon prefabs, the reward icons' manager.</summary>
        internal static void Prepare()
        {
            ScreenAssets.PrepareHeader();
            ScreenAssets.PrepareCommonItems();
            // The reward icons' manager sits on ConfManager's object and is given an empty sprite
            // set.
            SingletonMonoBehaviour<ConfManager>.Instance.gameObject.AddComponent<CommonItemManager>().itemSprites =
                ScriptableObject.CreateInstance<TORVATRA.Game.Touken.Conf.CommonItemSprite>();
        }

        /// <summary>The mission screen as its scene holds it, enabled and run until its list and assets are in.</summary>
        internal static MissionManager OpenMissions()
        {
            var scroll = new GameObject("ScrollContent").AddComponent<RectTransform>();
            var nodes = Scene.Add<ListScroll>(l =>
            {
                l.gameObject.AddComponent<RectTransform>();
                l.transform.SetParent(scroll, false);
                for (int i = 1; i <= 3; i++)
                {
                    var node = new GameObject("Node" + i, typeof(LayoutElement));
                    node.transform.SetParent(l.transform, false);
                    var list = node.AddComponent<MissionList>();
                    // Each node gets five mission objects and one child node.
                    list.mission = Enumerable.Range(0, 5).Select(n => new GameObject("Mission" + n)).ToArray();
                    list.childNode = new GameObject("Child");
                }
            });
            var manager = Scene.Add<MissionManager>(m =>
            {
                Scene.Fill(m.gameObject.AddComponent<MissionClearNum>());
                // The three icon fields are fetched by name through reflection from the filled
                // MissionClearNum, and each gets a Text child.
                foreach (var icon in new[] { "dairyClearNumIcon", "mainClearNumIcon", "manthlyClearNumIcon" })
                    new GameObject("Num", typeof(Text)).transform.SetParent(((GameObject)typeof(MissionClearNum).GetField(icon).GetValue(m.GetComponent<MissionClearNum>())).transform, false);
                Scene.Fill(m.gameObject.AddComponent<MissionFlickArrowTextureChange>());
                Scene.Fill(m.gameObject.AddComponent<HeaderContentsManager>());
                Scene.Fill(m);
                m.mScrollObject = nodes;
                // Empty arrays here mean the manager starts with no lists, page numbers or page
                // backs of its own.
                m.missionList = new MissionList[0];
                m.mPageNo = new Text[0];
                m.mPageNoBack = new Image[0];
                m.missionRewardPanelManager = Scene.Add<MissionRewardPanelManager>(r =>
                {
                    Scene.Fill(r);
                    // Six icons, texts and images are built so that the same index refers to the
                    // same reward slot in each array.
                    r.rewardIcon = Enumerable.Range(0, 6).Select(n => new GameObject("Icon" + n)).ToArray();
                    r.rewardTextComponent = Enumerable.Range(0, 6).Select(n => new GameObject("Text" + n).AddComponent<Text>()).ToArray();
                    r.rewardIconImage = Enumerable.Range(0, 6).Select(n => new GameObject("Image" + n).AddComponent<Image>()).ToArray();
                    r.clearStamp.AddComponent<Animator>();
                    r.presentContents = new GameObject("Presents").AddComponent<RectTransform>();
                    r.listScroll = nodes;
                    r.headerContentsManager = m.GetComponent<HeaderContentsManager>();
                });
            });
            // A non-null BGM is the signal that loading has finished.
            Assert.True(Scene.RunUntil(() => manager.BGM != null));
            foreach (var text in Object.FindObjectsOfType<Text>()) text.font = new Font(); // as the scene's texts have theirs
            return manager;
        }

        /// <summary>
        /// Builds the object clearButton receives; the test names it "1".
        /// </summary>
        static GameObject Slot(string name)
        {
            return new GameObject(name, typeof(Toggle));
        }

        [Fact]
        public void AMissionRewardIsGrantedOnceAndASecondClaimIsRefused()
        {
            BootRegistered();
            ScreenAssets.LoadMasterData();
            Prepare();
            GiveFirstSword(7); // the secretary, whose mission voice the screen loads
            var missions = OpenMissions();
            // The second screen is opened before the claim, so it still offers the mission.
            var stale = OpenMissions();
            Assert.Equal(1, Player.missionCount); // "Reach level 1", the first main mission

            missions.clearButton(Slot("1"));
            // The claim's reply is asynchronous, so the test waits for the charcoal total to reach
            // 1010.
            Assert.True(Scene.RunUntil(() => Player.charcoal == 1010));
            Assert.Equal(11, Player.bill); // a new player's one and the reward's ten
            Assert.True(missions.missionRewardPanelManager.gameObject.activeSelf);

            // The other screen, opened before the claim, still offers it: the server refuses.
            stale.clearButton(Slot("1"));
            // The refused claim loads only Error, and charcoal stays at 1010.
            Assert.True(Scene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Count > 0));
            Assert.Equal(new[] { "Error" }, UnityEngine.SceneManagement.SceneManager.LoadedScenes);
            Assert.Equal(1010, Player.charcoal);
        }
    }
}
