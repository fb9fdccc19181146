using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using TORVATRA.Game.Touken.Boot;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using UnityEngine;
using UnityEngine.UI;
using NCMB;

namespace Host
{
    /// <summary>
    /// Plays Unity's part for the boot scene: creates the objects the boot path reaches, sets their serialized
    /// fields from the settings file (as the scene and the ToukenConf and PlayerData assets would), enters the
    /// state whose SplashNitroSmb starts the boot, and taps through the game-settings view as a new player would.
    /// </summary>
    public sealed class BootScene
    {
        public BootManager Boot { get; private set; }
        public Auth Auth { get; private set; }
        public GameObject GameSettingView { get; private set; }
        public GameObject GuestPlayPopup { get; private set; }
        public Button GuestPlayYes { get; private set; }
        public int MaxFrames { get; private set; } = 3000;

        Animator splash;
        int tapStep;

        /// <summary>Builds the scene from the settings file with GameServerUrl pointed at the given server.</summary>
        public static BootScene Build(string settingsPath, string gameServerUrl, string streamingAssetsPath)
        {
            var settings = JsonDocument.Parse(File.ReadAllText(settingsPath)).RootElement;
            Application.streamingAssetsPath = streamingAssetsPath;
            var scene = new BootScene();
            if (settings.TryGetProperty("MaxFrames", out var frames)) scene.MaxFrames = frames.GetInt32();

            var conf = ScriptableObject.CreateInstance<ToukenConf>();
            Apply(conf, settings.GetProperty("ToukenConf"));
            conf.GameServerUrl = gameServerUrl;
            conf.AssetBundleUrl = gameServerUrl;
            var playerData = ScriptableObject.CreateInstance<PlayerData>();
            Apply(playerData, settings.GetProperty("PlayerData"));

            // Managers kept across scenes.
            var managers = new List<GameObject>();
            var confManager = Root("ConfManager", managers).AddComponent<ConfManager>();
            confManager.PlayerData = playerData;
            // Held by ConfManager's object, which keeps itself across loads: the training data the boot gives it reaches the home.
            Child(confManager.gameObject, "ConfUltimateEvolutionManager").AddComponent<ConfUltimateEvolutionManager>();
            Root("ApptimeManager", managers).AddComponent<ApptimeManager>();
            var bundles = Root("AssetBundleManager", managers).AddComponent<AssetBundleManager>();
            // Its serialized lists, empty as the scene holds them (ErrorManager.Reset clears them before any login).
            bundles.sceneBundleNameList = new List<string>();
            bundles.soundBundleNameList = new List<string>();
            Root("ConfPartyDataManager", managers).AddComponent<ConfPartyDataManager>();
            var sound = Root("SoundManager", managers).AddComponent<SoundManager>();
            Apply(sound, settings.GetProperty("SoundManager"));
            sound.audioObj = PlayerLoop.CreatePrefab("Audio"); // SetSound adds the copy its one AudioSource, which PlayOneShot plays

            var sceneObject = Root("SceneManager", managers);
            var sceneManager = sceneObject.AddComponent<SceneManager>();
            var backKey = sceneObject.AddComponent<AndroidBackKeyControl>();
            sceneManager.canvas = Child(sceneObject, "Canvas");
            sceneManager.FadeObj = Child(sceneManager.canvas, "Fade").AddComponent<Image>();
            sceneManager.FadeObj.color = Color.black;
            sceneManager.Mask = Child(sceneManager.canvas, "Mask");
            sceneManager.LoadingLogoObj = Child(sceneManager.canvas, "LoadingLogo", false);
            sceneManager.LoadingLogoAnim = sceneManager.LoadingLogoObj.AddComponent<Animation>();
            sceneManager.LoadSlider = PlayerLoop.CreatePrefab("LoadSlider", typeof(Slider)).GetComponent<Slider>();
            backKey.GameQuitDialogObj = Child(sceneObject, "GameQuitDialog", false);

            // The boot scene's own objects.
            var bootObject = Root("BootManager", managers);
            scene.Boot = bootObject.AddComponent<BootManager>();
            scene.Auth = bootObject.AddComponent<Auth>();
            scene.Auth.LoginAPIData = ScriptableObject.CreateInstance<LoginAPI>();
            var caution = bootObject.AddComponent<Caution>();
            caution.bootManager = scene.Boot;
            caution.TargetParent = Child(bootObject, "WebViewParent");
            caution.webviewButton = new[] { Child(bootObject, "Terms").AddComponent<Button>() };
            scene.splash = bootObject.AddComponent<Animator>();
            scene.splash.AddStateBehaviour("Initialize", ScriptableObject.CreateInstance<InitiailizeSmb>());
            scene.splash.AddStateBehaviour("SplashNitro", ScriptableObject.CreateInstance<SplashNitroSmb>());

            var boot = scene.Boot;
            Set(boot, "conf", conf);
            Set(boot, "playerData", playerData);
            Apply(boot, settings.GetProperty("BootManager"));
            boot.caution = caution;
            boot.ncmbObj = PlayerLoop.CreatePrefab("NCMBManager", typeof(NCMBSettings));
            boot.bgm = new AudioClip { name = "swr_bgm_001" };
            scene.GameSettingView = Child(bootObject, "GameSetting", false);
            boot.GameSettingObj = scene.GameSettingView;
            boot.ConsentCheckTg = Child(scene.GameSettingView, "ConsentCheck").AddComponent<Toggle>();
            boot.ConsentCheckTg.isOn = false;
            boot.GuestPlayBt = Child(scene.GameSettingView, "GuestPlay").AddComponent<Button>();
            boot.HostPlayBt = Child(scene.GameSettingView, "HostPlay").AddComponent<Button>();
            boot.HostPlayBtObj = boot.HostPlayBt.gameObject;
            boot.GuestPlayBt.interactable = boot.HostPlayBt.interactable = false;
            boot.SceneBts = new[] { boot.GuestPlayBt, boot.HostPlayBt };
            scene.GuestPlayPopup = Child(bootObject, "GuestPlayPopup", false);
            boot.GuestPlayPopup = scene.GuestPlayPopup;
            scene.GuestPlayYes = Child(scene.GuestPlayPopup, "Yes").AddComponent<Button>();
            boot.loginView = Child(bootObject, "LoginView", false);
            boot.userIdField = Child(boot.loginView, "UserId").AddComponent<InputField>();
            boot.passwdField = Child(boot.loginView, "Passwd").AddComponent<InputField>();

            // The listeners the scene wires in the inspector.
            boot.ConsentCheckTg.onValueChanged.AddListener(boot.ConsentCheck);
            boot.GuestPlayBt.onClick.AddListener(boot.GuestPlaySelectPopOpen);
            boot.HostPlayBt.onClick.AddListener(boot.LinkageBtn);
            scene.GuestPlayYes.onClick.AddListener(boot.GuestPlay);

            foreach (var root in managers) root.SetActive(true);
            scene.splash.Play("Initialize");
            return scene;
        }

        /// <summary>Runs the scene's first frame, then enters the state whose behaviour calls BootManager.BootStart.</summary>
        public void Start()
        {
            PlayerLoop.RunFrame();
            splash.Play("SplashNitro");
        }

        /// <summary>
        /// One frame, with a short real-time pause so that requests on their own threads move on between frames;
        /// where the game-settings view is up, the next tap a new player makes, once the fade's mask no longer
        /// covers the screen (a tap during the splash's fade-in would start the fade-out over it).
        /// </summary>
        public void Frame()
        {
            PlayerLoop.RunFrame();
            System.Threading.Thread.Sleep(5);
            if (SingletonMonoBehaviour<SceneManager>.Instance.Mask.activeSelf)
                return;
            if (tapStep == 0 && GameSettingView.activeInHierarchy)
            {
                UnityEngine.EventSystems.SimulatedInput.Tap(Boot.ConsentCheckTg.gameObject);
                tapStep++;
            }
            else if (tapStep == 1 && Boot.GuestPlayBt.interactable)
            {
                UnityEngine.EventSystems.SimulatedInput.Tap(Boot.GuestPlayBt.gameObject);
                tapStep++;
            }
            else if (tapStep == 2 && GuestPlayPopup.activeInHierarchy)
            {
                UnityEngine.EventSystems.SimulatedInput.Tap(GuestPlayYes.gameObject);
                tapStep++;
            }
        }

        /// <summary>Runs frames until a scene is loaded; false when the frame limit ran out first.</summary>
        public bool RunUntilSceneLoaded()
        {
            for (int i = 0; i < MaxFrames; i++)
            {
                if (UnityEngine.SceneManagement.SceneManager.LoadedScenes.Count > 0) return true;
                Frame();
            }
            return UnityEngine.SceneManagement.SceneManager.LoadedScenes.Count > 0;
        }

        static GameObject Root(string name, List<GameObject> roots)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            roots.Add(go);
            return go;
        }

        static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name);
            go.SetActive(active);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>Sets the fields a settings section names, as the asset or the scene holds them.</summary>
        static void Apply(object target, JsonElement section)
        {
            foreach (var property in section.EnumerateObject())
            {
                var field = target.GetType().GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field == null) throw new ArgumentException(target.GetType().Name + " has no field " + property.Name);
                field.SetValue(target, property.Value.Deserialize(field.FieldType, new JsonSerializerOptions { IncludeFields = true }));
            }
        }
    }
}
