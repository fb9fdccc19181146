using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Expedition;
using TORVATRA.Game.Touken.Home;
using TORVATRA.Game.Touken.Shop;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
    /// <summary>Master tables as the game's bundle hands them over: encrypted CSV under their asset path.</summary>
    public static class MasterAssets
    {
        public static Dictionary<string, UnityEngine.Object> Of(params (string name, string csv)[] tables)
        {
            var assets = new Dictionary<string, UnityEngine.Object>();
            foreach (var (name, csv) in tables)
                assets["Touken/Data/Master/Bin/" + name + ".bytes"] = new TextAsset(Encrypt(csv));
            return assets;
        }

        static byte[] Encrypt(string csv)
        {
            using var aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes(ToukenConf.AesKey);
            byte[] iv = Encoding.UTF8.GetBytes(ToukenConf.AesInitVector)[..16];
            return aes.EncryptCbc(Encoding.UTF8.GetBytes(csv), iv, PaddingMode.PKCS7);
        }

        /// <summary>A CSV row of T's columns in property order: the given values, 0 elsewhere.</summary>
        public static string Row<T>(params (string column, object value)[] values)
        {
            return string.Join(",", typeof(T).GetProperties()
                .Select(p => values.FirstOrDefault(v => v.column == p.Name).value?.ToString() ?? "0"));
        }
    }

    public static class Scene
    {
        /// <summary>A component whose fields are set before its Awake, as a scene would hold it.</summary>
        public static T Add<T>(Action<T> fields = null) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            var c = go.AddComponent<T>();
            fields?.Invoke(c);
            go.SetActive(true);
            return c;
        }

        /// <summary>
        /// Gives each unset public or serialized field of a screen component (its bases' too) whose type is
        /// GameObject or an engine component (Text, Button, Animator, ...) a blank object of its own, as the
        /// scene wires them; a Text gets a font. An array field but of sprites gets an empty array.
        /// </summary>
        public static T Fill<T>(T screen) where T : Component
        {
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            for (Type type = screen.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var field in type.GetFields(flags | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(screen) != null || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))) continue;
                    if (field.FieldType == typeof(GameObject))
                        field.SetValue(screen, new GameObject(field.Name));
                    else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && (field.FieldType.Namespace ?? "").StartsWith("UnityEngine"))
                    {
                        var part = new GameObject(field.Name).AddComponent(field.FieldType);
                        if (part is UnityEngine.UI.Text text) text.font = new Font();
                        field.SetValue(screen, part);
                    }
                    else if (field.FieldType.IsArray && field.FieldType.GetElementType() != typeof(Sprite))
                        field.SetValue(screen, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
            return screen;
        }

        /// <summary>A component on a blank GameObject of its own.</summary>
        public static T Make<T>(string name) where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }

        /// <summary>A blank Text in a font, as a scene's texts have theirs.</summary>
        public static Text Text(string name = "Text")
        {
            var text = new GameObject(name).AddComponent<Text>();
            text.font = new Font();
            return text;
        }

        /// <summary>A blank GameObject left inactive, as a scene holds a part not shown yet (or one whose components must not wake).</summary>
        public static GameObject Hidden(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        /// <summary>A scroll (CustomScroll) on its content in its area, with its nodes, each with the LayoutElement that InitScroll reads.</summary>
        public static CustomScroll Scroll(string name, int nodes)
        {
            var content = new GameObject(name, typeof(RectTransform));
            content.transform.SetParent(new GameObject(name + "Area").transform, false);
            for (int i = 1; i <= nodes; i++)
                new GameObject("Node" + i, typeof(LayoutElement)).transform.SetParent(content.transform, false);
            return content.AddComponent<CustomScroll>();
        }

        /// <summary>Sets a field of the object, public or not, as the scene or an earlier step of the screen would have set it.</summary>
        public static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>A field of the object, public or not.</summary>
        public static object Field(object target, string field)
        {
            return target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>The routine, then the action: tells the test when a coroutine it started has ended.</summary>
        public static IEnumerator Then(IEnumerator routine, Action then)
        {
            yield return routine;
            then();
        }

        /// <summary>Runs the routine as a coroutine of the behaviour, and frames until it has ended.</summary>
        public static void RunCoroutine(MonoBehaviour host, IEnumerator routine)
        {
            bool done = false;
            host.StartCoroutine(Then(routine, () => done = true));
            Xunit.Assert.True(RunUntil(() => done));
        }

        /// <summary>Runs frames while a request is under way on its own thread.</summary>
        public static bool RunUntil(Func<bool> condition)
        {
            for (int i = 0; i < 2000 && !condition(); i++)
            {
                PlayerLoop.RunFrame();
                Thread.Sleep(5);
            }
            return condition();
        }
    }

    /// <summary>What the scenes before a screen leave loaded: the master tables (as Notice loads them), the header and reward icon prefabs.</summary>
    public static class ScreenAssets
    {
        /// <summary>Loads the named bundles or asset paths through the client's AssetBundleManager, as a screen does.</summary>
        public static Dictionary<string, UnityEngine.Object> Load(bool bundles, params string[] names)
        {
            var manager = TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.AssetBundleManager>.Instance;
            var assets = new Dictionary<string, UnityEngine.Object>();
            Scene.RunCoroutine(manager, bundles ? manager.Load(names.ToList(), assets) : manager.LoadAssets(names.ToList(), assets));
            return assets;
        }

        /// <summary>Every master table loaded from the server's "masterdata" bundle (NoticeManager.SetMasterData).</summary>
        public static void LoadMasterData()
        {
            var assets = Load(true, "masterdata");
            foreach (var table in typeof(TORVATRA.Game.Touken.Master.LevelMasterTable).Assembly.GetTypes().Where(t => t.Name.EndsWith("MasterTable")))
                table.GetMethod("Load", new[] { typeof(Dictionary<string, UnityEngine.Object>) })?.Invoke(null, new object[] { assets });
        }

        /// <summary>
        /// The header's three prefabs (HeaderContentsManager.HeaderBundlePath) as the bundle holds them
        /// once loaded, given the components and children HeaderContentsManager.Initialize reads.
        /// </summary>
        public static void PrepareHeader()
        {
            const string folder = "Touken/Prefabs/Common/";
            var assets = Load(false, folder + "Header.prefab", folder + "HeaderButton.prefab", folder + "GlobalMenuContent.prefab");
            foreach (GameObject prefab in assets.Values) prefab.AddComponent<RectTransform>();
            Scene.Fill(((GameObject)assets[folder + "Header.prefab"]).AddComponent<TORVATRA.Game.Touken.Common.HeaderScript>());
            var button = ((GameObject)assets[folder + "HeaderButton.prefab"]).AddComponent<TORVATRA.Game.Touken.Common.HeaderButton>();
            button.ToggleButton = new GameObject("Toggle", typeof(UnityEngine.UI.Toggle));
            var menu = ((GameObject)assets[folder + "GlobalMenuContent.prefab"]).AddComponent<TORVATRA.Game.Touken.Common.GlobalMenuContentScript>();
            menu.CloseButton = new GameObject("Close", typeof(UnityEngine.UI.Toggle));
            menu.menuBts = new UnityEngine.UI.Toggle[0];
        }

        /// <summary>
        /// The icon manager the screens' scenes hold (SwordIconDownloadManager), and each player sword's icon prefab as the
        /// bundle holds it once loaded, given the SwordInfoAssetBundle whose faces the sword lists show.
        /// </summary>
        public static void PrepareSwordIcons()
        {
            Scene.Add<SwordIconDownloadManager>();
            foreach (GameObject icon in Load(false, new[] { 3, 7, 12, 1003, 2007 }.Select(id => "Touken/Prefabs/Characters/Icons/" + id.ToString("d6") + ".prefab").ToArray()).Values)
                icon.AddComponent<SwordInfoAssetBundle>();
        }

        /// <summary>The sword sprite set that ConfSwordSpriteManager hands out: blank sprites, more than any kind or rarity indexes.</summary>
        public static void PrepareSwordSprites()
        {
            var sprites = ScriptableObject.CreateInstance<SwordInfoSprite>();
            foreach (var field in sprites.GetType().GetFields().Where(f => f.FieldType == typeof(Sprite[])))
                field.SetValue(sprites, new Sprite[10]);
            Scene.Add<ConfSwordSpriteManager>(m => m.swordInfoSprite = sprites);
        }

        /// <summary>The reward icons' prefabs of the bundle "common-items" (CommonItemManager.setSpriteLists), each with its SpriteRenderer.</summary>
        public static void PrepareCommonItems()
        {
            foreach (GameObject prefab in Load(true, "common-items").Values.OfType<GameObject>())
                prefab.AddComponent<SpriteRenderer>();
        }
    }

    /// <summary>Screens that more than one test class sets up.</summary>
    public static class Screens
    {
        /// <summary>
        /// A screen's tutorial check (CheckTutorial) on its object, as the scene holds it: the screen's load hands it the
        /// guide it loaded and places it while this step is ahead; the guide's own play (funcName) is not run.
        /// </summary>
        public static TORVATRA.Game.Touken.Tutorial.CheckTutorial TutorialCheck(GameObject on, string step)
        {
            var check = on.AddComponent<TORVATRA.Game.Touken.Tutorial.CheckTutorial>();
            check.isManualInitialize = true;
            check.sceneNames = new List<string> { step };
            check.funcName = string.Empty;
            return check;
        }

        /// <summary>The shop list of /shop/list with one currency pack, as the shop screen hands it to BillingProductsSet.</summary>
        public const string ShopJson =
            "{\"status\":0,\"shop\":{\"20001\":{\"store_product_id\":\"vc120\",\"name\":\"120\",\"description\":\"pack\",\"price\":\"120\"}}}";

        /// <summary>The home's party status with what its return check finds (ShortCut, Animator, header, home contents).</summary>
        public static HomePartyStatus HomeScreen()
        {
            if (SingletonMonoBehaviour<ConfConquestManager>.Instance == null)
                Scene.Add<ConfConquestManager>(c => c.FinishData = ScriptableObject.CreateInstance<ConquestFinishedData>());
            var go = Scene.Hidden("Home");
            var status = go.AddComponent<HomePartyStatus>();
            status.partyText = new[] { Scene.Text(), Scene.Text(), Scene.Text(), Scene.Text() };
            status.mDutySkip = new GameObject("Skip", typeof(RawImage), typeof(Toggle));
            status.ScrollPos = new GameObject("ScrollPos", typeof(RectTransform), typeof(Toggle));
            status.mDutyParameterPos = new GameObject("DutyParameterPos", typeof(RectTransform));
            go.AddComponent<ShortCut>().enabled = false;
            go.AddComponent<Animator>().SetBool("Default", true);
            var header = go.AddComponent<HeaderContentsManager>();
            header.globalMenu = Scene.Hidden("GlobalMenu").AddComponent<GlobalMenuContentScript>();
            var contents = go.AddComponent<HomeContentsManager>();
            contents.enabled = false;
            contents.HeaderContentsManager = header;
            contents.Sword = Scene.Hidden("Secretary");
            contents.Sword.AddComponent<Voice>();
            go.SetActive(true);
            return status;
        }

        /// <summary>
        /// The resident AdvManager (its Awake keeps it across scenes) and the prefabs its plays take, as their bundles
        /// hold them once loaded: the ADV prefab with its AdvEffect (the places a scene's characters and cut-in take, the
        /// reveal's place, fade, and skip button hidden until the reveal shows it) and its message window's AdvMessage
        /// with its parts (the next arrow hidden until a line is written); the reveal effects of a new and of a trained
        /// sword, each with its parameters (AdvSwordParam, AdvClassMasterParam) on its own Animator; the Image of each
        /// player sword's art (where the home has not given it one) and of the trained sword's shadow. Called again once a
        /// play has unloaded those bundles, it prepares the prefabs loaded anew for the same manager.
        /// </summary>
        public static AdvManager Adv()
        {
            const string adv = "Touken/Prefabs/ADV/Adv.prefab", swords = "Touken/Prefabs/Characters/Swords/";
            var prefab = (GameObject)ScreenAssets.Load(false, adv)[adv];
            var effect = prefab.AddComponent<AdvEffect>();
            (effect.SkipBt, effect.effectPos, effect.FadeObj) = (Scene.Hidden("SkipBt"), new GameObject("EffectPos"), Scene.Make<Image>("Fade"));
            var message = PlayerLoop.CreatePrefab("Message").AddComponent<AdvMessage>();
            message.transform.SetParent(prefab.transform, false);
            effect.advMessage = Scene.Fill(message);
            message.NextArrowObj.SetActive(false);
            Scene.Fill(effect);
            foreach (string place in new[] { "LeftPos", "RightPos", "CenterPos", "CutInPos" })
                ((GameObject)Scene.Field(effect, place)).AddComponent<RectTransform>();
            foreach (var (name, type) in new[] { ("GetSowrd", typeof(AdvSwordParam)), ("GetSowrdClassMaster", typeof(AdvClassMasterParam)) })
            {
                var reveal = (GameObject)ScreenAssets.Load(false, "Touken/Prefabs/ADV/AdvEffects/" + name + ".prefab").Values.Single();
                var parameters = reveal.AddComponent(type);
                type.GetField("ThisAnim").SetValue(parameters, reveal.AddComponent<Animator>());
                Scene.Fill(parameters);
            }
            var art = new[] { 3, 7, 12, 1003, 2007 }.Select(id => swords + id.ToString("d6") + "/Common/Normal.prefab").Append(swords + "001003/Common/NormalShadow.prefab");
            foreach (GameObject picture in ScreenAssets.Load(false, art.ToArray()).Values)
                if (!picture.GetComponent<Image>()) picture.AddComponent<Image>();
            return AdvManager.Instance ?? Scene.Add<AdvManager>();
        }

        /// <summary>
        /// The sword's reveal that AdvManager.AdvGetSwordStart has begun, played to its end as a person sees it: the
        /// effect's animation (its GetSowrdStartFlg set) reaches its event MessageStart, the line is written, and the
        /// skip button that then shows is tapped (AdvEffect.ScenarioEnd); the reveal's objects are gone. The line written.
        /// </summary>
        public static string PlayReveal(AdvManager adv)
        {
            Xunit.Assert.True(Scene.RunUntil(() => adv.advEffect && adv.advEffect.effect && adv.advEffect.effect.GetComponent<Animator>() is Animator a && a.GetBool("GetSowrdStartFlg")));
            adv.advEffect.effect.SendMessage("MessageStart");
            string line = adv.advMessage.VoicetoTextList[1].Values.Single();
            Xunit.Assert.True(Scene.RunUntil(() => adv.advEffect.SkipBt.activeSelf && adv.advMessage.TextFild.text == line));
            adv.advEffect.ScenarioEnd();
            Xunit.Assert.True(Scene.RunUntil(() => !adv.advEffect));
            return line;
        }

        /// <summary>Runs frames, tapping each line on as a player does once it is shown, until the condition holds.</summary>
        public static bool PlayStory(Func<bool> done)
        {
            var manager = AdvManager.Instance;
            return Scene.RunUntil(() =>
            {
                if ((object)manager.advMessage != null && manager.advMessage && manager.advMessage.NextArrowObj.activeSelf) manager.advMessage.Next();
                return done();
            });
        }

        /// <summary>
        /// The home as its scene holds it (party status, tutorial, news manager with its mask, present badge, header), its
        /// load not started; the secretary's art and the header's prefabs as their bundles hold them once loaded.
        /// </summary>
        public static HomeContentsManager Home(int secretary)
        {
            ScreenAssets.PrepareHeader();
            string art = "Touken/Prefabs/Characters/Swords/" + secretary.ToString("d6") + "/Common/Normal.prefab";
            ((GameObject)ScreenAssets.Load(false, art)[art]).AddComponent<Image>();
            var home = HomeScreen().GetComponent<HomeContentsManager>();
            home.gameObject.AddComponent<TORVATRA.Game.Touken.Tutorial.HomeTutorial>().mTutorialPos = new GameObject("TutorialPos");
            Scene.Add<NewsManager>(n => n.Mask = Scene.Make<Image>("Mask"));
            home.presentNotificationNumber = new GameObject("Number", typeof(RectTransform), typeof(Text));
            home.presentNotificationNumber.transform.SetParent(new GameObject("Badge").transform, false);
            home.presentNotificationNumber.GetComponent<Text>().font = new Font();
            Scene.Fill(home);
            Scene.Fill(home.HeaderContentsManager);
            return home;
        }

        /// <summary>
        /// The home's battle tutorial canvas as its bundle holds it once loaded, with the guide (Home_1 with its fox) that
        /// the home's Initialize shows while that tutorial is ahead (the stand-in's is blank).
        /// </summary>
        public static void PrepareHomeGuide()
        {
            const string canvas = "Touken/Effects/Tutorial/TutorialPrefabs/TutorialNaviHome_1_NewCanvas.prefab";
            var guide = ((GameObject)ScreenAssets.Load(false, canvas)[canvas]).AddComponent<Home_1>();
            guide.navi = new GameObject("Navi");
            guide.navi.transform.SetParent(guide.transform, false);
            guide.navi.AddComponent<FoxNavi>().TutorialNaviAnim = guide.navi.AddComponent<Animator>();
        }

        /// <summary>The debug panel, its loading-voice toggle on: after its shortcuts the game goes back through Notice.</summary>
        public static DebugPanel DebugPanel()
        {
            return Scene.Add<DebugPanel>(d =>
            {
                d.debug = new GameObject("Debug");
                d.LoadingVoiceToggle = new GameObject("LoadingVoice").AddComponent<Toggle>();
                d.LoadingVoiceToggle.isOn = true;
            });
        }

        /// <summary>The shop's currency tab (VCShopManager) on the shop's object, as the shop screen holds it.</summary>
        public static VCShopManager VirtualCurrencyShop(GameObject shop, ShopManager shopManager)
        {
            var vcsm = shop.AddComponent<VCShopManager>();
            shopManager.vcsm = vcsm;
            vcsm.shopManager = shopManager;
            vcsm.VCScroll = new GameObject("VCScroll", typeof(RectTransform), typeof(ListScroll)).GetComponent<ListScroll>();
            vcsm.VCScroll.NextBt = Scene.Make<Image>("Next").gameObject.AddComponent<Button>();
            vcsm.VCScroll.PrevBt = Scene.Make<Image>("Prev").gameObject.AddComponent<Button>();
            vcsm.VCItemScroll = Tabs("VCTabs");
            vcsm.backLayer = Scene.Hidden("BackLayer");
            vcsm.BuyCancelPopUp = Scene.Hidden("BuyCancelPopUp");
            vcsm.BuyPopUpContent = Scene.Hidden("BuyPopUpContent");
            return vcsm;
        }

        /// <summary>A page tab strip with its page numbers (ShopNombre).</summary>
        public static PartySelectTabScriptManager Tabs(string name)
        {
            var tabs = Scene.Hidden(name);
            var nombre = tabs.AddComponent<ShopNombre>();
            nombre.nombre = new[] { Scene.Make<Image>("PageBack") };
            nombre.nombreText = new[] { Scene.Text("PageNo") };
            return tabs.AddComponent<PartySelectTabScriptManager>();
        }
    }
}
