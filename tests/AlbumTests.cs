using LitJson;
using TORVATRA.Game.Touken.Album;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The album's anniversary voices (AlbumManager), against the server stand-in.</summary>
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
    }
}
