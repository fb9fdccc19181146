/*
 * Loads the asset bundles, remote scenario data and master-table text that each kind of ADV
 * presentation needs. These are story scenes, sword acquisition, the strong-enemy notice, duty
 * talks, thank-you talks and single lines. It instantiates the shared ADV prefab and drives its
 * AdvEffect and AdvMessage components through fade-in, talk and teardown. Every public start
 * coroutine keeps the same order: AdvBundleDownload resets AdvBundleList and loads the prefab,
 * CreateAdv instantiates and wires it, a mode-specific download fills advMessage.StatusList,
 * VoicetoTextList and CharName plus advEffect's character and effect slots, then playback runs and
 * the collected bundles are unloaded before DestroyAdv. Scenario steps are numbered from 1, and
 * StatusList and VoicetoTextList must use the same numbers so each "Serif" step finds its clip and
 * text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken;
using LitJson;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.ViewHelper;
using TORVATRA.Game.Touken.Home;
using TORVATRA.Game.Touken.Master;

namespace TORVATRA.Game.Touken.ADV
{
    /// <summary>
    /// One persistent instance holds a single AdvObj, advEffect, advMessage and AdvBundleList, so
    /// each start coroutine overwrites what the previous run left in these fields.
    /// </summary>
    public class AdvManager : SingletonMonoBehaviour<AdvManager>
    {

        const string BOOT_PATH = "/Boot.tsv";
        const string SWORD_PATH = "Touken/Prefabs/Characters/Swords/";   //Prefab
        const string WINDOW_PATH = "Touken/Prefabs/ADV/MessageWindow/";   //Prefab
        const string BG_PATH = "Touken/Prefabs/ADV/AdvBg/";   //Prefab
        const string CUTIN_PATH = "Touken/Prefabs/ADV/AdvCutIn/";   //Prefab
        const string EFFECT_PATH = "Touken/Prefabs/ADV/AdvEffects/";   //Prefab
        /// <summary>
        /// FACTION_PATH and RARITY_PATH end with a dash so the numeric id from the sword master
        /// table is appended directly, e.g. rarity 3 gives
        /// "Touken/Prefabs/ADV/SwordRaritys/Rarity-3.prefab".
        /// </summary>
        const string FACTION_PATH = "Touken/Prefabs/ADV/SwordFactions/Faction-";   //Prefab
        const string RARITY_PATH = "Touken/Prefabs/ADV/SwordRaritys/Rarity-";   //Prefab
        const string RANK_PATH = "Touken/Prefabs/ADV/SwordRanks/";   //Prefab
        const string DUTY = "Duty/";

        /// <summary>
        /// Adv is the loaded prefab asset set by AdvBundleDownload; AdvObj is the live instance
        /// CreateAdv makes from it and DestroyAdv removes.
        /// </summary>
        public GameObject Adv;
        private GameObject AdvObj;

    
        /// <summary>
        /// EndFlag is only ever set to true, by ScenarioEnd; nothing in this class clears it.
        /// </summary>
        public bool EndFlag;
        public bool ErrorFlag;

        public GameObject CutInPrefab;//カットインのプレファブ
       
        /// <summary>
        /// Paths gathered during a run for the final BundleListUnload. AdvBundleDownload replaces
        /// it with a new list and the mode-specific downloads append to it. Some paths are left out
        /// on purpose: character prefab and sprite when bgFlag is false, and in
        /// AdvDownloadSwordParam.
        /// </summary>
        public List<string> AdvBundleList;

        public AdvEffect advEffect;
        public AdvMessage advMessage;

        public bool DebugFlag = false;
        /// <summary>
        /// sceneFlag and sceneId are set only while AdvDownloadScene runs. During that time
        /// SwordDeta forces type 3 and SwordVoiceBundleDownload uses the "Scene-" plus sceneId
        /// voice folder. bgFlag and bgmFlag keep the values of the last AdvDownloadScene call,
        /// because nothing resets them afterwards.
        /// </summary>
        private bool sceneFlag;
        private int sceneId;
        private bool bgFlag;
        private bool bgmFlag;


        public string Scenario = string.Empty;
        /// <summary>
        /// Episode number that, when it is the first background entry of a scene JSON, selects the
        /// player's own furniture as background instead of an AdvBg prefab.
        /// </summary>
        public int FURNITURE = 999;

        /// <summary>
        /// Maps a scenario character id to a replacement sword id, used only for the standing
        /// prefab and talk sprite in SwordVoiceBundleDownload. A missing key or a value of 0 falls
        /// back to the scenario id, and voice paths always use the scenario id.
        /// </summary>
        public Dictionary<int, int> partyDataDic = new Dictionary<int, int>();

        /// <summary>
        /// DutyFlag is set by AdvDownloadDuty only when a server conversation is used. While it is
        /// true, SwordDeta inserts a "PanelIn" step and SwordVoiceBundleDownload picks duty voice
        /// folders. AdvDutyStart and DestroyAdv clear it.
        /// </summary>
        public bool DutyFlag = false;
        public int dutyCount = 0;

  // Use this for initialization
        void Awake()
        {
  // シーン切り替えでも消えないようにする。


    if (this != SingletonMonoBehaviour<AdvManager>.Instance)
{
// A second instance removes only this component, not its GameObject, and returns before
// DontDestroyOnLoad, so only the first instance survives scene changes.
Destroy(this);
return ;
}

            DontDestroyOnLoad(this);
        }

        //    本編の画像・BGMの読み込みから再生まで
        public IEnumerator AdvSceneStart(int SceneId, bool BgFlag = false, bool BgmFlag = false)
        {

            // Must come first: it replaces AdvBundleList and sets Adv, which CreateAdv
            // instantiates, and the scene download needs the advEffect and advMessage that
            // CreateAdv assigns.
            yield return StartCoroutine(AdvBundleDownload());

            CreateAdv();




            // Loads background, cut-in and BGM as the flags allow, then characters and voices.
            // advEffect.Bgm is assigned only when BgmFlag is true and the JSON lists a BGM, hence
            // the null check below.
            yield return StartCoroutine(AdvDownloadScene(SceneId, BgFlag, BgmFlag));

            if (BgmFlag)
            {
                if (advEffect.Bgm != null)
                { 
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(advEffect.Bgm);
                }
            }

            // The message window is activated before the fade-in. Each following step is awaited
            // in turn, so unloading and DestroyAdv run only after the fade-out has finished.
            advMessage.gameObject.SetActive(true);

            yield return StartCoroutine(advEffect.FadeInStart());

            yield return StartCoroutine(advEffect.CutIn());

            yield return StartCoroutine(advMessage.PlayAdv());

            yield return StartCoroutine(advEffect.FadeOutStart());

            // Voice playback is stopped before the bundles that hold the voice clips are unloaded.
            SingletonMonoBehaviour<SoundManager>.Instance.StopVoice();
            SingletonMonoBehaviour<AssetBundleManager>.Instance.BundleListUnload(AdvBundleList);
            DestroyAdv();
        }

        //    本編の画像・BGMの読み込みから再生まで
        public IEnumerator AdvSceneStartFromHome(int SceneId, bool BgFlag = false, bool BgmFlag = false)
        {

            // Identical to AdvSceneStart up to the fade-out; only the set of unloaded bundles
            // differs.
            yield return StartCoroutine(AdvBundleDownload());

            CreateAdv();

            yield return StartCoroutine(AdvDownloadScene(SceneId, BgFlag, BgmFlag));

            if (BgmFlag)
            {
                if (advEffect.Bgm != null)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(advEffect.Bgm);
                }
            }

            advMessage.gameObject.SetActive(true);

            yield return StartCoroutine(advEffect.FadeInStart());

            yield return StartCoroutine(advEffect.CutIn());

            yield return StartCoroutine(advMessage.PlayAdv());

            yield return StartCoroutine(advEffect.FadeOutStart());

            SingletonMonoBehaviour<SoundManager>.Instance.StopVoice();

            //ホームシーンからの再生なので、ホームアドバルーンは消さない
            string bgSpritePath = AssetPathUtil.GetFurnituresPath(SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.furniture_id) + "Furnitures_01_" + AssetPathUtil.toPadLeft(SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.furniture_id) + ".prefab";
            // The player's furniture background and BGM id 1 are rebuilt with the same path
            // formulas SceneLoadBgtoBGM uses. Any AdvBundleList entry equal to either path stays
            // loaded, so the home screen keeps its background and music.
            string bgmPath = AssetPathUtil.GetBGMPath(1);

            // The copy keeps the original order minus those two paths; other paths listed twice
            // stay listed twice.
            List<string> AdvBundleListCopy = new List<string>();
            for (int i = 0; i < AdvBundleList.Count; i++)
            {
                if (AdvBundleList[i] == bgSpritePath) continue;
                if (AdvBundleList[i] == bgmPath) continue;

                AdvBundleListCopy.Add(AdvBundleList[i]);
            }

            SingletonMonoBehaviour<AssetBundleManager>.Instance.BundleListUnload(AdvBundleListCopy);
            DestroyAdv();
        }

        //刀剣女子入手の画像・BGMの読み込みから再生まで
        // afterIdはカテゴリ２３（昇格）で必要なため、
        // ・カテゴリ２のとき　⇒　afterId＝０、ultimate＝false
        // ・カテゴリ２３のとき　⇒　afterId＝世代刀剣女士のId、ultimate=false
        // ・カテゴリ　２４のとき　⇒　afterId＝進化後の刀剣のID、Id＝特務強化体、ultimate = trueを引数渡す
        public IEnumerator AdvGetSwordStart(int swordId, int afterId = 0, bool ultimate = false, bool first = false)
        {

	    yield return StartCoroutine(AdvBundleDownload());

            CreateAdv();

            // first only matters when afterId is 0, where AdvDownloadSwordParam picks voice
            // category 904 instead of 13.
            yield return StartCoroutine(AdvDownloadSwordParam(swordId, afterId, ultimate, first));

            // Skip and next buttons are hidden. The acquisition effect advances by itself, and
            // this coroutine waits on advEffect.endFlag instead of awaiting PlayAdv.
            advMessage.SkipBtn.gameObject.SetActive(false);
            advMessage.NextBtnObj.gameObject.SetActive(false);
        
            advEffect.SetAdvEffect();
            // With ultimate the ClassMaster effect plays and any running voice is stopped at once;
            // otherwise the normal GetSword effect plays.
            if (ultimate)
            {
                advEffect.ClassMaster();
                SingletonMonoBehaviour<SoundManager>.Instance.StopVoice();
            }
            else
            {
                advEffect.GetSword();
            }

            yield return StartCoroutine(advEffect.FadeInStart());
            
            // Polls once per frame; if the effect never sets endFlag, this coroutine never reaches
            // the unload and DestroyAdv.
            while (!advEffect.endFlag)
            {
                yield return null;
            }

            // Voice, SE and other sound are stopped before unloading the bundles that hold those
            // clips.
            SingletonMonoBehaviour<SoundManager>.Instance.StopVoice();
            SingletonMonoBehaviour<SoundManager>.Instance.StopSE();
            SingletonMonoBehaviour<SoundManager>.Instance.StopSound(null);
            
            SingletonMonoBehaviour<AssetBundleManager>.Instance.BundleListUnload(AdvBundleList);
            DestroyAdv();
        }
        //差し替え版刀剣女子入手の再生
        public IEnumerator ClassMasterAdvGetSwordStart(int swordId, int afterId = 0, bool ultimate = false)
        {

            // Like AdvGetSwordStart, except GetSword always plays and first stays false, so
            // afterId 0 gives voice category 13. ultimate still changes which effect prefab and
            // extra assets AdvDownloadSwordParam loads.
            yield return StartCoroutine(AdvBundleDownload());

            CreateAdv();

            yield return StartCoroutine(AdvDownloadSwordParam(swordId, afterId, ultimate));

            advMessage.SkipBtn.gameObject.SetActive(false);
            advMessage.NextBtnObj.gameObject.SetActive(false);

            advEffect.SetAdvEffect();

            advEffect.GetSword();

            yield return StartCoroutine(advEffect.FadeInStart());

            while (!advEffect.endFlag)
            {
                yield return null;
            }

            SingletonMonoBehaviour<SoundManager>.Instance.StopSound(null);
            SingletonMonoBehaviour<AssetBundleManager>.Instance.BundleListUnload(AdvBundleList);

            DestroyAdv();

        }

        //強敵出現時の再生
        public IEnumerator AdvPowerfulStart(int episodeId, int fieldId)
        {

            yield return StartCoroutine(AdvBundleDownload());

            CreateAdv();

            // Here the buttons are hidden before the download, unlike the sword acquisition paths.
            advMessage.SkipBtn.gameObject.SetActive(false);
            advMessage.NextBtnObj.gameObject.SetActive(false);


            yield return StartCoroutine(AdvDownloadPowerful(episodeId, fieldId));
            advMessage.gameObject.SetActive(true);

            advEffect.SetAdvEffect();
            advEffect.SetPowerfulMessage();

            // SkipAble is turned on after SetAdvEffect, and ShowSkipBt below shows the skip
            // button.
            advEffect.SkipAble = true;

            yield return StartCoroutine(advEffect.FadeInStart());

            // PlayAdv is started but not awaited, so ShowSkipBt runs right away while the message
            // plays; the run ends when advEffect.endFlag becomes true.
            StartCoroutine(advMessage.PlayAdv());

            advEffect.ShowSkipBt();

            while (!advEffect.endFlag)
            {
                yield return null;
            }

            SingletonMonoBehaviour<AssetBundleManager>.Instance.BundleListUnload(AdvBundleList);

            DestroyAdv();

        }
        //義務任務達成時
        public IEnumerator AdvDutyStart(int DutyType, int conversation_id, List<Dictionary<string, string>> talk, int furniture_id, bool flag)
        {

            yield return StartCoroutine(AdvBundleDownload());

            CreateAdv();



            // advEffect.DutyFlag is set before the download because DutyVoiceTypeCheck reads it to
            // choose voice categories 34 to 39.
            advEffect.DutyMaterialFlag = true;
            advEffect.DutyFlag = flag;

            yield return StartCoroutine(AdvDownloadDuty(DutyType, conversation_id, talk, furniture_id));

            advMessage.gameObject.SetActive(true);

            advEffect.SetDutyBg(1,1);

            advEffect.SetAdvEffect();

            yield return StartCoroutine(advEffect.FadeInStart());

            yield return StartCoroutine(advMessage.PlayAdv());

            // Both duty flags are cleared as soon as the talk finishes, whichever way flag is set.
            advEffect.DutyMaterialFlag = false;
            DutyFlag = false;

            // Only when flag is true does this run fade out, unload and destroy; with false,
            // AdvObj and the loaded bundles remain after the coroutine returns.
            if (flag)
            {
                yield return StartCoroutine(advEffect.FadeOutStart());
                SingletonMonoBehaviour<AssetBundleManager>.Instance.BundleListUnload(AdvBundleList);
                DestroyAdv();
            }
        }

        //一周年
        public IEnumerator AdvAnniversaryStart(int furniture_id, int sword_id)
        {

            yield return StartCoroutine(AdvBundleDownload());

            CreateAdv();

            yield return StartCoroutine(AdvDownloadAnniversary(furniture_id, sword_id));

		    advMessage.gameObject.SetActive(true);

            advEffect.SetDutyBg(1.002f, 1.002f);

            yield return StartCoroutine(advEffect.FadeInStart());

            // PlayAnniversaryAdv waits for the fades and awaits PlayAdv; this loop then waits for
            // the effect's endFlag.
            yield return StartCoroutine(PlayAnniversaryAdv());
            while (!advEffect.endFlag)
            {
                yield return null;
            }

            SingletonMonoBehaviour<AssetBundleManager>.Instance.BundleListUnload(AdvBundleList);

            DestroyAdv();
        }

        //個人セリフ再生
        public IEnumerator serifStart(string message, AudioClip voice)
        {

            // Only the ADV prefab is loaded. The supplied clip and message become step 1, with
            // speaker key 1 and status "Serif".
            yield return StartCoroutine(AdvBundleDownload());

            CreateAdv();
            advMessage.gameObject.SetActive(true);
            Dictionary<AudioClip, string> voiceToText = new Dictionary<AudioClip, string>();
            // The clip is the dictionary key, so a null voice makes Add throw
            // ArgumentNullException.
            voiceToText.Add(voice, message);
            Dictionary<int, string> status = new Dictionary<int, string>();
            status.Add(1, "Serif");
            advMessage.StatusList.Add(1, status);
            advMessage.VoicetoTextList.Add(1, voiceToText);

            yield return StartCoroutine(PlayAnniversaryAdv());
            while (!advEffect.endFlag)
            {
                yield return null;
            }

            SingletonMonoBehaviour<AssetBundleManager>.Instance.BundleListUnload(AdvBundleList);
            DestroyAdv();
        }

        //感謝トーク用の再生コルーチン
        IEnumerator PlayAnniversaryAdv()
        {
            float afterFadeTime = 0.0f;    //SceneManagerとAdvの白フェードを合わせる。

            // Waits while both the ADV fade and the SceneManager fade are still visible; the loop
            // ends as soon as either alpha reaches 0.
            while (advEffect.FadeObj.color.a > 0
                && SingletonMonoBehaviour<SceneManager>.Instance.FadeObj.GetComponent<Image>().color.a > 0)
            {
                yield return null;
            }
            // A fixed hold of just over three seconds of frame time follows; at 60 fps this is 181
            // frames, since 180 frames sum to exactly 3 and the condition is inclusive.
            while (afterFadeTime <= 3f)
            {
                afterFadeTime += Time.deltaTime;
                yield return null;
            }

            afterFadeTime = 0f;
            yield return StartCoroutine(advMessage.PlayAdv());
        }

        //Adv全てで使うバンドルのダウンロード処理
        public IEnumerator AdvBundleDownload()
        {
    
            // A fresh list each run, so every later download appends to an empty list whose first
            // entry is the ADV prefab path.
            AdvBundleList = new List<string>();
            Dictionary<string, Object> Assets = new Dictionary<string, Object>();
            List<string> BundleList = new List<string>();
            string path = "Touken/Prefabs/ADV/Adv.prefab";
            BundleList.Add(path);

        
    


            foreach (var bundle in BundleList)
            {
                AdvBundleList.Add(bundle);
            }
            //アドバンスト専用プレファブ
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));



            Adv = Assets[path] as GameObject;


        }

        //強敵出現用のシナリオ表示バンドル処理
        IEnumerator AdvDownloadPowerful(int episodeId, int fieldId)
        {
            Dictionary<string, Object> Assets = new Dictionary<string, Object>();
            List<string> BundleList = new List<string>();

            BundleList.Add("Touken/Prefabs/ADV/AdvEffects/PowerfulApp.prefab");

            foreach (var bundle in BundleList)
            {
                AdvBundleList.Add(bundle);
            }
            // ProgressCheck is started without waiting and runs alongside the load.
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

            // Sowrdから強敵出現専用のプレハブをロード
            advEffect.effectPrefab  = Assets["Touken/Prefabs/ADV/AdvEffects/PowerfulApp.prefab"] as GameObject;
            //シナリオロード処理

            Scenario = "Powerful";

            // The file name is the MD5 of "swr_powerful_", episode, "_", field and a constant
            // suffix. For example, episode 2 and field 3 hash "swr_powerful_2_3" plus the suffix,
            // and the asset version is appended as a query.
            string hash = GameDataManager.calcMd5("swr_powerful_" + episodeId + "_" + fieldId + "SALT_PLACEHOLDER");
            WWW www = new WWW(ToukenAppServerRequest.GetStaticUrl() + "/t/" + hash + ".html?v=" + ToukenAppServerRequest.AssetVer);
            yield return www;
            // Only System.Environment.NewLine sequences are removed, so the page becomes a single
            // message string.
            string text = www.text.Replace(System.Environment.NewLine, string.Empty);

            Dictionary<int, string> status = new Dictionary<int, string>();
            // Step 1 uses speaker key 9999 with "Serif". The text has no voice, so a silent clip
            // of 44100 samples, 1 channel at 44100 Hz (one second) named " dummy1" serves as the
            // dictionary key.
            status.Add(9999, "Serif");
            advMessage.StatusList.Add(1, status);

            Dictionary<AudioClip, string> voiceToText = new Dictionary<AudioClip, string>();
            AudioClip clip = AudioClip.Create(" dummy" + 1, 44100, 1, 44100, false);
            voiceToText.Add(clip, text);
            advMessage.VoicetoTextList.Add(1, voiceToText);
        }

        //義務任務演出用のシナリオ表示バンドル処理
        IEnumerator AdvDownloadDuty(int DutyType, int conversation_id, List<Dictionary<string, string>> talk, int furniture_id)
        {
            //得る際に読んだものとは別のシナリオを読む際に必須
        
            Scenario = "Duty";
            List<string> BundleList;
            // With a conversation id, talk is ignored and characters come from the server JSON
            // through SwordDeta. With 0, each talk entry supplies its own prefab, sprite and voice
            // path.
            if (conversation_id != 0)
            {
                BundleList = new List<string>();
            }
            else
            {
                BundleList = SetDutyBundleList(DutyType, talk);
            }
            //合成画面のプレファブ
            string FurniturePath = AssetPathUtil.GetFurnituresPath(furniture_id) + "Furnitures_01_" + AssetPathUtil.toPadLeft(furniture_id) + ".prefab";
            // The furniture background and the "DutyTypePanel" effect are loaded in both modes.
            string EffectPath = GetEffectPath("DutyTypePanel");

            BundleList.Add(FurniturePath);
            BundleList.Add(EffectPath);

            Dictionary<string, Object> Assets = new Dictionary<string, Object>();

            foreach (var bundle in BundleList)
            {
                AdvBundleList.Add(bundle);
            }
            //アドバンスト専用プレファブ
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

            advEffect.effectPrefab = Assets[EffectPath] as GameObject;

            advEffect.DutyType = DutyType;
            advEffect.DutyBg = Assets[FurniturePath] as GameObject;

            if (conversation_id != 0)
            {
                // DutyFlag must be true before SwordDeta runs, because it adds the PanelIn step
                // and shifts every scene step number up by one.
                DutyFlag = true;
                dutyCount = 0;
                // The id is zero-padded to five digits (42 becomes "00042"), wrapped in the fixed
                // prefix and suffix, hashed and fetched as JSON under "/d/".
                string hash = GameDataManager.calcMd5("swr_duty_" + conversation_id.ToString().PadLeft(5, '0') + "SALT_PLACEHOLDER");
                WWW www = new WWW(ToukenAppServerRequest.GetStaticUrl() + "/d/" + hash + ".json?v=" + ToukenAppServerRequest.AssetVer);
                yield return www;
                string receiveData = www.text;
                JsonData Json = JsonMapper.ToObject(receiveData);

                // DutyType is passed as SwordDeta's type, so types 1 and 2 load "Work" assets and
                // 3 loads "Normal" ones.
                yield return StartCoroutine(SwordDeta(Json, DutyType, conversation_id));
            }
            else
            {
                // Local mode reads the prefabs, sprites and clips just loaded, using the same path
                // formulas as SetDutyBundleList, so both must stay in step.
                SetDutySwordList(DutyType, talk, Assets);
            }
        }

        //感謝イベント演出用のシナリオ表示バンドル処理
        IEnumerator AdvDownloadAnniversary(int furniture_id, int sword_id)
        {
            //得る際に読んだものとは別のシナリオを読む際に必須
            
            Scenario = "Anniversary";
            List<string> BundleList = new List<string>();
            string VoicePath = string.Empty;

            //合成画面のプレファブ
            string swordPrefabPath = AssetPathUtil.GetSwordPrefabPath(sword_id) + "Common/" + CharacterTypeCheck(3) + ".prefab";
            string swordSpritePath = AssetPathUtil.GetSwordSpritePath(sword_id) + "Talk/" + AssetPathUtil.toPadLeft(sword_id) + "_" + CharacterTypeCheck(3) + ".png";

            // CharacterTypeCheck(3) gives the "Normal" prefab and talk sprite. The voice is
            // category 902 from the "Anniversary" folder, and its text comes from VoiceMasterTable
            // for the same id and category.
            BundleList.Add(swordPrefabPath);
            BundleList.Add(swordSpritePath);

            VoicePath = VoicePathUtil.GetVoicePath("Anniversary", sword_id, 902);
            BundleList.Add(VoicePath);

            //背景アセットを読み込み
            string FurniturePath = AssetPathUtil.GetFurnituresPath(furniture_id) + "Furnitures_01_" + AssetPathUtil.toPadLeft(furniture_id) + ".prefab";
            BundleList.Add(FurniturePath);

            Dictionary<string, Object> Assets = new Dictionary<string, Object>();
            //アドバンスト専用プレファブ
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

            //シナリオロード処理

            advEffect.DutyBg = Assets[FurniturePath] as GameObject;

            //カラーフィルター使用：キャラクターと家具にライトを当てる
            CharacterFilter cf = advEffect.DutyBg.GetComponent<CharacterFilter>();

            GameObject Sword = Assets[swordPrefabPath] as GameObject;
            Sprite sprite = Assets[swordSpritePath] as Sprite;
            string SwordName = SwordMasterTable.getData(sword_id).Name;
            advMessage.CharName.Add(sword_id, SwordName);
            advEffect.CenterChara =(Sword);
            advEffect.CenterCharaSprite =(sprite);

            AudioClip clip = Assets[VoicePath] as AudioClip;
            string Message = VoiceMasterTable.getData(sword_id, 902).Message;

            // The furniture prefab may carry a CharacterFilter; only when present is it applied to
            // the centre character.
            if (cf != null)
            {
                cf.UseFilter(advEffect.CenterChara);
            }

            // Builds five steps numbered 1 to 5: "CenterIn_NoTween", "MessageIn", "Serif",
            // "MessageOut" and "AdvSkip". Only step 3 is keyed by sword_id and gets
            // VoicetoTextList[3] with the clip and message; every other step uses key 9999.
            int serifCount = 1;

            List<string> StatusList = new List<string>();

            StatusList.Add("CenterIn_NoTween");
            StatusList.Add("MessageIn");
            StatusList.Add("Serif");
            StatusList.Add("MessageOut");
            StatusList.Add("AdvSkip");

            for (int i = 0; i < StatusList.Count; i++)
            {
                int swordId = sword_id;
                Dictionary<int, string> status = new Dictionary<int, string>();
                if (StatusList[i] == "Serif")
                {
                    Dictionary<AudioClip, string> voiceToText = new Dictionary<AudioClip, string>();

                    voiceToText.Add(clip, Message);

                    advMessage.VoicetoTextList.Add(serifCount, voiceToText);
                }
                else
                {
                    swordId = 9999;
                }
                status.Add(swordId, StatusList[i]);
                advMessage.StatusList.Add(serifCount, status);
                serifCount++;
            }

            // The message content starts fully transparent.
            advEffect.advMessageContent.alpha = 0;
        }


        //Advで使用する立ち絵パスを取得
        private List<string> SetDutyBundleList(int DutyType, List<Dictionary<string, string>> talk)
        {

            // Adds three paths per talk entry in the order prefab, sprite, voice, so a sword
            // listed twice yields repeated paths. int.Parse throws on a non-numeric "sword_id",
            // and a missing key throws KeyNotFoundException.
            List<string> BundleList = new List<string>();

            for (int i = 0; i < talk.Count; i++)
            {

                int swordId = int.Parse(talk[i]["sword_id"]);
                string VoiceFilePath = string.Empty; 

                string swordPrefabPath = AssetPathUtil.GetSwordPrefabPath(swordId) + "Common/" + CharacterTypeCheck(DutyType) + ".prefab";
                string swordSpritePath = AssetPathUtil.GetSwordSpritePath(swordId) + "Talk/" + AssetPathUtil.toPadLeft(swordId) + "_" + CharacterTypeCheck(DutyType) + ".png";

                BundleList.Add(swordPrefabPath);
                BundleList.Add(swordSpritePath);

                // The voice category depends on DutyType and advEffect.DutyFlag, as chosen in
                // DutyVoiceTypeCheck.
                int voiceCategory = DutyVoiceTypeCheck(DutyType);
                VoiceFilePath = VoicePathUtil.GetVoicePath("Duty", swordId, voiceCategory);
                BundleList.Add(VoiceFilePath);

            }
            return BundleList;
        }

        //義務任務演出用の立ち絵・音声・トークの割り当て
        private void SetDutySwordList(int DutyType, List<Dictionary<string, string>> talk, Dictionary<string, Object> Assets)
        {
            // SwordIdList keeps distinct ids in first-appearance order, while the per-entry lists
            // below keep one item for every talk entry.
            List<int> SwordIdList = new List<int>();

            for (int i = 0; i < talk.Count; i++)
            {
                int swordId = int.Parse(talk[i]["sword_id"]);
                if (!SwordIdList.Contains(swordId))
                {
                    SwordIdList.Add(swordId);
                }
            }

            List<GameObject> CharaList = new List<GameObject>();
            List<Sprite> SpriteList = new List<Sprite>();
            List<AudioClip> ClipList = new List<AudioClip>();
            List<string> MessageList = new List<string>();

            for (int i = 0; i < talk.Count; i++)
            {
                int swordId = int.Parse(talk[i]["sword_id"]);

                GameObject Chara = Assets[AssetPathUtil.GetSwordPrefabPath(swordId) + "Common/" + CharacterTypeCheck(DutyType) + ".prefab"] as GameObject;
                Sprite sprite = Assets[AssetPathUtil.GetSwordSpritePath(swordId) + "Talk/" + AssetPathUtil.toPadLeft(swordId) + "_" + CharacterTypeCheck(DutyType) + ".png"] as Sprite;
                string SwordName = SwordMasterTable.getData(swordId).Name;

                int voiceCategory = DutyVoiceTypeCheck(DutyType);
                string Message = VoiceMasterTable.getData(swordId, voiceCategory).Message;
                string VoiceFilePath = VoicePathUtil.GetVoicePath("Duty", swordId, voiceCategory);
                AudioClip clip = Assets[VoiceFilePath] as AudioClip;

                // CharName gets one entry per distinct sword id.
                if (!advMessage.CharName.ContainsKey(swordId))
                {
                    advMessage.CharName.Add(swordId, SwordName);
                }

                CharaList.Add(Chara);
                SpriteList.Add(sprite);
                ClipList.Add(clip);
                MessageList.Add(Message);
            }

            int serifCount = 1;
            int talkIndex = 0;

            List<string> StatusList = new List<string>();

            // The six steps trace as: 1 "PanelIn" (key 9999), 2 "LeftIn" (first id), 3 "Serif"
            // (first id, placed left), 4 "PanelOut" (9999), 5 "RightIn" (second id), 6 "Serif"
            // (second id, placed right).
            StatusList.Add("PanelIn");
            StatusList.Add("LeftIn");
            StatusList.Add("Serif");
            StatusList.Add("PanelOut");
            StatusList.Add("RightIn");
            StatusList.Add("Serif");

            for (int i = 0; i < StatusList.Count; i++)
            {
                Dictionary<int, string> status = new Dictionary<int, string>();
                int swordId = 0;
                if (StatusList[i] == "Serif")
                {
                    // talkIndex reaches 1 for the last two steps, so at least two talk entries
                    // with two distinct ids are needed or indexing throws
                    // ArgumentOutOfRangeException. SwordIdList is indexed by speaker order and the
                    // clip lists by entry order; these match when the first two entries have
                    // different ids.
                    swordId = SwordIdList[talkIndex];
                    Dictionary<AudioClip, string> voiceToText = new Dictionary<AudioClip, string>();
                    voiceToText.Add(ClipList[talkIndex], MessageList[talkIndex]);
                    advMessage.VoicetoTextList.Add(serifCount, voiceToText);

                    //一人目は左、二人目は右に立ち絵を配置
                    if (talkIndex == 0)
                    {
                        // The first speaker fills slot 1 (left) and the second fills slot 3
                        // (right) via SceneCharacterPositionCheck.
                        SceneCharacterPositionCheck(CharaList[talkIndex], SpriteList[talkIndex], 1, swordId);
                    }
                    else
                    {
                        SceneCharacterPositionCheck(CharaList[talkIndex], SpriteList[talkIndex], 3, swordId);
                    }
                    talkIndex++;
                }
                else if (StatusList[i] == "PanelIn" || StatusList[i] == "PanelOut")
                {
                    swordId = 9999;
                }
                else
                {
                    swordId = SwordIdList[talkIndex];
                }
                status.Add(swordId, StatusList[i]);
                advMessage.StatusList.Add(serifCount, status);
                serifCount++;
            }
        }

        //リアルタイム・手動ダウンロード共通のシナリオ情報の演算＆バンドル作製処理
        // type 1:work 2:work_tsks 3:normal
        IEnumerator SwordDeta(JsonData json, int type, int conversation_id = 0)
        {
            //トークでキャラクターが喋る音声情報
            Dictionary<int, string> VoiceDataList = new Dictionary<int, string>();

            // Table from voice id to file name; later lookups by a voice id missing here throw
            // KeyNotFoundException.
            for (int i = 0; i < json["voice"].Count; i++)
            {
                VoiceDataList.Add(int.Parse(json["voice"][i]["id"].ToString()), json["voice"][i]["file"].ToString());
            }

            int serifCount = 1;

            //義務任務演出の場合
            if (DutyFlag)
            {
                Dictionary<int, string> status = new Dictionary<int, string>();
                int swordId = 9999;
                status.Add(swordId, "PanelIn");
                advMessage.StatusList.Add(serifCount, status);
                serifCount++;

            }
            for (int i = 0; i < json["scenes"].Count; i++)
            {
                Dictionary<int, string> status = new Dictionary<int, string>();
                int swordId = int.Parse(json["scenes"][i]["params"]["id"].ToString());

                // Each scene becomes exactly one step keyed by params.id. A position scene becomes
                // an entrance, with "1", "2" and "3" mapped to LeftIn, CenterIn and RightIn and
                // any other value kept as the raw string. A serif scene becomes "Serif", and
                // anything else becomes "Out".
                if (json["scenes"][i]["params"].Contains("position"))
                {
                    string position = json["scenes"][i]["params"]["position"].ToString();
                    if (position == "1") position = "LeftIn";
                    else if (position == "2") position = "CenterIn";
                    else if (position == "3") position = "RightIn";

                    status.Add(swordId, position);
                    advMessage.StatusList.Add(serifCount, status);
                }
                else if (json["scenes"][i]["params"].Contains("serif"))
                {
                    status.Add(swordId, "Serif");
                    advMessage.StatusList.Add(serifCount, status);
                }
                else
                {
                    status.Add(swordId, "Out");
                    advMessage.StatusList.Add(serifCount, status);
                }
                serifCount++;
            }
            //キャラクター一人ずつに音声の関連付けをする処理
            List<int> CharacterCount = new List<int>();
            // A one-element list shared by reference; each character's download increments element
            // 0, so after the loop it holds the number of characters processed.
            CharacterCount.Add(0);
            for (int i = 0; i < json["character"].Count; i++)
            {
                // cardId picks the assets and is matched against position scenes. id is the
                // speaker id matched against serif scenes and used as the CharName key.
                int SwordId = int.Parse(json["character"][i]["cardId"].ToString());
                int id = int.Parse(json["character"][i]["id"].ToString());
                string name = json["character"][i]["name"].ToString();

                int Position = 0;
                advMessage.CharName.Add(id, name);
                //キャラクターの音声とトークスクリプトをまとめた連想配列
                Dictionary<int, Dictionary<int, string>> voiceToTextList = new Dictionary<int, Dictionary<int, string>>();
                // Restarting at 1, or 2 under DutyFlag, keeps this character's voiceToTextList
                // keys equal to the StatusList step numbers built above.
                serifCount = 1;
                if (DutyFlag)
                {
                    serifCount = 2;
                }
                
                for (int ii = 0; ii < json["scenes"].Count; ii++)
                {
                    
                    //セリフ中のクリック追い越しによるズレを防ぐための再初期化
                    Dictionary<int, string> serifList = new Dictionary<int, string>();

                
                    //デフォルト値（トーク時無音＝９９９９に対処できるように）
                    int voiceid = 0;
                    string text = string.Empty;

                    if (json["scenes"][ii]["params"].Contains("position"))
                    {
                        if (int.Parse(json["scenes"][ii]["params"]["id"].ToString()) == SwordId)
                        {
                            // Position keeps the last position scene for this cardId. It stays 0
                            // if there is none, and then SceneCharacterPositionCheck fills no
                            // slot.
                            Position = int.Parse(json["scenes"][ii]["params"]["position"].ToString());
                        }
                    }

                    if (json["scenes"][ii]["params"].Contains("serif") && json["scenes"][ii]["params"]["serif"][0].Contains("voice"))
                    {
                        int SceneParamId = int.Parse(json["scenes"][ii]["params"]["id"].ToString());

                        if (SceneParamId == id)
                        {
                            // Outside duty mode the scene's "type" replaces the type parameter,
                            // and the new value carries over to later characters because type is
                            // not reset per character.
                            if (!DutyFlag) type = int.Parse(json["scenes"][ii]["type"].ToString());
                            voiceid = int.Parse(json["scenes"][ii]["params"]["serif"][0]["voice"].ToString());
                        }
                    }

                    if (json["scenes"][ii]["params"].Contains("serif"))
                    {
                        int SceneParamId = int.Parse(json["scenes"][ii]["params"]["id"].ToString());
                        if (SceneParamId == id)
                        {
                            text = json["scenes"][ii]["params"]["serif"][0]["text"].ToString();

                            // A line without a voice gets key 9999, and SwordVoiceBundleDownload
                            // then creates a silent clip for it. For example, a voiceless line in
                            // the fourth scene becomes voiceToTextList[4] = {9999: text}, or key 5
                            // under DutyFlag.
                            if (!json["scenes"][ii]["params"]["serif"][0].Contains("voice"))
                            {
                                voiceid = 9999;
                            }

                            serifList.Add(voiceid, text);
                            voiceToTextList.Add(serifCount, serifList);
                        }
                    }
                    
                    serifCount++;
                }
                //システムメッセージ用の処理
                if(sceneFlag) type = 3;
                //立ち絵と音声アセットを取得し、キャラクターと音声を紐づける
                yield return StartCoroutine(SwordVoiceBundleDownload(SwordId, type, Position, voiceToTextList, VoiceDataList, CharacterCount, conversation_id));
            }

            // SceneCount counts steps including the duty PanelIn; e.g. 10 scenes under DutyFlag
            // give 11.
            if(DutyFlag) advMessage.SceneCount = int.Parse(json["scenes"].Count.ToString()) + 1;
            else advMessage.SceneCount = int.Parse(json["scenes"].Count.ToString());
        }

        //立ち絵と音声、
        IEnumerator SwordVoiceBundleDownload(int swordId, int type, int position, Dictionary<int, Dictionary<int, string>> voiceToTextList, Dictionary<int, string> voiceDataList, List<int> CharacterCount, int conversation_id = 0)
        {

            Dictionary<string, Object> Assets = new Dictionary<string, Object>();
            List<string> BundleList = new List<string>();

            string swordPrefabPath = string.Empty;
	        string swordSpritePath = string.Empty;

	        int swordIdValue = 0;
	        // A linear scan of partyDataDic. For example, {101: 205} with swordId 101 loads the
	        // prefab and sprite of 205, while the voices still use 101.
	        if (this.partyDataDic != null && this.partyDataDic.Count > 0)
	        {
	            foreach (var kvp in this.partyDataDic) 
	            {
	                    if (kvp.Key == swordId)
	                    {
	                        swordIdValue = kvp.Value;
	                        break;
	                    }
	            }
	        }
	
	        if (swordIdValue == 0) 
  	        {
	              swordIdValue = swordId;
	              }
        
                // The type goes through CharacterTypeCheck, so types 1 and 2 give "Work", 3 gives
                // "Normal", and any other type gives an empty file stem.
                swordPrefabPath = AssetPathUtil.GetSwordPrefabPath(swordIdValue) + "Common/" + CharacterTypeCheck(type) + ".prefab";
                swordSpritePath = AssetPathUtil.GetSwordSpritePath(swordIdValue) + "Talk/" + AssetPathUtil.toPadLeft(swordIdValue) + "_" + CharacterTypeCheck(type) + ".png";

	            BundleList.Add(swordPrefabPath);
	            BundleList.Add(swordSpritePath);
            

          string VoiceFile = string.Empty;
            //音声バンドルを読み込むための準備
            foreach (var serifCount in voiceToTextList.Keys)
            {

                // Each inner dictionary holds one entry, so after the loop voiceId is that entry's
                // key.
                int voiceId = 0;
                foreach (var serif in voiceToTextList[serifCount])
                {
                    voiceId = serif.Key;
                }

                if (voiceId == 9999) continue;

                VoiceFile = voiceDataList[voiceId].ToString();
                string swordVoicePath = string.Empty;

                // Voice folder choice works in four steps. sceneFlag gives "Scene-" plus sceneId.
                // Under DutyFlag with a conversation, the folder is "Duty" unless the file name
                // starts with "duty", in which case its first ten characters are used. Duty
                // without a conversation uses the category path. With neither flag the path stays
                // empty. Substring throws ArgumentOutOfRangeException for names shorter than 4, or
                // shorter than 10 when they start with "duty".
                if (sceneFlag)
                {
                    swordVoicePath = VoicePathUtil.GetVoicePathFromFileName("Scene-" + sceneId, swordId, VoiceFile);
                }
                else if (DutyFlag)
                {
                    if (conversation_id > 0)
                    {
                        string dicName = string.Empty;
                        if (VoiceFile.Substring(0, 4) != "duty")
                        {
                            dicName = "Duty";
                        }
                        else
                        {
                            dicName = VoiceFile.Substring(0, 10);
                        }

                        swordVoicePath = VoicePathUtil.GetVoicePathFromFileName(dicName, swordId, VoiceFile);

                    }
                    else
                    {
                        int VoiceCategory = DutyVoiceTypeCheck(type);
                        swordVoicePath = VoicePathUtil.GetVoicePath("Duty", swordId, VoiceCategory);
                    }
                }

                BundleList.Add(swordVoicePath);
            }

            //立ち絵とサウンドのAssetBundleをロードする
            foreach (var bundle in BundleList)
            {
                // When bgFlag is false, the prefab and sprite are loaded but not added to
                // AdvBundleList, so the final unload leaves them; voice paths are always added.
                if (!bgFlag && (bundle == swordPrefabPath || bundle == swordSpritePath)) continue;
                AdvBundleList.Add(bundle);
            }

            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

            GameObject DownloadChara = Assets[swordPrefabPath] as GameObject;
            Sprite sprite = Assets[swordSpritePath] as Sprite;
            // Slot placement and charaPos use the cardId passed in as swordId, not the replacement
            // id from partyDataDic.
            SceneCharacterPositionCheck(DownloadChara, sprite, position, swordId);

            //各シーンごとのトークスクリプトと音声のマッピング処理
            foreach (var serifCount in voiceToTextList.Keys)
            {

                // This second pass must rebuild exactly the same voice path as the first one, or
                // the Assets lookup below fails.
                int voiceCategory = 0;
                string text = string.Empty;

                foreach (var serif in voiceToTextList[serifCount])
                {
                    voiceCategory = serif.Key;
                    text = serif.Value;
                }


                Dictionary<AudioClip, string> voiceToText = new Dictionary<AudioClip, string>();
                AudioClip clip;
                if (voiceCategory != 9999)
                {
                    VoiceFile = voiceDataList[voiceCategory].ToString();
                    string swordVoicePath = string.Empty;

                    if (sceneFlag)
                    {
                        swordVoicePath = VoicePathUtil.GetVoicePathFromFileName("Scene-" + sceneId, swordId, VoiceFile);
                    }
                    else if (DutyFlag)
                    {
                        if (conversation_id > 0)
                        {
                            string dicName = string.Empty;
                            if (VoiceFile.Substring(0, 4) != "duty")
                            {
                                dicName = "Duty";
                            }
                            else
                            {
                                dicName = VoiceFile.Substring(0, 10);
                            }

                            swordVoicePath = VoicePathUtil.GetVoicePathFromFileName(dicName, swordId, VoiceFile);

                        }
                        else
                        {
                            int VoiceCategory = DutyVoiceTypeCheck(type);
                            swordVoicePath = VoicePathUtil.GetVoicePath("Duty", swordId, VoiceCategory);
                        }
                    }
                    clip = Assets[swordVoicePath] as AudioClip;
                }
                else
                {
                    // A voiceless line gets a silent one-second clip named " dummy" plus the step
                    // number, e.g. " dummy7", so every step has its own clip key.
                    clip = AudioClip.Create(" dummy" + serifCount, 44100, 1, 44100, false);
                }
                voiceToText.Add(clip, text);

                // Add throws if another character already registered a line under this step
                // number.
                advMessage.VoicetoTextList.Add(serifCount, voiceToText);
            }

            CharacterCount[0]++;
        }

        //刀剣女子登場演出用のシナリオ表示バンドル処理
        IEnumerator AdvDownloadSwordParam(int swordId, int afterId = 0, bool ultimate = false, bool first = false)
        {
            Scenario = "Sword";
            // SkipAble starts false and becomes true only for plain acquisition.
            advEffect.SkipAble = false;

            int category;
            int Id;

            // With afterId 0, Id is swordId and the category is 904 if first or 13 otherwise,
            // whatever ultimate says. A nonzero afterId with ultimate uses afterId and category
            // 24. Any other case is a rank-up with afterId and category 23.
            if (afterId == 0)
            {
                //公式カテゴリ２　刀剣発見
                advEffect.SkipAble = true;

                if (first)
                {
                    category = 904;
                }
                else
                {
                    category = 13;
                }
                Id = swordId;
            }
            else if(ultimate)
            {
                //package 特務強化体
                Id = afterId;
                category = 24;
            }
            else
            {
                //公式カテゴリ２３　昇格
                advEffect.RankUpFlag = true;
                Id = afterId;
                category = 23;
            }

            //表示するキャラクター名（刀種　刀剣名）を求める
            string SwordTypeName = SwordType.changeTypeIdToTypeName(SwordMasterTable.getData(Id).Type);

            // Name and type text come from the master row of Id; the message comes from
            // VoiceMasterTable for Id and the chosen category.
            string SwordName = SwordMasterTable.getData(Id).Name;

            //トークスクリプトを求める
            string Message = VoiceMasterTable.getData(Id, category).Message;


            //請求するプレファブ、画像、背景、効果

            string swordPrefabPath = AssetPathUtil.GetSwordPrefabPath(Id) + "Common/" + CharacterTypeCheck(3) + ".prefab";
            // Type 3 always selects the "Normal" prefab and sprite here.
            string swordSpritePath = AssetPathUtil.GetSwordSpritePath(Id) + "Talk/" + AssetPathUtil.toPadLeft(Id) + "_" + CharacterTypeCheck(3) + ".png";
            string VoiceFilePath = string.Empty;

            // Categories 13 and 904 use "Forge", 23 uses "Rank" and 24 uses RANK_MASTER; the
            // branches above produce no other category.
            if (category == 13 || category == 904)
            {

                VoiceFilePath = VoicePathUtil.GetVoicePath("Forge", Id, category);
                
            }
            else if (category == 23)
            {
                VoiceFilePath = VoicePathUtil.GetVoicePath("Rank", Id, category);
            }
            else if (category == 24)
            {
                VoiceFilePath = VoicePathUtil.GetVoicePath(VoicePathUtil.RANK_MASTER, Id, category);
            }

            //公式Adv設定
            //剣種、レアリティ設定
            string EffectPath;
            // The effect prefab names are used exactly as written, "GetSowrd" and
            // "GetSowrdClassMaster".
            if (!ultimate)
            {
                EffectPath = GetEffectPath("GetSowrd");
            }
            else
            {
                EffectPath = GetEffectPath("GetSowrdClassMaster");
            }

            // "0" means the sword has no faction; that path is then neither loaded nor read, and
            // Faction is set to null.
            string FactionPath = GetFactionPath(Id);

            string RarityPath = GetRarityPath(Id);

            Dictionary<string, Object> Assets = new Dictionary<string, Object>();
            List<string> BundleList = new List<string>();

            BundleList.Add(EffectPath);
            if (FactionPath != "0") { BundleList.Add(FactionPath); }
            BundleList.Add(RarityPath);
            BundleList.Add(swordPrefabPath);
            BundleList.Add(swordSpritePath);
            BundleList.Add(VoiceFilePath);

            //クラスマスターから入手した場合は変化前キャラへのローカル依存定義が必要
            string oldRarityPath = string.Empty;
            string swordShsdowPrefabPath = string.Empty;
            string swordShadowNormalSpritePath = string.Empty;
            if (ultimate)
            {
                // The ultimate case also needs the rarity of the pre-change swordId, plus the
                // NormalShadow prefab and sprite of Id.
                oldRarityPath = GetRarityPath(swordId);
                swordShsdowPrefabPath = AssetPathUtil.GetSwordPrefabPath(Id) + "Common/NormalShadow.prefab";
                swordShadowNormalSpritePath = AssetPathUtil.GetSwordSpritePath(Id) + "Talk/" + AssetPathUtil.toPadLeft(Id) + "_NormalShadow.png";

                BundleList.Add(oldRarityPath);
                BundleList.Add(swordShsdowPrefabPath);
                BundleList.Add(swordShadowNormalSpritePath);
            }

            //もし、ランクアップの時だったら
            if (advEffect.RankUpFlag)
            {
                // In the rank-up branch Id equals afterId, so the index is always 1 and the paths
                // end in "RankIcon-1.prefab" and "RankSprite-1.prefab".
                BundleList.Add("Touken/Prefabs/ADV/SwordRanks/RankIcon-" + (Id - afterId + 1) + ".prefab");
                BundleList.Add("Touken/Prefabs/ADV/SwordRanks/RankSprite-" + (Id - afterId + 1) + ".prefab");
            }

            // Progress display is started without waiting and runs alongside the load.
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));

            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

            foreach (var bundle in BundleList)
            {
                // Every path except the character prefab and sprite goes to AdvBundleList, so
                // those two stay loaded after the final unload.
                if (bundle == swordPrefabPath || bundle == swordSpritePath) continue;
                AdvBundleList.Add(bundle);
            }

            advEffect.CenterChara = Assets[swordPrefabPath] as GameObject;
            advEffect.CenterCharaSprite = Assets[swordSpritePath] as Sprite;
            advEffect.effectPrefab = Assets[EffectPath] as GameObject;
            if (FactionPath != "0") { advEffect.Faction = Assets[FactionPath] as GameObject; }
            else { advEffect.Faction = null; }
            advEffect.Rarity = Assets[RarityPath] as GameObject;

            if (advEffect.RankUpFlag)
            {
                advEffect.RankIcon = Assets["Touken/Prefabs/ADV/SwordRanks/RankIcon-" + (Id - afterId + 1) + ".prefab"] as GameObject;
                advEffect.RankSprite = Assets["Touken/Prefabs/ADV/SwordRanks/RankSprite-" + (Id - afterId + 1) + ".prefab"] as GameObject;
            }

            if (ultimate)
            {
                // The old rarity and shadow are instantiated here, and the shadow's Image receives
                // the shadow sprite; GetComponent returns null if the prefab has no Image, and the
                // assignment then throws.
                advEffect.RarityBeforeContent = (GameObject.Instantiate(Assets[oldRarityPath] as GameObject) as GameObject);
                advEffect.CharacterShadowContent = (GameObject.Instantiate(Assets[swordShsdowPrefabPath] as GameObject) as GameObject);
                advEffect.CharacterShadowContent.GetComponent<Image>().sprite = (Assets[swordShadowNormalSpritePath] as Sprite);
            }

            // The display name is the type name, a full-width space, then the sword name.
            advMessage.CharName.Add(Id, SwordTypeName + "　" + SwordName);

            Dictionary<int, string> status = new Dictionary<int, string>();
            Dictionary<AudioClip, string> voiceToText = new Dictionary<AudioClip, string>();

            AudioClip clip = Assets[VoiceFilePath] as AudioClip;

            voiceToText.Add(clip, Message);

            // A single step 1, keyed by Id with status "Serif", carries the clip and message.
            advMessage.VoicetoTextList.Add(1, voiceToText);

            status.Add(Id, "Serif");

            advMessage.StatusList.Add(1, status);
        }

        //Advのプレファブ作製

        void CreateAdv()
        {
            // Requires Adv from AdvBundleDownload. It wires advEffect to this manager and
            // advMessage and advEffect to each other, which every later download and playback step
            // relies on.
            AdvObj = Instantiate(Adv);
            advEffect = AdvObj.GetComponent<AdvEffect>();

            //参照を前受
     	    advEffect.advManager = this;
            advMessage = advEffect.advMessage;

            advMessage.advEffect = advEffect;
        }

        //シナリオ表示バンドル処理
        IEnumerator AdvDownloadScene(int SceneId, bool BgFlag, bool BgmFlag)
        {
            // These flags must be set before SceneLoadBgtoBGM and SwordDeta read them; only
            // sceneFlag and sceneId are reset at the end.
            sceneFlag = true;
            sceneId = SceneId;

            bgFlag = BgFlag;
            bgmFlag = BgmFlag;


            //得る際に読んだものとは別のシナリオを読む際に必須
            Scenario = "Scene";
        
            // The file name is the MD5 of "swr_talk_", the padded scene id and the constant
            // suffix, fetched as JSON under "/d/" with the asset version as a query.
            string hash = GameDataManager.calcMd5("swr_talk_" + AssetPathUtil.toPadLeft(SceneId) + "SALT_PLACEHOLDER");
            WWW www = new WWW(ToukenAppServerRequest.GetStaticUrl() + "/d/" + hash + ".json?v=" + ToukenAppServerRequest.AssetVer);
            
            yield return www;
            string receiveData = www.text;
            JsonData json = JsonMapper.ToObject(receiveData);

            
            // Background and BGM load before the characters. Type 3 is passed, and sceneFlag keeps
            // it at 3 even if scenes carry another type.
            yield return StartCoroutine(SceneLoadBgtoBGM(json));
            yield return StartCoroutine(SwordDeta(json, 3));
            
            sceneFlag = false;
            sceneId = 0;

            // The request is disposed only after both coroutines have used its parsed data.
            www.Dispose();
        }

        //シナリオ表示バンドル処理（背景・BGM）
        IEnumerator SceneLoadBgtoBGM(JsonData json)
        {
            Dictionary<string, Object> Assets = new Dictionary<string, Object>();
            List<string> BundleList = new List<string>();

            string BgPath = string.Empty;
            string CutInPath = string.Empty;
            string bgmPath = string.Empty;

            // There are three cases. No background entry gives the default bg (when bgFlag) and
            // the default cut-in. Episode FURNITURE gives the player's furniture and no cut-in.
            // Otherwise, e.g. episode 3, field 2, belt 5, the paths are
            // "Touken/Prefabs/ADV/AdvBg/3-2.prefab" and
            // "Touken/Prefabs/ADV/AdvCutIn/belt-5.prefab".
            if (json["background"].Count == 0)
            {
                // background無指定時に、elements-all-1が暗転モードなので、デフォルト指定した
                // BGが指定された場合でデフォルトの家具指定なら
                if (bgFlag)
                {
                    BgPath = BG_PATH + "Default.prefab";
                }

                CutInPath = CUTIN_PATH + "Default.prefab";
            }
            else if (int.Parse(json["background"][0]["episode"].ToString()) == FURNITURE)
            {
                // BgPath is set here even when bgFlag is false, but it is only loaded and used
                // when bgFlag is true; CutInPath stays empty, so CutInBg is not assigned.
                BgPath = AssetPathUtil.GetFurnituresPath(SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.furniture_id) + "Furnitures_01_" + AssetPathUtil.toPadLeft(SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.furniture_id) + ".prefab";
            }
            else
            {
                // BGが指定された場合でデフォルト以外の家具の場合は
                if (bgFlag)
                {
                    BgPath =
                        BG_PATH
                        + json["background"][0]["episode"].ToString()
                        + "-"
                        + json["background"][0]["field"].ToString()
                        + ".prefab";
                }
                CutInPath =
                    CUTIN_PATH
                    + "belt-"
                    + json["background"][0]["belt"].ToString()
                    + ".prefab";
            }

            if (bgFlag)
            {
                BundleList.Add(BgPath);
            }
            // An empty cut-in path is kept out of the load list and the assignment below.
            if (CutInPath != string.Empty)
            {
                BundleList.Add(CutInPath);
            }


            //シナリオBGMが設定されていて、使用フラグが立っているとき
            if ((json["bgm"].Count != 0) && bgmFlag)
            {
                // Only the first bgm entry is used, and only when bgmFlag is true.
                bgmPath = AssetPathUtil.GetBGMPath(int.Parse(json["bgm"][0]["id"].ToString()));

                BundleList.Add(bgmPath);
            }
            foreach (var bundle in BundleList)
            {
                AdvBundleList.Add(bundle);
            }
            //背景・カットイン・シナリオBGM
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

            if (bgFlag)
            {
                GameObject AdvBg = Assets[BgPath] as GameObject;
                GameObject AdvBgObj = Instantiate(AdvBg);
                // worldPositionStays false makes the background take its layout relative to the
                // AdvAnchrdBgPos anchor.
                AdvBgObj.transform.SetParent(advEffect.AdvAnchrdBgPos.transform, false);
            }

        // bgmFlag TrueならBGMを設定する。
            if (bgmFlag && bgmPath != string.Empty)
            {
                advEffect.Bgm = Assets[bgmPath] as AudioClip;
            }

            if (CutInPath != string.Empty)
            {
                advEffect.CutInBg = Assets[CutInPath] as GameObject;
            }
        }

        //Advで使用する立ち絵パスを取得
        private string CharacterTypeCheck(int type)
        {
            // Types 1 and 2 give "Work", 3 gives "Normal", and any other value gives an empty
            // string, producing a path ending in "Common/.prefab".
            string prefabPath = string.Empty;
            if (type == 1 || type == 2)
            {
                prefabPath = "Work";
            }
            else if (type == 3)
            {
                prefabPath = "Normal";
            }
            return prefabPath;
        }

        //トーク時のキャラクター立ち絵の位置関係を設定する
        private void SceneCharacterPositionCheck(GameObject Chara, Sprite sprite, int pos, int swordId = 0)
        {
            // Positions outside 1 to 3 fill no slot but are still recorded in charaPos; a later
            // call for the same id overwrites the earlier position.
            if (pos == 1)
            {
                //立ち絵左
                advEffect.LeftChara = Chara;
                advEffect.LeftCharaSprite = sprite;
            }
            else if (pos == 2)
            {
                //立ち絵中央
                advEffect.CenterChara = Chara;
                advEffect.CenterCharaSprite = sprite;
            }
            else if (pos == 3)
            {
                //立ち絵右
                advEffect.RightChara = Chara;
                advEffect.RightCharaSprite = sprite;
            }

            Dictionary<int, int> dic = advEffect.charaPos;

            if (!dic.ContainsKey(swordId))
            {
                dic.Add(swordId, pos);
            }
            else
            {
                dic[swordId] = pos;
            }


        }
        /// <summary>
        /// Category by duty type: 1 gives 34 or 37, 2 gives 35 or 38, and 3 gives 36 or 39, the
        /// first when advEffect.DutyFlag is true; any other type gives 0.
        /// </summary>
        private int DutyVoiceTypeCheck(int dutyType)
        {
            int voiceCategory = 0;
            if ((dutyType == 1 && advEffect.DutyFlag))
            {
                //出陣・交流
                voiceCategory = 34;
            }
            else if ((dutyType == 1 && !advEffect.DutyFlag))
            {
                voiceCategory = 37;
            }
            else if ((dutyType == 2 && advEffect.DutyFlag))
            {
                //内番
                voiceCategory = 35;
            }
            else if ((dutyType == 2 && !advEffect.DutyFlag))
            {
                voiceCategory = 38;
            }
            else if ((dutyType == 3 && advEffect.DutyFlag))
            {
                //遠征
                voiceCategory = 36;
            }
            else if ((dutyType == 3 && !advEffect.DutyFlag))
            {
                voiceCategory = 39;
            }

            return voiceCategory;
        }

        //アドバルーン終了時の処理
        public void DestroyAdv()
        {
            // DestroyImmediate removes the instance at once, so advEffect and advMessage refer to
            // destroyed objects until the next CreateAdv; DutyFlag is also cleared.
            DestroyImmediate(AdvObj);
            DutyFlag = false;
        }

        //アドバルーン終了時の処理
        public void ScenarioEnd()
        {
            // Sets EndFlag, which this class never resets.
            EndFlag = true;
        }

        private string GetEffectPath(System.String ObjName)
        {
            // For example, "DutyTypePanel" becomes
            // "Touken/Prefabs/ADV/AdvEffects/DutyTypePanel.prefab".
            return EFFECT_PATH + ObjName + ".prefab";
        }

        private string GetFactionPath(int swordId)
        {
            // A Style_id of 0 returns "0", which AdvDownloadSwordParam checks before adding or
            // reading a faction path.
            int FactionId = SwordMasterTable.getData(swordId).Style_id;

            if (FactionId == 0)
            {
                return "0";
            }

            return FACTION_PATH + FactionId + ".prefab";
        }

        private string GetRarityPath(int swordId)
        {
            // The rarity number from the master table is appended after "Rarity-".
            return RARITY_PATH + SwordMasterTable.getData(swordId).Rarity + ".prefab";
        }

        private string GetSwordPath(int swordId, int typeId)
        {
            // Builds the same character prefab path as elsewhere, but under the "Duty/" folder
            // instead of "Common/".
            return AssetPathUtil.GetSwordPrefabPath(swordId) + DUTY + CharacterTypeCheck(typeId) + ".prefab";
        }
    }
}
