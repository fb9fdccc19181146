using System.Collections.Generic;
using System.Linq;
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
            // The welcome present of a voice opener received, as PresentManager.GetPresentInfo keeps the items.
            JsonData presents = Call("/receive/list", null)["receive"];
            string serial = presents.Keys.First(k => presents[k]["item_id"].ToString() == "24");
            JsonData received = Call("/receive/get", new Dictionary<string, string> { ["serial_ids"] = serial });
            for (int i = 0; i < received["item"].Count; i++)
                Player.item[int.Parse(received["item"][i]["consumable_id"].ToString())] = int.Parse(received["item"][i]["num"].ToString());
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
