using System;
using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Home;
using TORVATRA.Game.Touken.LeaveSword;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LeaveSwordTests : SwordTest
    {
        [Fact]
        public void ASwordLeftForTrainingTakesTheTrainingItemsAndIsAway()
        {
            BootWithMasterData();
            string serial = ForgeSword(51); // sword 3, which has a trained form
            Buy(14, 15, 16); // the three training items
            // The sword picked on the composition screen, as OpenLeaveConfrimPopup leaves it.
            var leave = ScriptableObject.CreateInstance<LeaveData>();
            leave.serialID = int.Parse(serial);
            leave.swordID = 3;
            ConfUltimateEvolutionManager.Instance.selectLeaveData = leave;
            var go = Scene.Hidden("LeaveSword");
            go.AddComponent<Animator>();
            Scene.Fill(go.AddComponent<AdvMessage>()).TextList = new char[0];
            var manager = Scene.Fill(go.AddComponent<LeaveSwordContentsManager>());
            manager.LeaveSelectMenu.AddComponent<CanvasGroup>().alpha = 1f; // the choice menu faded in
            manager.SystemText.AddComponent<UnityEngine.UI.Text>();
            Scene.Add<TORVATRA.Game.Touken.Tutorial.TutorialManager>(m => m.isManualInitialize = true);
            // The sword's art as its bundle holds it once loaded, with the Image the screen sets (the stand-in's is blank).
            ((GameObject)ScreenAssets.Load(false, "Touken/Prefabs/Characters/Swords/000003/Common/Normal.prefab").Values.Single()).AddComponent<UnityEngine.UI.Image>();
            go.SetActive(true);
            // OnEnable's load: the sword to leave, its art, its leaving voice, the room and the tutorial's canvas.
            Assert.True(Scene.RunUntil(() => manager.DownLoadFlag));
            Assert.Equal(leave, manager.leaveData);

            manager.leaveOKRequest();
            Assert.True(Scene.RunUntil(() => go.GetComponent<Animator>().GetBool("LEAVE_CONFRIM_OK")));

            Assert.Equal(leave.serialID, Assert.Single(ConfUltimateEvolutionManager.Instance.backList).serialID); // listed once
            Assert.Equal(new[] { 0, 0, 0 }, new[] { Player.item[18], Player.item[19], Player.item[20] });
            var composition = ListOf("/composition");
            Assert.Equal("2", composition["sword"][serial]["status"].ToString()); // away on training
            Assert.Equal(serial, composition["extreme"]["back"]["0"].ToString());
        }

        [Fact]
        public void ALetterOfTheSwordAwayIsReadThroughTheHome()
        {
            string serial = SendOnTraining(TimeSpan.FromDays(1.5)); // its first letter is in
            PlayerLoop.Reset();
            Boot(); // a new start: its boot gives the letter to the start's own ConfUltimateEvolutionManager
            Assert.Equal(new[] { "Notice" }, UnityEngine.SceneManagement.SceneManager.LoadedScenes);
            Assert.Equal(1, ConfUltimateEvolutionManager.Instance.getLetterData().letterID);
            var home = Home();
            home.LetterViewPos = new GameObject("LetterViewPos");

            home.LetterViewCompleteFlow(); // the letter view's end
            Assert.True(Scene.RunUntil(() => Requests.Contains("POST /home/readletter 200")));

            var start = Call("/login/start", new Dictionary<string, string>());
            Assert.Equal(0, start["evolution"]["letter"].Count); // read, it comes no more
            Assert.Equal(serial, start["leave"][0].ToString()); // away, not due (the debug boot's list)
        }

        /// <summary>
        /// A sword whose training is due is brought back by the home's return check (HomePartyStatus.SendBackRequest) in
        /// its trained form: the training's end animation, then the trained sword's reveal play to their end.
        /// </summary>
        [Fact]
        public void ADueTrainingIsBroughtBackByTheHomeInItsTrainedForm()
        {
            string serial = SendOnTraining(TimeSpan.FromDays(4.1));
            var evolution = Evolution();
            Assert.True(evolution.isReturn());
            Assert.Equal("1003", Call("/login/start", new Dictionary<string, string>())["back"][0]["after_id"].ToString()); // the debug boot's list
            var adv = Screens.Adv();
            TrainingEnd();
            var home = Home();

            home.StartUpdateWithoutNewsCheck();
            Assert.True(Scene.RunUntil(() => !evolution.isBack())); // taken off once the reply is in
            Assert.Equal("Line 24 of Three Trained", Screens.PlayReveal(adv)); // the trained form's line (voice_master category 24)
            Assert.True(Scene.RunUntil(() => !home.ScrollPos.activeSelf)); // the animation's place hidden again
            Assert.Empty(UnityEngine.SceneManagement.SceneManager.LoadedScenes);
            Assert.Contains("POST /home/back 200", Requests);
            var composition = ListOf("/composition");
            Assert.Equal("1003", composition["sword"][serial]["sword_id"].ToString());
            Assert.Equal("0", composition["sword"][serial]["status"].ToString());
            Assert.Equal(0, Call("/login/start", new Dictionary<string, string>())["back"].Count);
        }

        /// <summary>
        /// A home whose checks find a duty ended and a training due plays both in one entry: the duty's end scene, which the
        /// home leaves with the ADV bundle loaded (AdvDutyStart's flag false) until its panel is tapped, then the trained
        /// sword's reveal, a second copy of that same ADV prefab, with its own name and line.
        /// </summary>
        [Fact]
        public void TheHomePlaysADutysEndThenATrainedSwordsReturnEachWithItsOwnLines()
        {
            SendOnTraining(TimeSpan.FromDays(4.1)); // sword 3
            int first = GiveFirstSword(7);
            Call("/mission/reward", new Dictionary<string, string> { ["mission_id"] = "1" }); // its request bills, for a second forge
            string second = ForgeSword(); // sword 12
            Call("/duty/start", new Dictionary<string, string> { ["horse_id"] = first + "," + second, ["field_id"] = "", ["bout_id"] = "" });
            Change(p => p.Duty.FinishedAt = DateTime.Now.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss"));
            PlayerLoop.Reset();
            Boot(); // a new start: the duty's end and the training due from /login/start
            var adv = DutyTests.HomeDutyEnd(7, 12);
            TrainingEnd();
            var home = Home();

            home.StartUpdateWithoutNewsCheck();
            Assert.True(Screens.PlayStory(() => adv.advEffect != null && !adv.advEffect.DutyMaterialFlag));
            Assert.Equal("Line 37 of Twelve", adv.advMessage.TextFild.text);
            Assert.True(Scene.RunUntil(() => home.mDutySkip.GetComponent<UnityEngine.UI.RawImage>().enabled)); // the home's panel shown
            home.mDutySkip.GetComponent<UnityEngine.UI.Toggle>().isOn = true; // and tapped
            Assert.Equal("Line 24 of Three Trained", Screens.PlayReveal(adv));
            Assert.EndsWith("Three Trained", adv.advMessage.nameText.text);
            Assert.DoesNotContain("Error", UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }

        /// <summary>The training's end animation as its bundle holds it once loaded: a UI part, with the Animator the home waits on.</summary>
        static void TrainingEnd()
        {
            var end = (GameObject)ScreenAssets.Load(false, "Touken/Prefabs/Effects/ClassMaster/ClassMasterFinishAnimation.prefab").Values.Single();
            end.AddComponent<RectTransform>();
            end.AddComponent<Animator>();
        }

        [Fact]
        public void ATrainingNotDueIsNotBroughtBackForNothing()
        {
            string serial = SendOnTraining(TimeSpan.FromDays(3.9));
            Evolution().backList[0].finishedAt = DateTime.Now.AddSeconds(-1); // the client's clock ahead of the server's

            Home().StartUpdateWithoutNewsCheck();
            // Its status refuses it: the client goes to the scene Error.
            Assert.True(Scene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Contains("Error")));
            Assert.Contains("POST /home/back 200", Requests);

            Assert.Equal("2", ListOf("/composition")["sword"][serial]["status"].ToString());
        }

        /// <summary>The home's party status (Screens.HomeScreen) with the header button its checks turn off.</summary>
        static HomePartyStatus Home()
        {
            var home = Screens.HomeScreen();
            home.GetComponent<HeaderContentsManager>().headerButton = new GameObject("HeaderButton").AddComponent<HeaderButton>();
            return home;
        }

        /// <summary>The evolution state the boot takes from /login/start (BootManager), taken anew.</summary>
        static ConfUltimateEvolutionManager Evolution()
        {
            ConfUltimateEvolutionManager.Instance.SetInfo(Call("/login/start", new Dictionary<string, string>()));
            return ConfUltimateEvolutionManager.Instance;
        }
    }
}
