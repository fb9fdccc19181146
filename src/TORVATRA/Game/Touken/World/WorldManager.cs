/*
 * Drives the world-selection screen. Load reads the login data's world list, loads one prefab per
 * world plus two sound effects, and lays the instantiated buttons out five per node. Run then
 * resets the overlay windows, sets each button's gauge and clickability from its population value,
 * and sets Animator parameters. When a button is chosen, Register keeps calling Entry against the
 * server until the entry is accepted or the world is reported full. On acceptance the bundles are
 * unloaded and BootManager takes over. Load must finish before Run, because Run reads the World
 * array that buildList fills.
 */
using TORVATRA.Game.Touken.Boot;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.World.AnimatorParameter;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.World
{
    /// <summary>
    /// ワールド選択の制御
    /// </summary>
    public class WorldManager : TORVATRAMonoBehaviour
    {
        /// <summary>
        /// Platform PlayerID
        /// </summary>
        [SerializeField]
        string PlatformPlayerId;

        /// <summary>
        /// 入力停止の為の物
        /// </summary>
        [SerializeField]
        private GameObject EventSystem;

        /// <summary>
        /// ワールドリスト
        /// </summary>
        [SerializeField]
        private GameObject[] World;

        /// <summary>
        /// 表示ノード
        /// </summary>
        [SerializeField]
        private GameObject[] Nodes;

        /// <summary>
        /// 黒背景
        /// </summary>
        [SerializeField]
        private GameObject Screen;

        /// <summary>
        /// 蘇生の窓
        /// </summary>
        [SerializeField]
        private GameObject CapacityCrowdWindow;

        /// <summary>
        /// 確認の窓
        /// </summary>
        [SerializeField]
        private GameObject SelectedWindow;

        /// <summary>
        /// ドラッグを許可する背景
        /// </summary>
        [SerializeField]
        private GameObject FlickAllow;

        /// <summary>
        /// 操作状態
        /// </summary>
        [SerializeField]
        CustomScroll ScrollContent;

        /// <summary>
        /// API
        /// </summary>
        public LoginAPI LoginAPIData;

        /// <summary>
        /// アニメーション調整するパラメータ
        /// </summary>
        WorldParameter Param;

        /// <summary>
        /// コンフィク
        /// </summary>
        public ToukenConf conf;

        public AudioClip selectionSe;

        /// <summary>
        /// Only Entry sets this, when the server answers is_entry; Register checks it to leave its
        /// loop, and nothing here resets it.
        /// </summary>
        private bool isEntry;

        /// <summary>
        /// While buildList runs this holds only the world prefab paths in sorted order, so index i
        /// matches World[i].
        /// </summary>
        private List<string> assetPathList = new List<string>();

        private Dictionary<string, UnityEngine.Object> assetList = new Dictionary<string, UnityEngine.Object>();

        void Awake()
        {
            // Needs an Animator on this GameObject; Param writes animation state through it.
            Param = new WorldParameter(GetComponent<Animator>());
            // Input stays off until Run turns it on.
            EventSystem.SetActive(false);
        }


        void Start()
        {
            PlatformPlayerId = ToukenAppServerRequest.PlatformUserId;
        }


        /// <summary>
        /// 読込
        /// </summary>
        public IEnumerator Load()
        {
            var worlds = LoginAPIData.data.world_list;
            var worldList = new List<WorldData.World>();
            foreach (var key in worlds.Keys)
            {
                worldList.Add(worlds[key]);
            }
            // b - a sorts in descending order: ids 1, 3, 2 become 3, 2, 1.
            worldList.Sort((WorldData.World a, WorldData.World b) => { return b.world_id - a.world_id; });

            foreach (var w in worldList)
            {
                // The format pads to three digits, so world_id 7 gives world007.prefab.
                assetPathList.Add(string.Format("Touken/Prefabs/World/world{0:000}.prefab"
                    , w.world_id));
            }

            var selectSePath = AssetPathUtil.GetSEPath(AssetPathUtil.SE.EVT_001);
            var scrollSePath = AssetPathUtil.GetSEPath(AssetPathUtil.SE.SYS_002);
            assetPathList.Add(selectSePath);
            assetPathList.Add(scrollSePath);

            //プレハブロード
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(assetPathList, assetList));
            // An indexer lookup throws if a path was not loaded; "as" gives null if the asset is
            // not an AudioClip.
            selectionSe = assetList[selectSePath] as AudioClip;
            ScrollContent.PagerSe = assetList[scrollSePath] as AudioClip;
            // The SE paths are taken out so that buildList's count and indexes cover only world
            // prefabs.
            assetPathList.Remove(selectSePath);
            assetPathList.Remove(scrollSePath);

            //リスト生成
            buildList();

            //ローディングOK
            Param.Loaded = 1f;

            //ロードしたアセットを復元
            assetPathList.Add(selectSePath);
            assetPathList.Add(scrollSePath);
        }

        private void buildList()
        {
            var row = 5;

            // Replaces the Inspector array with one entry per loaded world.
            World = new GameObject[assetPathList.Count];
            // All buttons share one local Y; the five X values are the columns, and index % 5
            // picks one.
            var posY = 62.60001f;
            List<float> posX;
            posX = new List<float>();
            posX.Add(-387.2001f);
            posX.Add(-191.4f);
            posX.Add(4.399994f);
            posX.Add(200.2f);
            posX.Add(396f);

            //スクロールできる最大数を設定
            ScrollContent.NodeMaxCount = (int)Mathf.Ceil(assetPathList.Count / 5f) - 1;


            for (var i = 0; i < assetPathList.Count; i++)
            {
                //Prefab取得
                var go = Instantiate(assetList[assetPathList[i]]) as GameObject;

                // len is the number of empty leading slots, so the last node is full and the first
                // takes the shortfall. With 12 worlds, (5 - 2) % 5 = 3, so world 0 goes to node 0,
                // column 3. With 10 worlds, len is 0.
                var len = (row - assetPathList.Count % row) % row;
                var index = i + len;

                //親子付け
                go.GetComponentInChildren<CanvasRenderer>().transform.SetParent(Nodes[(int)Mathf.Floor(index / 5f)].transform);

                //位置補正
                var rect = go.GetComponent<RectTransform>();
                rect.localPosition = new Vector3(posX[index % 5], posY, 0f);
                rect.localScale = new Vector3(1f, 1f, 1f);

                //親のコンポーネント取得
                World[i] = go.GetComponentInChildren<World>().gameObject;
                // World.RegisterEnumerator calls back through this reference.
                go.GetComponentInChildren<World>().Manager = this;
            }
        }
        #region 所持データによる生成
        /// <summary>
        /// 動作
        /// 画像表示
        /// </summary>
        public void Run()
        {
            // These calls reset the overlays left by an earlier selection; FlickAllow lets the
            // background be dragged.
            Screen.SetActive(false);
            CapacityCrowdWindow.SetActive(false);
            SelectedWindow.SetActive(false);
            FlickAllow.SetActive(true);
            EventSystem.SetActive(true);

            //==============================================
            // スクロールの設定
            ScrollContent.InitScroll();

            var data = LoginAPIData.data;

            //ワールド初期化
            for (var i = 0; i < World.Length; i++)
            {
                var worldId = getWorldId(World[i]);

                // A world missing from the login list keeps its prefab's default button state and
                // gauge.
                if (!data.world_list.ContainsKey(worldId))
                {
                    continue;
                }
                //参加人数
                var value = data.world_list[worldId].value;

                //満員のワールドは押せなくする
                World[i].GetComponent<Button>().interactable
                    = value < 100;

                //プレイヤー人数
                World[i].GetComponent<World>().Gauge.GetComponent<Slider>().value = value;
            }

            //人口超過ならパラメーター
            if (isCapacityCrowd())
            {
                Param.CapacityCrowd = true;
            }
            else
            {
                Param.Ready = 1f;
            }

            EventSystem.SetActive(true);

            SingletonMonoBehaviour<SceneManager>.Instance.FadeIn();
        }

        private string getWorldId(GameObject go)
        {
            var world = go.GetComponent<World>();
            return world.WorldId;
        }

        /// <summary>
        /// Returns false at the first listed world below 100. With worlds at 100 and 40 the result
        /// is false. It also returns true when World is empty or no WorldId matches the list.
        /// </summary>
        public bool isCapacityCrowd()
        {
            var data = LoginAPIData.data;

            //ワールド初期化
            for (var i = 0; i < World.Length; i++)
            {
                var worldId = getWorldId(World[i]);
                
                if (!data.world_list.ContainsKey(worldId))
                {
                    continue;
                }
                if (!isCapacityCrowd(data.world_list[worldId]))
                {
                    return false;
                }
            }
            return true;
        }
        public bool isCapacityCrowd(WorldData.World world)
        {
            return world.value >= 100;
        }
        #endregion

        #region Button動作
        /// <summary>
        /// 蘇生ボタン
        /// </summary>
        public void CapacityCrowd()
        {
            // Unlike Selected, this leaves EventSystem on, so the window stays usable.
            Screen.SetActive(true);
            CapacityCrowdWindow.SetActive(true);
            FlickAllow.SetActive(false);
        }

        /// <summary>
        /// 選択ボタン
        /// </summary>
        public void Selected()
        {
            Screen.SetActive(true);
            SelectedWindow.SetActive(true);
            FlickAllow.SetActive(false);
            // Input stays off from here; in the code shown only Run turns it back on.
            EventSystem.SetActive(false);
            Param.Select = 1f;
        }

        /// <summary>
        /// 決定ボタン
        /// </summary>
        public IEnumerator Register(string worldId)
        {
            // Plays selectionSe, which Load set; it is null if Load has not run.
            SelectionSe();

            //ループ抜けだし用のリトライカウント
            var retry = 0;
            // There is no retry limit. The loop ends when Entry sets isEntry or marks the world as full.
            while (true)
            {
                //エントリ確認
                yield return StartCoroutine(Entry(worldId));

                if (isEntry)
                {
                    yield break;
                }

                // Entry sets value to 100 when rate ≥ 100, so this check ends the loop.
                // ContainsKey avoids a lookup exception here.
                if (LoginAPIData.data.world_list.ContainsKey(worldId)
                    && isCapacityCrowd(LoginAPIData.data.world_list[worldId]))
                {
                    yield break;
                }

                float sleepTime = 0.5f;
                // Post-increment: the first failed attempt waits 2 seconds, later ones 0.5
                // seconds.
                if (retry++ == 0)
                {
                    //最初に1回だけ遅延入れる
                    sleepTime = 2f;
                }

                //次回のタイムアウトまで待つ
                yield return new WaitForSeconds(sleepTime);
            }
        }

        /// <summary>
        /// Makes one entry attempt. It sends world_id together with the sp_id and passwd values
        /// from GameDataManager.
        /// </summary>
        public IEnumerator Entry(string worldId)
        {
            //APIリクエスト生成
            using (var req = new ToukenAppServerRequest(this))
            {
                ToukenAppServerRequest.SetBaseUrl(ToukenAppServerRequest.GetBaseUrl());
                var sp_id = GameDataManager.Load<string>("sp_id");
                var passwd = GameDataManager.Load<string>("passwd");

                var param = new Dictionary<string, string>()
                {
                    { "world_id", worldId },
                    { "sp_id", sp_id },
                    { "passwd", passwd }
                };

                yield return StartCoroutine(req.api("/login/spworld", param, false));

                var res = req.getReceiveJsonData();

                // Registered runs here, before Register sees isEntry.
                if ((bool)res["is_entry"])
                {
                    isEntry = true;
                    Registered();
                    yield break;
                }
                else
                {
                    // A rate of 100 or more marks the world full locally and sets FailEntry. A
                    // lower rate falls through, so Register waits and tries again.
                    if ((int)res["rate"] >= 100)
                    {
                        // Unlike Register, this indexes world_list without checking the key.
                        LoginAPIData.data.world_list[worldId].value = 100;
                        Param.FailEntry = 1;
                        yield break;
                    }
                }

                // Waits one frame before the using block disposes the request.
                yield return null;
            }
        }

        public void Registered()
        {
            //ロードしたアセットをアンロードする
            SingletonMonoBehaviour<AssetBundleManager>.Instance.BundleListUnload(assetPathList);

            var result = true;

            // Needs a BootManager on this GameObject.
            GetComponent<BootManager>().Initialize(result);
        }
        #endregion

        public void SelectionSe()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
        }
    }
}
