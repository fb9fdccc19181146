/*
 * Drives the account-linkage screen end to end against the game server: one account issues a code,
 * another device's guest account enters it, and direct logins show which account ends up
 * registered. OpenLinkage must run first, since it builds the screen into the shared linkage
 * field. OtherDevice then swaps the shared player's credentials so that the screen's later
 * requests go out as the new guest. Decide feeds a code into the screen and waits for either
 * outcome, leaving each test to assert which one appeared.
 */
using System.Text.Json;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Linkage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LinkageTests : ServerTest
    {
        /// <summary>LinkageManager's views, by its State: 0 selection, 1 input or publish, 2 input, 3 confirmation, 4 done, 5 published.</summary>
        const int InputView = 2, ConfirmationView = 3, DoneView = 4;

        /// <summary>
        /// Assigned only by OpenLinkage, which every test calls before touching it.
        /// </summary>
        LinkageManager linkage;

        /// <summary>A registered player's linkage screen, opened once before (no notification page), running.</summary>
        void OpenLinkage()
        {
            BootRegistered();
            PlayerPrefs.SetString("LINKAGE_FROM_LOADING", "True");
            linkage = Scene.Add<LinkageManager>(l =>
            {
                // One view object per State from 0 to 5, so the view constants above index
                // straight into this array.
                l.views = new GameObject[6];
                for (int i = 0; i < l.views.Length; i++) l.views[i] = new GameObject("View" + i);
                Scene.Fill(l);
                Scene.SetField(l, "MaskCanvas", PlayerLoop.CreatePrefab("MaskCanvas"));
            });
            // Three frames let the screen start before a test calls any of its handlers.
            PlayerLoop.RunFrames(3);
        }

        /// <summary>Another device: a guest account of its own (as its boot got one) on the same screen.</summary>
        static string[] OtherDevice(string baseUrl)
        {
            // An empty form asks for a fresh guest account, and the reply carries its sp_id and
            // passwd.
            var guest = new WWW(baseUrl + "/sp/guest", new WWWForm());
            Assert.True(Scene.RunUntil(() => guest.isDone));
            var account = JsonDocument.Parse(guest.text).RootElement;
            // Overwrites the credentials the screen sends from now on, so callers must copy the
            // first account's credentials before calling, as the first test does.
            var player = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
            player.userId = account.GetProperty("sp_id").GetString();
            player.passwd = account.GetProperty("passwd").GetString();
            return new[] { player.userId, player.passwd };
        }

        /// <summary>Whether the game server logs this sp_id/passwd into a registered player (Auth.Login's is_regist).</summary>
        bool Registered(string spId, string passwd)
        {
            // is_regist is read from the login reply; app_ver and device are fixed values.
            var login = new WWW(Server.BaseUrl + "/login/sp/?sp_id=" + spId + "&passwd=" + passwd + "&app_ver=1&device=1");
            Assert.True(Scene.RunUntil(() => login.isDone));
            return JsonDocument.Parse(login.text).RootElement.GetProperty("is_regist").GetBoolean();
        }

        /// <summary>
        /// Walks the SP-to-SP route through selection and input, then presses decision. It returns
        /// on the confirmation view or on the input error, whichever shows first.
        /// </summary>
        void Decide(string id, string passwd)
        {
            linkage.OnSelectionSPSP();
            linkage.OnInputBtn();
            linkage.idInputBox.text = id;
            linkage.passwordInputBox.text = passwd;
            // The decision handler takes the pressed button, so a new one is made for it.
            var decision = new GameObject("Decision").AddComponent<Button>();
            linkage.OnDecisionBtn(decision);
            Assert.True(Scene.RunUntil(() => linkage.views[ConfirmationView].activeSelf || linkage.inputErrorText.activeSelf));
        }

        [Fact]
        public void ACodeIssuedForOneAccountMovesItsPlayerToAnotherDevicesAccount()
        {
            OpenLinkage();
            string sourceSpId = Player.userId, sourcePasswd = Player.passwd;
            linkage.OnPublishBtn(new GameObject("Publish").AddComponent<Button>());
            // The issued ID arrives asynchronously, so the test waits for it to be filled in; the
            // password is expected to be 8 characters long.
            Assert.True(Scene.RunUntil(() => linkage.cooperationId.text.Length > 0));
            Assert.Equal(8, linkage.cooperationPassword.text.Length);

            string[] device = OtherDevice(Server.BaseUrl);
            Decide(linkage.cooperationId.text, linkage.cooperationPassword.text);
            Assert.True(linkage.views[ConfirmationView].activeSelf);
            linkage.OnConfirmationYesBtn(new GameObject("Yes").AddComponent<Button>());
            Assert.True(Scene.RunUntil(() => linkage.views[DoneView].activeSelf));

            // After the move, the locally saved sp_id is the receiving guest's, that account logs
            // in as registered, and the issuing account no longer does.
            Assert.Equal(device[0], GameDataManager.Load<string>("sp_id"));
            Assert.True(Registered(device[0], device[1]));
            Assert.False(Registered(sourceSpId, sourcePasswd));
        }

        [Fact]
        public void AWrongCodeIsRefusedAndTheInputStays()
        {
            OpenLinkage();
            linkage.OnPublishBtn(new GameObject("Publish").AddComponent<Button>());
            Assert.True(Scene.RunUntil(() => linkage.cooperationId.text.Length > 0));
            string[] device = OtherDevice(Server.BaseUrl);

            // A password the server is expected to refuse with this ID.
            Decide(linkage.cooperationId.text, "00000000");

            Assert.True(linkage.inputErrorText.activeSelf);
            Assert.True(linkage.views[InputView].activeSelf);
            // A refused code leaves the receiving guest unregistered.
            Assert.False(Registered(device[0], device[1]));
        }

        [Fact]
        public void TheLeaveButtonGoesBackToTheBootScene()
        {
            OpenLinkage();

            linkage.OnLeaveBtn();

            // Leaving is asynchronous, so the test waits until Boot appears among the loaded
            // scenes.
            Assert.True(Scene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Contains("Boot")));
        }
    }
}
