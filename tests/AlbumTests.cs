using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;
using TORVATRA.Game.Touken.Album;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The album's anniversary voices and letter box (AlbumManager), against the server stand-in.</summary>
    public class AlbumTests : SwordScreenTest
    {
        [Fact]
        public void AnAnniversaryVoiceIsOpenedWithAVoiceOpenerAndStaysOpen()
        {
            BootWithFirstSword();
            ReceivePresent(24); // the welcome present of a voice opener
            Assert.Equal(1, Player.item[24]);

            // The album's object, its own load not run; its popup and the anniversary list of the sword's detail.
            var screen = Scene.Hidden("Album");
            var album = screen.AddComponent<AlbumManager>();
            album.enabled = false;
            Filled(album);
            album.popUp = new GameObject("PopUp");
            var popUp = Filled(album.popUp.AddComponent<PopUpManager>());
            var part = Filled(new GameObject("Anniversary").AddComponent<SogonkiListParts>());
            part.albumManager = album;
            album.sogonkiList.partsList.Add(part);
            screen.SetActive(true);

            // The first anniversary's voice of sword 3 tapped (valid, not yet open), then the popup's yes.
            album.SogonkiListTapHandler(1, 3, true, false);
            popUp.yesBtn.onClick.Invoke();
            Assert.True(Scene.RunUntil(() => Requests.Contains("POST /album/openvoice 200") && !part.bgOff.activeSelf));

            Assert.Equal(0, Player.item[24]);
            Assert.True(part.bgOn.activeSelf);
            Assert.False(album.popUp.activeSelf);
            JsonData anniversary = Call("/album/list", null)["anniversary"];
            Assert.Equal(3, (int)anniversary[0]["open"][0]);
            Assert.Empty(UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }

        /// <summary>
        /// Sword 3 away on training, its first letter read (the home's letter view sends it read): the album's detail
        /// of sword 3 shows the letter button, and its letter box opens that letter and keeps the two not yet read
        /// closed. The album's own load (its bundle of cards) is not run: the sword list of /album/list is handed to
        /// it as that load hands it.
        /// </summary>
        [Fact]
        public void TheAlbumsLetterBoxOpensTheLettersRead()
        {
            string serial = SendOnTraining(System.TimeSpan.FromDays(2.5)); // two letters in
            Call("/home/readletter", new Dictionary<string, string> { ["serial_id"] = serial, ["letter_id"] = "1" });
            var screen = Scene.Hidden("Album");
            var album = screen.AddComponent<AlbumManager>();
            album.enabled = false;
            Filled(album);
            var parts = Enumerable.Range(1, 3).Select(n => Filled(new GameObject("Letter" + n).AddComponent<LetterListParts>())).ToList();
            album.letterList.partsList.AddRange(parts);
            screen.SetActive(true);
            typeof(AlbumManager).GetMethod("setSwordCollection", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(album, new object[] { Call("/album/list")["sword"] });

            album.SetDetailParam(3);
            album.ButtonLeter();

            Assert.True(album.letterList.gameObject.activeSelf);
            Assert.Equal(1, parts[0].letterData.letterID);
            Assert.Equal(3, parts[0].letterData.swordID);
            Assert.True(parts[0].bgOn.activeSelf);
            Assert.All(parts.Skip(1), p => Assert.Null(p.letterData));
            Assert.True(parts[2].bgOff.activeSelf);
        }
    }
}
