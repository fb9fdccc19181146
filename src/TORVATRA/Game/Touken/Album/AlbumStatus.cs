/*
 * Opens the detail view of an obtained sword in the album. OpenSwordDetail locks list input and
 * starts SetDetailData. That coroutine waits for LoadDetailAsset to load card prefabs, bust-up
 * images, crests, the intro voice and the bust-up prefab, then lays out the cards and crests. The
 * private lists carry the loaded assets from the loader to the layout step, and ClearReference
 * empties them. AlbumManager on ScriptObj holds the shared card slots, destroy list, bundle list
 * and intro voice.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UniLinq;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Master;

namespace TORVATRA.Game.Touken.Album
{

public class AlbumStatus : TORVATRAMonoBehaviour
{

    public Text SwordID;	// 刀剣ID表記用
    public Image SwordImage;	// 刀剣画像用
    public Toggle SelectButton;	// 刀剣選択用ボタン
    public GameObject Empty;	// 刀剣未取得時に上に被せるオブジェクト
    public GameObject DetailPanel;	// 刀剣獲得時に開く詳細情報パネル
    public GameObject OpenButton;	// 詳細情報パネルを開くためのボタン
    public GameObject ScriptObj;	// スクリプト参照用
    public Image SwordNameImage;	// 刀の銘
    public Image SwordBG;	// 刀剣アルバムの背景
    public Image SwordFrame;	// 刀剣枠
    public Image SwordFrameTop;	// 刀剣枠の上部につく縁
    public Image TypeTextImage;	// 刀種表記
    public GameObject UltimateSymbol;	// 極の時につくマーク
    public GameObject KiraKira;	// 極のときの演出
    /// <summary>
    /// LoadDetailAsset fills this in a fixed order. Index 0 is the card-slot object, and after it
    /// the prefab and bust-up image alternate for each state (1 Normal prefab, 2 Normal image, 3
    /// Battle prefab ... 10 Work image). SetDetailData indexes it by card number, so this order
    /// assumes the list starts empty.
    /// </summary>
    private List<UnityEngine.Object> DetailList = new List<UnityEngine.Object>();
    private GameObject BustUpPrefab;	// バストアップ用Canvasのプレハブ
    // 所得済み刀剣のカードを画像にしたもの
    // 本来は画像にしてあるやつはプレハブ側に持たせようかと思ったけど、Canvasのマスクが上手く動作しなかったのでこちら側で持つ方式で。
    private List<Sprite> CrestList = new List<Sprite>();
    private List<Sprite> BustUpList = new List<Sprite>();

    /// <summary>
    /// 獲得済み刀剣のカードを開く。
    /// </summary>
    public void OpenSwordDetail()
    {
        // Input is locked at once, before the asynchronous load starts, because SetDetailData only
        // finishes once LoadDetailAsset's loads complete several frames later.
        SelectButton.interactable = false;
        int sword_id = OpenButton.GetComponent<CardScript>().ID;
        ScriptObj.GetComponent<AlbumManager>().Node1.transform.parent.GetComponent<ListScroll>().CanMoveFlag = false;
        ScriptObj.GetComponent<AlbumManager>().DisableSwordList();//カードに登録されていない男士を選択不能にする
        ScriptObj.GetComponent<AlbumManager>().SetDetailParam(sword_id);
        ScriptObj.GetComponent<AlbumManager>().LockBt();

        StartCoroutine(SetDetailData(sword_id));
    }

	/// <summary>
	/// 参照クラスを削除
	/// UnloadUnusedAssetsの対象になるように
	/// しかし、DetailList内のプレハブはなぜかUnloadUnusedAssetsしても残るので、
	/// 別の処理で破棄する必要があり
	/// </summary>
	public void ClearReference(){
        // After clearing, CrestList[0]/[1] and DetailList[0] are again the first entries
        // LoadDetailAsset adds, which SetDetailData's fixed indices rely on.
        CrestList.Clear();
        BustUpList.Clear();
        DetailList.Clear();
	}
    /// <summary>
    /// 獲得済みの刀剣の詳細表示用データを設定する。
    /// </summary>
    /// <param name="ID">刀剣id</param>
    IEnumerator SetDetailData(int ID)
    {
        // Everything below reads DetailList, CrestList and BustUpPrefab, so the load must finish
        // first.
        yield return StartCoroutine(LoadDetailAsset(ID));

        UltimateSymbol.SetActive(SwordMasterTable.IsKiwame(ID));
        KiraKira.SetActive(SwordMasterTable.IsKiwame(ID));

        GetData().MainBoard.SetActive(false);
        DetailPanel.SetActive(true);

        // アニメーションを再生しているカードの番号リスト
        var visibleCardNumList = GetData().VisibleCardNum(ID);
        // After sorting, Last() is the largest number and num + 1 always names the next larger
        // one.
        visibleCardNumList.Sort();		// 昇順でソートしておく		

        // カードの情報を非アクティブに戻す
        foreach (var pos in GetData().CardPos)
        {
            pos.SetActive(false);
        }

        int num = 0;

        foreach (int i in visibleCardNumList)
        {
            GameObject card = null;
            // Each entry's asset goes into the slot of the next number in the list, and the
            // largest number wraps round to CardPos[0]. For example, with {0, 2, 4}: DetailList[0]
            // goes to CardPos[2], the Normal image DetailList[2] to CardPos[4], and the Battle
            // image DetailList[4] to CardPos[0].
            if (i == visibleCardNumList.Last())
            {
                // 最後はバストアップのCanvasを作る。

                BustUpPrefab.GetComponent<Image>().sprite = DetailList[i] as Sprite;
                card = GetData().InstantiatePrefabToCanvas(BustUpPrefab, GetData().CardPos[0].transform.GetChild(0).gameObject);
            }
            else
            {
                // The asset's runtime type picks the branch. A Sprite is shown through
                // BustUpPrefab and a GameObject is placed as it is. Any other type leaves card
                // null, and null is still added to the destroy list.
                if (DetailList[i].GetType() == typeof(Sprite))
                {
                    // スプライトだったら　バストアップのCanvasを作る。

                    BustUpPrefab.GetComponent<Image>().sprite = DetailList[i] as Sprite;
                    card = GetData().InstantiatePrefabToCanvas(BustUpPrefab, GetData().CardPos[visibleCardNumList[num + 1]].transform.GetChild(0).gameObject);
                }
                else if (DetailList[i].GetType() == typeof(GameObject))
                {
                    // ゲームオブジェクトだったら 指定の位置にCanvasを配置する。

                    card = GetData().InstantiatePrefabToCanvas(DetailList[i] as GameObject, GetData().CardPos[visibleCardNumList[num + 1]].transform.GetChild(0).gameObject);
                }
            }
            num++;
            GetData().CloseDetailDestroyList.Add(card);		// 閉じるときに捨てるリストにCanvasを登録しておく

            // CardPos[i] is switched on even though its content came from another entry. Because
            // every listed slot is activated, all placed cards end up visible.
            GetData().CardPos[i].SetActive(true);
        }

        // 刀剣の情報を表示
        GetData().LargeCrest.sprite = CrestList[0];
        GetData().LargeCrest.color = new Color(1f, 1f, 1f, 1f);
        GetData().SmallCrest.sprite = CrestList[1];
        GetData().SmallCrest.color = new Color(1f, 1f, 1f, 1f);
        GetData().CustomScrollContent.GetComponent<AlbumCustomScroll>().NodeMaxCount = visibleCardNumList.Count;		//　再生するカードの数に応じた大きさにする。
        // The width is 540 per visible card, so 3 cards give 1620.
        GetData().CustomScrollContent.GetComponent<RectTransform>().sizeDelta = new Vector2(540 * visibleCardNumList.Count, 0);
        GetData().CustomScrollContent.GetComponent<AlbumCustomScroll>().ResetAlbumList();

        GetData().RightContent.SetActive(true);
        GetData().LeftContent.SetActive(true);
        ScriptObj.GetComponent<AlbumManager>().NowOpenAlbumStatus = gameObject;
        ScriptObj.GetComponent<AlbumManager>().setSogonkiList(ID);
        // The back key is routed to CloseDetailPanel only once the panel is fully set up.
        SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(ScriptObj.GetComponent<AlbumManager>().CloseDetailPanel);
    }

    /// <summary>
    /// 詳細閲覧に必要なアセットをロードする。
    /// </summary>
    /// <returns>The detail asset.</returns>
    /// <param name="sword_id">刀剣id</param>
    IEnumerator LoadDetailAsset(int sword_id)
    {
        List<string> BundleList = new List<string>();
        // The new list is discarded and AlbumManager's DetailBundleList is used instead, so the
        // Clear and Adds below change that shared list.
        BundleList = ScriptObj.GetComponent<AlbumManager>().DetailBundleList;
        BundleList.Clear();

        string detailPath = AssetPathUtil.GetSwordPrefabPath(sword_id);		// カードのパス取得
        var PathList = new List<string>();
        var CrestPathList = new List<string>();
        var ImageList = new List<string>();

        string imagePath = AssetPathUtil.GetAlbumCardPath(sword_id);		// 詳細閲覧の画像の名前
        string bustUpPrefabPath = AssetPathUtil.GetPrefabPath("Album/AlbumBustUp");//バストアッププレハブ


        // リストに画像とカードのパスを登録
        PathList.Add(detailPath + "Album/02_Normal.prefab");
        PathList.Add(detailPath + "Album/04_Battle.prefab");
        PathList.Add(detailPath + "Album/06_injury.prefab");
        PathList.Add(detailPath + "Album/08_Serious.prefab");
        PathList.Add(detailPath + "Album/10_Work.prefab");

        ImageList.Add(imagePath + "_Normal_BustUp.png");
        ImageList.Add(imagePath + "_Battle_BustUp.png");
        ImageList.Add(imagePath + "_Injury_BustUp.png");
        ImageList.Add(imagePath + "_Serious_BustUp.png");
        ImageList.Add(imagePath + "_Work_BustUp.png");

        // 紹介ボイスのパスを決定
        var VoicePath = VoicePathUtil.GetVoicePath("Album", sword_id, 27);
        // 家紋のリストにパスを登録
        CrestPathList.Add(AssetPathUtil.GetCrestPath(sword_id) + "crest_l_" + string.Format("{0:D6}", sword_id) + ".png");
        // D6 pads the id to six digits, so 12 gives crest_s_000012.png. The large crest is added
        // before the small one.
        CrestPathList.Add(AssetPathUtil.GetCrestPath(sword_id) + "crest_s_" + string.Format("{0:D6}", sword_id) + ".png");


        foreach (string path in PathList)
        {
            BundleList.Add(path);
        }
        foreach (string path in ImageList)
        {
            BundleList.Add(path);
        }
        foreach (string path in CrestPathList)
        {
            BundleList.Add(path);
        }
        // BundleList ends up holding 14 paths: five prefabs, five images, two crests, the voice
        // and the bust-up prefab. Each one is later read back from Assets by the same string.
        BundleList.Add(VoicePath);
        BundleList.Add(bustUpPrefabPath);

        var Assets = new Dictionary<string, UnityEngine.Object>();
        AssetBundleManager.Instance.InitAssetsCount(BundleList);
        // ProgressCheck is started without waiting, so it runs alongside the load that follows.
        StartCoroutine(SceneManager.Instance.ProgressCheck(false));
        yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));

        // This is added after the load but before the loop below, so the card slot becomes
        // DetailList[0] and the states start at 1.
        DetailList.Add(GetData().CardPrefab);		//　カードのプレハブ用にサイズが決まっている領域を送る。

        yield return null;

        // 家紋などの情報を決定
        yield return StartCoroutine(ScriptObj.GetComponent<AlbumManager>().SetCardData(sword_id));

        // アセットをリストに格納する。
        BustUpPrefab = Assets[bustUpPrefabPath] as GameObject;	// バストアップ用プレハブを代入
        int imageCount = 0;
        int pathCount = 0;

        //画像とカードのアセットリストを登録
        for (int i = 0; i < PathList.Count + ImageList.Count; i++)
        {
            // Even i takes the next prefab and odd i the next image: i = 0 gives 02_Normal.prefab,
            // i = 1 gives _Normal_BustUp.png and i = 2 gives 04_Battle.prefab.
            if (i % 2 != 0)
            {
                DetailList.Add(Assets[ImageList[imageCount]]);
                imageCount++;
            }
            else
            {
                DetailList.Add(Assets[PathList[pathCount]]);
                pathCount++;
            }
        }
        // バストアップリストにアセットを格納
        foreach (String path in ImageList)
        {
            BustUpList.Add(Assets[path] as Sprite);
        }
        // 家紋リストにアセットを格納
        foreach (String path in CrestPathList)
        {
            CrestList.Add(Assets[path] as Sprite);
        }

        // 紹介ボイスを格納
        ScriptObj.GetComponent<AlbumManager>().IntroduceVoice = Assets[VoicePath] as AudioClip;
        // The voice plays only after all assets, crests and card data are in place.
        SoundManager.Instance.PlayWaitSound(ScriptObj.GetComponent<AlbumManager>().IntroduceVoice, false, "VOICE");
    }

    /// <summary>
    /// Looks up AlbumManager on ScriptObj on every call instead of caching it.
    /// </summary>
    AlbumManager GetData()
    {
        return ScriptObj.GetComponent<AlbumManager>();
    }
}
}
