using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Album;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Formation;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The album (AlbumManager) against the server stand-in: its own load, a sword's detail, the letter box, the anniversary voices.</summary>
    public class AlbumTests : SwordScreenTest
    {
        /// <summary>
        /// The album through its own load (/album/list, its sounds, the scene tab's content, the swords' cards), a player
        /// holding sword 3: its card tapped shows its album art (the first card image, the card, the bust-up, the crests),
        /// then the detail's letter tab opens.
        /// </summary>
        [Fact]
        public void TheAlbumsOwnLoadShowsATappedSwordsArtAndItsLetterTab()
        {
            BootWithFirstSword();
            var (album, list) = OwnAlbum(3);
            Assert.Equal("AlbumContent", album.AlbumPrefab.name);
            Assert.Equal("1/5", album.MaxAndOwnNum.text); // sword 3 of the five player swords of sword_master
            // One page of swords: the pages on either side of it, before the first and past the last, show no cards.
            Assert.All(new[] { 0, 2 }, n => Assert.All(album.NodeList[n].transform.Cast<Transform>(), c => Assert.False(c.gameObject.activeSelf)));

            OpenDetail(album, list.GetSwordObj(0));

            Assert.True(album.DetailPanel.activeSelf && !album.MainBoard.activeSelf);
            Assert.Equal("AlbumBustUp(Clone)", album.CardPos[0].transform.GetChild(0).GetChild(0).name);
            Assert.Equal("Card(Clone)", album.CardPos[1].transform.GetChild(0).GetChild(0).name);
            Assert.Equal("02_Normal(Clone)", album.CardPos[2].transform.GetChild(0).GetChild(0).name);
            Assert.Equal("000003_Normal_BustUp", album.CardPos[0].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite.texture.name);
            Assert.Equal("crest_l_000003", album.LargeCrest.sprite.texture.name);
            Assert.Equal("crest_s_000003", album.SmallCrest.sprite.texture.name);
            Assert.Equal("voice_27", album.IntroduceVoice.name);

            album.ButtonLeter();
            Assert.True(album.letterList.gameObject.activeSelf);
            Assert.True(album.btnLetterOrange.activeSelf);
            Assert.DoesNotContain("Error", UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }

        /// <summary>
        /// A sword's detail closed through its close button's handler (CloseDetailPanel, which the back key also calls): its
        /// copies are let go, the album's buttons unlocked; the scene tab then opens with its seen scene lit (the close
        /// unloads the detail's bundles, not the album's own), and back on the sword tab a second sword tapped opens its
        /// own detail.
        /// </summary>
        [Fact]
        public void ASwordsDetailClosesThenTheSceneTabAndTheNextSwordOpen()
        {
            BootWithFirstSword();
            ForgeSword(52); // sword 7
            Call("/sally/sally", new Dictionary<string, string> { ["episode_id"] = "1", ["field_id"] = "1", ["party_no"] = "1" }); // scene 4 seen
            PrepareSceneTab();
            var (album, list) = OwnAlbum(3, 7);
            OpenDetail(album, list.GetSwordObj(0));
            var copies = album.CloseDetailDestroyList.ToList();

            album.CloseDetailPanel();
            PlayerLoop.RunFrames(1);

            Assert.Empty(album.CloseDetailDestroyList);
            Assert.All(copies, copy => Assert.True(copy == null));
            Assert.True(album.MainBoard.activeSelf && !album.DetailPanel.activeSelf);
            Assert.All(album.nodeContentList["Node 2"], slot => Assert.True(slot.SelectButton.interactable));

            LitSceneButton(album, 4);
            album.SwordCollectionOpen();
            PrepareArt(7); // the close unloaded the detail's bundles
            OpenDetail(album, list.GetSwordObj(1));
            Assert.Equal("crest_l_000007", album.LargeCrest.sprite.texture.name);
            Assert.Equal("7番", album.IDHeader.text);
            Assert.DoesNotContain("Error", UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }

        /// <summary>
        /// A player whose first sortie played its scene (4): the album through its own load, its scene tab, that scene's
        /// button tapped replays the scene to its end with its background and music; then the mask is off and the album's
        /// music plays again.
        /// </summary>
        [Fact]
        public void ASeenScenesButtonReplaysItWithItsBackgroundAndMusic()
        {
            BootWithFirstSword();
            // The first sortie to field 1-1 through the client's own call, as the quest screen sends it: scene 4 seen.
            Call("/sally/sally", new Dictionary<string, string> { ["episode_id"] = "1", ["field_id"] = "1", ["party_no"] = "1" });
            PrepareSceneTab();
            Screens.Adv();
            var (album, _) = OwnAlbum(3);
            Button scene4 = LitSceneButton(album, 4);

            scene4.onClick.Invoke();

            var heard = new HashSet<string>();
            bool background = false;
            Assert.True(Screens.PlayStory(() =>
            {
                heard.Add(PlayingBgm());
                background |= AdvManager.Instance.advEffect && AdvManager.Instance.advEffect.AdvAnchrdBgPos.transform.childCount > 0;
                return !album.SceneMaskPanel.activeSelf;
            }));
            Assert.Contains("GET /d/" + GameDataManager.calcMd5("swr_talk_000004SALT_PLACEHOLDER") + ".json 200", Requests);
            Assert.Equal("The road starts here. Stay close.", AdvManager.Instance.advMessage.TextFild.text);
            Assert.True(background);
            Assert.Contains("swr_bgm_001", heard);
            Assert.Equal("swr_bgm_002", PlayingBgm());
            Assert.False(AdvManager.Instance.advEffect);
        }

        /// <summary>The scene tab opened (SceneCollectionOpen), run until the seen scene's button lights: that button.</summary>
        static Button LitSceneButton(AlbumManager album, int scene)
        {
            album.SceneCollectionOpen();
            Button button = ((AlbumParam)Scene.Field(album, "Album")).ScrollContentBt()[scene.ToString()];
            Assert.True(Scene.RunUntil(() => button.interactable));
            return button;
        }

        /// <summary>The clip of the BGM that the SoundManager plays: its name, or null where none plays.</summary>
        static string PlayingBgm()
        {
            var bgm = Scene.Field(SoundManager.Instance, "BGMObj") as GameObject;
            return bgm ? bgm.GetComponent<AudioSource>().clip.name : null;
        }

        /// <summary>
        /// The scene tab's content (AlbumContent) as its bundle holds it once loaded: its count text, and its scroll of one
        /// page of six scene buttons (locked until their panels load) with its page numbers.
        /// </summary>
        static void PrepareSceneTab()
        {
            const string path = "Touken/Prefabs/Album/AlbumContent.prefab";
            var content = (GameObject)ScreenAssets.Load(false, path)[path];
            var param = Filled(content.AddComponent<AlbumParam>(), 1);
            param.customScroll = Scene.Scroll("Scroll", 1);
            param.customScroll.transform.parent.SetParent(content.transform, false);
            for (int i = 0; i < 6; i++)
            {
                var button = new GameObject("Scene" + i, typeof(Image)).AddComponent<Button>();
                button.image = button.GetComponent<Image>();
                button.interactable = false;
                button.transform.SetParent(param.customScroll.transform.GetChild(0), false);
            }
            param.customScroll.NomberSpace = new GameObject("Numbers", typeof(RectTransform), typeof(GridLayoutGroup));
            param.customScroll.NomberSpace.transform.SetParent(new GameObject("Pager", typeof(RectTransform)).transform, false);
            param.customScroll.NomberPrefab = PlayerLoop.CreatePrefab("Number", typeof(Button));
            Filled(param.customScroll.NomberPrefab.AddComponent<PagerParam>(), 1);
        }

        /// <summary>
        /// The album's object as its scene holds it, its own load run to its end, with the art of the swords given as
        /// their bundles hold it once loaded: the album and its sword list.
        /// </summary>
        (AlbumManager, AlbumScrollList) OwnAlbum(params int[] swords)
        {
            PrepareArt(swords);
            // The sword list's three pages (Node 1 to 3) and the card slot each page is filled with, the detail's card
            // with its parts, its three card places and its scroll.
            var screen = Scene.Hidden("Album");
            var album = screen.AddComponent<AlbumManager>();
            var list = screen.AddComponent<AlbumScrollList>();
            screen.AddComponent<Animator>();
            list.mScrollObject = Pages(node => { });
            album.NodeList = list.mScrollObject.NodeList;
            for (int n = 0; n < 3; n++) album.NodeList[n].name = "Node " + (n + 1);
            album.Node1 = album.NodeList[0];
            list.mListParent = album.NodeList.ToArray();
            album.CollectionContent = PlayerLoop.CreatePrefab("CollectionContent", typeof(RectTransform));
            Filled(album.CollectionContent.AddComponent<AlbumStatus>()).OpenButton.AddComponent<CardScript>();
            album.CardPrefab = new GameObject("Card", typeof(RectTransform));
            GameObject Part(GameObject parent, string name)
            {
                var part = new GameObject(name, typeof(Image));
                part.transform.SetParent(parent.transform, false);
                return part;
            }
            GameObject cardBg = Part(Part(album.CardPrefab, "Card"), "CardBg"), chara = Part(cardBg, "Chara");
            Part(Part(cardBg, "CardFlame"), "TypeText");
            foreach (string name in new[] { "Name", "kirakira", "UltimateSymbol" }) Part(chara, name);
            album.CardPos = Enumerable.Range(0, 3).Select(n => new GameObject("CardPos" + n)).ToList();
            album.CardPos.ForEach(pos => new GameObject("Place").transform.SetParent(pos.transform, false));
            album.CustomScrollContent = new GameObject("CustomScroll", typeof(RectTransform));
            var cards = album.CustomScrollContent.AddComponent<AlbumCustomScroll>();
            cards.enabled = false;
            cards.NodeList = new List<GameObject>();
            cards.BottomContent = new GameObject("Pager");
            Filled(album);
            Filled(list);

            screen.SetActive(true);
            Assert.True(Scene.RunUntil(() => album.letterOpen != null));
            return (album, list);
        }

        /// <summary>
        /// The bust-up's canvas, and each sword's card and album card, as their bundles hold them once loaded (again, where a
        /// detail's close unloaded them): the sprites the album reads, the layout.
        /// </summary>
        static void PrepareArt(params int[] swords)
        {
            const string bustUp = "Touken/Prefabs/Album/AlbumBustUp.prefab";
            var canvas = (GameObject)ScreenAssets.Load(false, bustUp)[bustUp];
            if (!canvas.GetComponent<Image>()) canvas.AddComponent<Image>().gameObject.AddComponent<RectTransform>();
            foreach (int sword in swords)
            {
                string card = "Touken/Prefabs/Characters/Cards/" + sword.ToString("d6") + ".prefab";
                string normal = "Touken/Prefabs/Characters/Swords/" + sword.ToString("d6") + "/Album/02_Normal.prefab";
                var art = ScreenAssets.Load(false, card, normal);
                if (!((GameObject)art[card]).GetComponent<FormationAssetSword>()) ((GameObject)art[card]).AddComponent<FormationAssetSword>();
                ((GameObject)art[normal]).AddComponent<RectTransform>();
            }
        }

        /// <summary>A sword's card tapped (AlbumStatus.OpenSwordDetail), run until its detail holds its three cards.</summary>
        static void OpenDetail(AlbumManager album, AlbumStatus card)
        {
            card.OpenSwordDetail();
            Assert.True(Scene.RunUntil(() => album.CloseDetailDestroyList.Count == 3));
        }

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
