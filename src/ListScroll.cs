/*
 * Turns single-finger touch drags over a masked UI strip into paged scrolling along one axis. The
 * axis comes from whichever HorizontalLayoutGroup or VerticalLayoutGroup sits on this object.
 * InitScroll must run first: it tags and renames the parent for hit tests, gathers the nodes and
 * parks the content one node stride in. Update feeds touch phases to Down, Move and Up, and Move
 * drags the content while MaxMoveCheck sets the swipe, flick and direction flags. Up turns those
 * flags into a page change or a return; the nested Tween2 animates it, then calls complete, which
 * snaps back, clears the flags and messages listeners.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ListScroll : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Only Update checks this, so turning it off stops new touches but a tween already running
    /// still finishes.
    /// </summary>
    public bool CanMoveFlag = true;//ScrollOnoff
	/// <summary>
	/// Fraction of a node's preferred size a drag must exceed to count as a swipe; with 0.3 and a
	/// 600-wide node, Buffer is 180, and one fifth of that, 36, arms a flick.
	/// </summary>
	[Range(0.1f, 0.5f)]
	[SerializeField]
    /// <summary>
    /// スワイプを認識するバッファ
    /// </summary>
	public float SwipeBuffer = 0.3f;
	/// <summary>
	/// Maximum seconds from Down to Up for a drag past the flick threshold to still change page;
	/// only Up checks it.
	/// </summary>
	[Range(0.1f, 0.5f)]
	[SerializeField]
    /// <summary>
    /// フリックと認識する時間
    /// </summary>
	public float validityFlickTime = 0.3f;
	/// <summary>
	/// Seconds for every tween, both page changes and returns to the resting position.
	/// </summary>
	[Range(0.1f, 1.0f)]
	[SerializeField]
    /// <summary>
    /// 1ノード横移動する時間
    /// </summary>
	public float ScrollTime = 0.25f;
    public const int SWIPE_UP_ = 1;		// スワイプ上
    public const int SWIPE_DOWN_ = 2;	// スワイプ下
    public const int SWIPE_LEFT_ = 3;	// スワイプ左
    public const int SWIPE_RIGHT_ = 4;	// スワイプ右
    /// <summary>
    /// InitScroll gives the parent this tag and a name made of it plus a random number;
    /// IsScrollContentHit needs both to match, which tells several scrollers apart.
    /// </summary>
    private const string SCROLL_CONTENT_TAG = "ScrollContent";//スクロールコンテンツのタグ名
	private string randomObjName;       //スクロールコンテンツの名前
    /// <summary>
    /// The content rests shifted by this many node strides, so with 1 the second of the three nodes
    /// is the one in view.
    /// </summary>
    private int AnchorNode = 1;//基準となるノード番号
    private int CreateNodeCount = 3;//実際にCreateするプレハブの数
    private RectTransform ThisRect;
    private Mask MaskObj;               //マスク(スクロールコンテンツ)
    private HorizontalLayoutGroup HorizontalGroup;
    private VerticalLayoutGroup VerticalGroup;
    private LayoutElement NodeLayout;
    private Vector2 StartSwipePos;      //スワイプやスクロールしたときの始まり位置
    private Vector2 EndSwipePos;
    /// <summary>
    /// Content position taken at touch down; returns and OnDisable go back here.
    /// </summary>
    private Vector3 NowNodeObjPos;
    private bool TouchStartFlag;        //スワイプなど始まったフラグ
    private bool TouchFlagCancell;      //強制終了したとき移動させないフラグ
    /// <summary>
    /// Signed drag length set by MaxMoveCheck; its sign, read against the pivot, decides Next or
    /// Prev.
    /// </summary>
    private float SwipePos;             //スワイプの横軸の移動数
    /// <summary>
    /// Position the content was last dragged to on the active axis; page-change tweens start from
    /// here.
    /// </summary>
    private float SwipeMovePos;
    private float Buffer;               //スワイプしたかどうかのバッファ
    private float NodeWidth;            //横軸ノードのサイズ
    private float NodeHeight;           //縦軸ノードのサイズ
    /// <summary>
    /// Ranges from 0 to NodeMaxCount inclusive; MaxMoveCheck and the count helpers stop it at both
    /// ends.
    /// </summary>
    public int NodeCount;               //今のノード（1ページ目とか2ページ目など）
    public int NodeMaxCount;            //全ノードの数
    public Camera CanvasCamera;
    /// <summary>
    /// Set by Tween and cleared in complete; while set, Update reads no touches.
    /// </summary>
    private bool MoveFlag;              //移動してるかどうか
    public GameObject MessageObj;//スライドして完了時に表示される画像上に表示するObject
    /// <summary>
    /// Method name sent to MessageObj by complete after a page actually changed.
    /// </summary>
    public string FuncName;
    /// <summary>
    /// Direction of the most recent drag as worked out by MaxMoveCheck; complete clears it.
    /// </summary>
    public bool NextFlag;
    /// <summary>
    /// Set only when a page change is actually tweened, so complete messages listeners after real
    /// moves and not after returns.
    /// </summary>
    private bool MoveNextFlag;
    /// <summary>
    /// Swipe flags mean the drag passed Buffer; flick flags mean it passed Buffer/5 and count only
    /// if Up finds the press was short.
    /// </summary>
    private bool SwipeNextFlag;
    private bool FlickNextFlag;
    private bool LoopNextFlag;          //ループさせるので必要なIFLAG
    public bool PrevFlag;
    private bool MovePrevFlag;
    private bool SwipePrevFlag;
    private bool FlickPrevFlag;
    private bool LoopPrevFlag;          //ループさせるので必要なIFLAG
    private bool MaxFlag;               //最大移動数の場合にボタンが使えないPROCFLAG
    public GameObject NodePrefab;//Nodeの要素
    public List<GameObject> NodeList;   //Nodeのリスト
    private Vector2 FastPos;            //ノード位置が決まるまでに見えるため直接その位置にする用の変数
    private float PrevPos;              //横移動する場合に、移動先の位置を記録しておくのに使用
    private Vector2 NodePos;
    private bool FlickFlag;             //フリックしたかどうか
    private float touchTime;            //タッチし続けごゆ経過時間
    public Button NextBt;               //ノードを移動させるボタン
    public Button PrevBt;               //ノードを移動させるボタン
    public GameObject SEMessageObj;//SEを出すObject
    public string PlaySEFuncName;
    /// <summary>
    /// Last touch read by Update; GetWorldSpaceToNodeSpace and IsScrollContentHit read this field
    /// instead of taking a parameter.
    /// </summary>
    public Touch touch;
    private Vector2 Dic;
    /// <summary>
    /// End value of the latest tween, stored by Tween.
    /// </summary>
    public float pos;
    public bool IsDragable;
    void Awake()
    {
        // Fetching the RectTransform here lets OnDisable use it even if InitScroll never ran.
        ThisRect = gameObject.GetComponent<RectTransform>();
    }
	public void Start()
    {
	}
    /// <summary>
    /// Update, Down and the hit test rely on the fields set here. At least one child with a
    /// LayoutElement is required, since its preferred size sets the node stride.
    /// </summary>
    public void InitScroll()
    {
        // Random.Range with int arguments excludes the upper bound, so the suffix is 1 to 999.
        randomObjName = SCROLL_CONTENT_TAG + UnityEngine.Random.Range(1, 1000);	// 乱数
        gameObject.transform.parent.name = randomObjName;						// スクロールの名前にする
        gameObject.transform.parent.tag = SCROLL_CONTENT_TAG;					// タグを付けておく
        MaskObj = gameObject.transform.parent.gameObject.GetComponent<Mask>();
        ThisRect = gameObject.GetComponent<RectTransform>();
        HorizontalGroup = gameObject.GetComponent<HorizontalLayoutGroup>();
        VerticalGroup = gameObject.GetComponent<VerticalLayoutGroup>();

        NodeList = new List<GameObject>();
        if (NodePrefab != null)
        {
            // Each clone's tag is its index as text, so tags "0", "1" and "2" must exist in the
            // project's tag list or Unity throws on assignment.
            for (int i = 0; i < CreateNodeCount; i++)//ノードプレハブを生成する
            {
                // CloneOrigDataをインスタンス生成
                GameObject createOrigData = Instantiate(NodePrefab) as GameObject;
                // 生成したCloneOrigDataをthis直下の子要素にする
                createOrigData.transform.SetParent(transform, false);
                NodeList.Add(createOrigData);
                createOrigData.tag = i.ToString();
            }
        }
        else
        {
            // Without a prefab the existing children become the nodes, tagged by index the same
            // way.
            for (int i = 0; i < this.transform.childCount; i++)
            {
                NodeList.Add(this.transform.GetChild(i).gameObject);
                this.transform.GetChild(i).tag = i.ToString();
            }
        }

        // Only the first child's LayoutElement sets the node size, so all nodes are treated as
        // that size.
        NodeLayout = transform.GetChild(0).GetComponent<LayoutElement>();
        NodeWidth = NodeLayout.preferredWidth;
        NodeHeight = NodeLayout.preferredHeight;
        if (HorizontalGroup != null)
        {
            // Example: preferred width 600, spacing 20 and AnchorNode 1 give Buffer 180 and a
            // resting x of -620.
            Buffer = NodeWidth * SwipeBuffer;
            ThisRect.anchoredPosition = new Vector2(-((NodeWidth + HorizontalGroup.spacing) * AnchorNode), 0);
        }
        else if (VerticalGroup != null)
        {
            Buffer = NodeHeight * SwipeBuffer;
            ThisRect.anchoredPosition = new Vector2(0, -((NodeHeight + VerticalGroup.spacing) * AnchorNode));
        }
        // FastPos is the resting position that complete snaps back to after every tween.
        FastPos = ThisRect.anchoredPosition;
        NowNodeObjPos = ThisRect.anchoredPosition;
        // Here complete clears the flags and sets button visibility; no messages go out because
        // neither move flag is set.
        complete();

    }
    void Update()
    {
        if (!MoveFlag && CanMoveFlag){//動いていないなら移動可能
            if (Input.touchCount > 0)
            {
                // Only the first touch is read, and only the Began, Moved and Ended phases are
                // acted on.
                touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)//タップされた時
                {
                    // Down runs for any Began; Move and Up run only if Down's hit test succeeded
                    // and set TouchStartFlag.
                    Down();
                }
                else if (touch.phase == TouchPhase.Moved && TouchStartFlag)//スワイプされている時
                {
                    Move();
                }
                else if (touch.phase == TouchPhase.Ended && TouchStartFlag)//タップ終了時
                {
                    Up();
                }
            }
        }
    }

    /// <summary>
    /// Starts a gesture only when the touch lands on this strip with nothing of higher sorting
    /// order above it.
    /// </summary>
    void Down()
    {
        SwipePos = 0;
        iTween.Resume(gameObject);
         if (IsScrollContentHit())//タップ場所がスクロールコンテンツ以内か判断
        {
            NodePos = NodeList[0].GetComponent<RectTransform>().anchoredPosition;
            StartSwipePos = GetWorldSpaceToNodeSpace();//ワールド座標からローカル（スワイプするだけなら必要ない）
            TouchStartFlag = true;
            // touchTime feeds the flick timing in Up.
            touchTime = Time.time;
            NowNodeObjPos = this.ThisRect.anchoredPosition;
         }
    }
    /// <summary>
    /// Dragging off the strip ends the gesture as if the finger had lifted.
    /// </summary>
    void Move()
    {
        Vector2 movePos = GetWorldSpaceToNodeSpace();
        // Defaults to the current x, so on a horizontal strip the content stays put when
        // MaxMoveCheck refuses the move.
        SwipeMovePos = ThisRect.anchoredPosition.x;

        if (IsScrollContentHit())
        {
            // Skipped when the finger has not moved, which also keeps MaxMoveCheck from dividing
            // by a zero length.
            if (StartSwipePos != movePos)
            {
                if (HorizontalGroup != null)
                {
                    /* きれいに横移動させる場合*/
                    if (MaxMoveCheck(movePos))
                    {//ノードの移動可能範囲内にいる場合
                        // Example: stride 620, AnchorNode 1, start 400, now 300: x = -(620 + 100)
                        // = -720, so the content follows the finger left by 100 units.
                        SwipeMovePos = -((NodeWidth + HorizontalGroup.spacing) * AnchorNode + (StartSwipePos.x - movePos.x));//ノードの横幅分すでに横移動している結果からタッチ情報を足す
                    }
                    ThisRect.anchoredPosition = new Vector2(SwipeMovePos, 0);
                }
                else if (VerticalGroup != null)
                {
                    /* きれいに横移動させる場合*/
                    if (MaxMoveCheck(movePos))
                    {//ノードの移動可能範囲内にいる場合
                        SwipeMovePos = -((NodeHeight + VerticalGroup.spacing) * AnchorNode + (StartSwipePos.y - movePos.y));//ノードの横幅分すでに横移動している結果からタッチ情報を足す
                    }
                    ThisRect.anchoredPosition = new Vector2(0, SwipeMovePos);
                }
            }
        }
        else
        {
            Up();
        }

    }
    /// <summary>
    /// A flick counts only if a flick flag was set during the drag and the press lasted no longer
    /// than validityFlickTime; the horizontal or vertical check then picks page change or return.
    /// </summary>
    void Up()
    {
        TouchStartFlag = false;

        float echo = Time.time - touchTime;

        if ((FlickNextFlag || FlickPrevFlag) && echo <= validityFlickTime)//フリックだとフラグをたてておく
        {
            FlickFlag = true;
        }
        touchTime = 0;
        if (HorizontalGroup != null)
        {
            HorizontalScrollMoveCheck();
        }
        else if (VerticalGroup != null)
        {
            VerticalScrollMoveCheck();
        }
    }
    /// <summary>
    /// Passes the touch position through the camera's viewport and world conversions, divides by
    /// screen width or height and scales by one stride, on the active axis only; a converted x of
    /// 540 on a 1080-wide screen with stride 620 gives 310. With no layout group it returns zero.
    /// </summary>
    Vector2 GetWorldSpaceToNodeSpace()//ワールド座標からローカル座標で取得
    {

        Vector2 ViewportPoint = CanvasCamera.WorldToViewportPoint(touch.position);
        Vector3 PoinToWorldPoint = CanvasCamera.ViewportToWorldPoint(ViewportPoint);
        if (HorizontalGroup != null)
        {
            Dic = PoinToWorldPoint / Screen.width;
            return new Vector2(Dic.x * (NodeWidth + HorizontalGroup.spacing), 0);
        }
        else if (VerticalGroup != null)
        {
            Dic = PoinToWorldPoint / Screen.height;
            return new Vector2(0, Dic.y * (NodeHeight + VerticalGroup.spacing));
        }
        else
        {
            return Vector2.zero;
        }

    }

    /// <summary>
    /// Raycasts all UI under the touch and finds this strip by tag and its parent's random name;
    /// returns false if the strip is missed or any hit has a higher sorting order, so overlays
    /// above block scrolling. If several hits match, the last one's order is used.
    /// </summary>
    public bool IsScrollContentHit()
    {
        Vector2 ViewportPoint = CanvasCamera.WorldToViewportPoint(touch.position);
        Vector3 PoinToWorldPoint = CanvasCamera.ViewportToWorldPoint(ViewportPoint);
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        pointer.position = PoinToWorldPoint;
        List<RaycastResult> result = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointer, result);
        int SortingOrder = 0;
        bool SortingChecker = false;
        foreach (RaycastResult i in result)
        {
            if (i.gameObject.tag == SCROLL_CONTENT_TAG && i.gameObject.name == this.gameObject.transform.parent.name)
            {
                SortingOrder = i.sortingOrder;
                SortingChecker = true;
            }
        }
        if (SortingChecker)
        {
            foreach (RaycastResult i in result)
            {
                if (SortingOrder < i.sortingOrder)
                {
                    return false;
                }
            }
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// Called on every Move: turns the drag vector into signed SwipePos, updates swipe, flick and
    /// direction flags for the current pivot, and returns false when the drag points past the first
    /// or last page.
    /// </summary>
    bool MaxMoveCheck(Vector2 movePos)//移動ができる場所かどうか確認
    {

        // Horizontal inputs always have y 0, so direction is (1,0) or (-1,0); vertical inputs have
        // x 0, fail both tests and fall to the third branch, signed by direction.y.
        Vector2 difference = StartSwipePos - movePos;
        float length = difference.magnitude;
        Vector2 direction = difference / length;
        if (direction.x > 0 && (direction.y <= 0.9f) && (direction.y >= -0.9f))
        {
            SwipePos = Vector3.Distance(StartSwipePos, movePos);
        }
        else if (direction.x < 0 && (direction.y <= 0.9f) && (direction.y >= -0.9f))
        {
            SwipePos = -Vector3.Distance(StartSwipePos, movePos);
        }
        else if (VerticalGroup != null)
        {
            SwipePos = direction.y > 0 ? Vector3.Distance(StartSwipePos, movePos) : -Vector3.Distance(StartSwipePos, movePos);
        }
        string Direction = string.Empty;

        if (HorizontalGroup != null)
        {
            // With pivot x 1 a negative SwipePos, the finger moving right, means Next; with pivot
            // 0 the signs swap.
            if (ThisRect.pivot.x == 1)
            {
                if (SwipePos < 0)
                {
                    Direction = "Next";
                }
                else if (SwipePos > 0)
                {
                    Direction = "Prev";
                }
                // Example with Buffer 180: SwipePos -200 sets SwipeNextFlag; -100 clears both
                // swipe flags but, being past -36, sets FlickNextFlag.
                if (SwipePos < -Buffer)
                {//移動できる場合はBagForがよりプラスになる
                    SwipeNextFlag = true;
                    SwipePrevFlag = false;
                }
                else if (SwipePos > Buffer)
                {
                    SwipeNextFlag = false;
                    SwipePrevFlag = true;
                }
                else if (SwipePos < Buffer && SwipePos > 0 || SwipePos > -Buffer && SwipePos < 0)
                {
                    SwipeNextFlag = false;
                    SwipePrevFlag = false;
                }
                // Flick flags are only set here, never cleared on a shorter drag, so they keep the
                // last direction that passed the threshold until complete or a MaxFlag reset.
                if (SwipePos < -Buffer / 5)
                {
                    FlickNextFlag = true;
                    FlickPrevFlag = false;
                }
                else if (SwipePos > Buffer / 5)
                {
                    FlickNextFlag = false;
                    FlickPrevFlag = true;
                }
            }
            else if (ThisRect.pivot.x == 0)
            {
                if (SwipePos > 0)
                {
                    Direction = "Next";
                }
                else if (SwipePos < 0)
                {
                    Direction = "Prev";
                }

                if (SwipePos > Buffer)
                {//移動できる場合はBagForがよりプラスになる
                    SwipeNextFlag = true;                    
                    SwipePrevFlag = false;
                }
                else if (SwipePos < -Buffer)
                {
                    SwipeNextFlag = false;
                    SwipePrevFlag = true;
                }
                else if (SwipePos < Buffer && SwipePos > 0 || SwipePos > -Buffer && SwipePos < 0)
                {
                    SwipeNextFlag = false;
                    SwipePrevFlag = false;
                }
                if (SwipePos > Buffer / 5)
                {
                    FlickNextFlag = true;
                    FlickPrevFlag = false;
                }
                else if (SwipePos < -Buffer / 5)
                {
                    FlickNextFlag = false;
                    FlickPrevFlag = true;
                }
            }
        }
        else if (VerticalGroup != null)
        {
            // The vertical branches set one swipe flag without clearing the other and have no
            // flick flags, so vertical paging needs a drag past Buffer.
            if (ThisRect.pivot.y == 1)
            {
                if (SwipePos > 0)
                {
                    Direction = "Next";
                }
                else if (SwipePos < 0)
                {
                    Direction = "Prev";
                }
                if (SwipePos > Buffer)
                {//移動できる場合はBagForがよりプラスになる
                    SwipeNextFlag = true;
                }
                else if (SwipePos < -Buffer)
                {
                    SwipePrevFlag = true;
                }
                else if (SwipePos < Buffer && SwipePos > 0 || SwipePos > -Buffer && SwipePos < 0)
                {
                    SwipeNextFlag = false;
                    SwipePrevFlag = false;
                }
                
            }
            else if (ThisRect.pivot.y == 0)
            {
                if (SwipePos < 0)
                {
                    Direction = "Next";
                }
                else if (SwipePos > 0)
                {
                    Direction = "Prev";
                }
                if (SwipePos < -Buffer)
                {//移動できる場合はBagForがよりプラスになる
                    SwipeNextFlag = true;
                }
                else if (SwipePos > Buffer)
                {
                    SwipePrevFlag = true;
                }
                else if (SwipePos < Buffer && SwipePos > 0 || SwipePos > -Buffer && SwipePos < 0)
                {
                    SwipeNextFlag = false;
                    SwipePrevFlag = false;
                }
            }
        }
        if (Direction == "Next")
        {
            NextFlag = true;
            PrevFlag = false;
        }
        else if (Direction == "Prev")
        {
            NextFlag = false;
            PrevFlag = true;
        }
        //スワイプの移動数が、今のノード数と今のノードの最大数と同じなら動かない
        if (((this.NodeCount == this.NodeMaxCount) && (Direction == "Next")) || ((NodeCount == 0) && (Direction == "Prev")))
        {
            // MaxFlag makes the check in Up return the content instead of changing page.
            MaxFlag = true;
            return false;
        }
        MaxFlag = false;
        return true;
    }

    /// <summary>
    /// A refused drag returns to NowNodeObjPos, a swipe or a timed flick turns the page, anything
    /// else returns. Both pivot branches are identical; a pivot not exactly 0 or 1 takes neither
    /// and starts no tween.
    /// </summary>
    void HorizontalScrollMoveCheck()
    {
        if (MaxFlag)//最大移動数に達していたら動かす前の位置に戻す
        {
            NextFlag = false;
            PrevFlag = false;
            SwipeNextFlag = false;
            SwipePrevFlag = false;
            FlickNextFlag = false;
            FlickPrevFlag = false;
            FlickFlag = false;
            MaxFlag = false;
            Tween(ThisRect.anchoredPosition.x, NowNodeObjPos.x, ScrollTime, "HorizontalScrollMoveStart");
            return;
        }
        if (ThisRect.pivot.x == 1)
        {
            if (SwipeNextFlag || (FlickNextFlag && FlickFlag))
            {
                NextMovePos();
            }
            else if (SwipePrevFlag || (FlickPrevFlag && FlickFlag))
            {
                PrevMovePos();
            }
            else if (!SwipeNextFlag && !SwipePrevFlag)
            {//飛ばしてない場合はもとの位置に移動する
                Tween(ThisRect.anchoredPosition.x, NowNodeObjPos.x, ScrollTime, "HorizontalScrollMoveStart");
            }
        }
        else if (ThisRect.pivot.x == 0)
        {
            if (SwipeNextFlag || (FlickNextFlag && FlickFlag))
            {
                NextMovePos();
            }
            else if (SwipePrevFlag || (FlickPrevFlag && FlickFlag))
            {
                PrevMovePos();
            }
            else if (!SwipeNextFlag && !SwipePrevFlag)
            {//飛ばしてない場合はもとの位置に移動する
                Tween(ThisRect.anchoredPosition.x, NowNodeObjPos.x, ScrollTime, "HorizontalScrollMoveStart");
            }
        }


    }
    /// <summary>
    /// Like the horizontal check but ignores flicks, and a refused drag only clears the flags
    /// without tweening back.
    /// </summary>
    void VerticalScrollMoveCheck()
    {
        if (MaxFlag)//最大移動数に達していたら動かす前の位置に戻す
        {
            NextFlag = false;
            PrevFlag = false;
            SwipeNextFlag = false;
            SwipePrevFlag = false;
            FlickNextFlag = false;
            FlickPrevFlag = false;
            FlickFlag = false;
            MaxFlag = false;
            return;
        }
        if (ThisRect.pivot.y == 1)
        {
            if (SwipeNextFlag)
            {
                NextMovePos();
            }
            else if (SwipePrevFlag)
            {
                PrevMovePos();
            }
            else if (!SwipeNextFlag && !SwipePrevFlag)
            {//飛ばしてない場合はもとの位置に移動する
                Tween(ThisRect.anchoredPosition.y, NowNodeObjPos.y, ScrollTime, "VerticalScrollMoveStart");
            }
        }
        else if (ThisRect.pivot.y == 0)
        {
            if (SwipeNextFlag)
            {
                NextMovePos();
            }
            else if (SwipePrevFlag)
            {
                PrevMovePos();
            }
            else if (!SwipeNextFlag && !SwipePrevFlag)
            {//飛ばしてない場合はもとの位置に移動する
                Tween(ThisRect.anchoredPosition.y, NowNodeObjPos.y, ScrollTime, "VerticalScrollMoveStart");
            }
        }
    }

    /// <summary>
    /// Advances NodeCount and tweens one stride past the resting position; with stride 620 and
    /// AnchorNode 1 the target is -1240. At the last page it tweens back along x instead.
    /// </summary>
    void NextMovePos()
    {
        if (NextNodeCount())
        {
            MoveNextFlag = true;
            if (HorizontalGroup != null)
            {
                Tween(SwipeMovePos, -((NodeWidth + HorizontalGroup.spacing) * (AnchorNode + 1)), ScrollTime, "HorizontalScrollMoveStart");
            }
            else if (VerticalGroup != null)
            {
                Tween(SwipeMovePos, -((NodeHeight + VerticalGroup.spacing) * (AnchorNode + 1)), ScrollTime, "VerticalScrollMoveStart");
            }
        }
        else
        {
            Tween(ThisRect.anchoredPosition.x, NowNodeObjPos.x, ScrollTime, "HorizontalScrollMoveStart");
        }
    }
    /// <summary>
    /// Steps NodeCount back and tweens toward the position of node AnchorNode - 1; with AnchorNode
    /// 1 the target is 0.
    /// </summary>
    public void PrevMovePos()
    {
        if (PrevNodeCount())
        {
            MovePrevFlag = true;
            if (HorizontalGroup != null)
            {
                PrevPos = -(NodePos.x * AnchorNode);
                Tween(SwipeMovePos, -(NodeWidth * (AnchorNode - 1)), ScrollTime, "HorizontalScrollMoveStart");
            }
            else if (VerticalGroup != null)
            {
                PrevPos = -(NodeHeight * AnchorNode);
                Tween(SwipeMovePos, -(NodeHeight * (AnchorNode - 1)), ScrollTime, "VerticalScrollMoveStart");
            }


        }
        else
        {
            Tween(ThisRect.anchoredPosition.x, NowNodeObjPos.x, ScrollTime, "HorizontalScrollMoveStart");
        }

    }

    /// <summary>
    /// Clamps at NodeMaxCount and reports whether a step happened; callers change page only on
    /// true.
    /// </summary>
    bool NextNodeCount()
    {
        if (NodeCount >= NodeMaxCount)
        {
            NodeCount = NodeMaxCount;
            return false;
        }
        else
        {
            NodeCount++;
            return true;
        }
    }
    bool PrevNodeCount()
    {
        if (NodeCount == 0)
        {
            NodeCount = 0;
            return false;
        }
        else
        {
            NodeCount--;
            return true;
        }
    }
    /// <summary>
    /// The first argument is where the animation starts and the second where it ends. MoveFlag and
    /// the button lock set here are undone by complete when the Tween2 component finishes.
    /// </summary>
    void Tween(float NextPos, float NowPos, float TweenTime, string UpdateFunctionName)
    {
        Application.targetFrameRate = 60;
        MoveFlag = true;
        NexttoPrevBtLock();
        pos = NowPos;
        Tween2.ValueTo(this, NextPos, NowPos, TweenTime, UpdateFunctionName);
    }
    void HorizontalScrollMoveStart(float value)
    {
        ThisRect.anchoredPosition = new Vector2(value, 0);
    }
    void OnDisable()
    {//移動中にTweenが止まった場合の位置の修正（Tweenの移動処理の途中で止まることが起きたので念のため）
        ThisRect.anchoredPosition = new Vector2(NowNodeObjPos.x, NowNodeObjPos.y);
    }
    void VerticalScrollMoveStart(float value)
    {
        ThisRect.anchoredPosition = new Vector2(0, value);
    }
    /// <summary>
    /// Called by Tween2 when a tween ends and by InitScroll. Snapping to FastPos after a page
    /// change puts the resting node back in view; listeners are messaged only when a move flag is
    /// set, so those flags are cleared last.
    /// </summary>
    void complete()
    {
        NextFlag = false;
        PrevFlag = false;
        SwipeNextFlag = false;
        SwipePrevFlag = false;
        FlickNextFlag = false;
        FlickPrevFlag = false;
        FlickFlag = false;
        MaxFlag = false;
        ThisRect.anchoredPosition = FastPos;//アンカー位置にもどす
        MoveFlag = false;
        if (MessageObj != null)
        {
            // SendMessage with default options logs an error if nothing on the target has a method
            // of that name.
            if (MoveNextFlag || MovePrevFlag)
            {
                MessageObj.SendMessage(FuncName);//カードメッセージの一部処理（移動完了後のメッセージ出しなど）
            }
        }
        if(SEMessageObj!=null){
            if (MoveNextFlag || MovePrevFlag)
            {
                SEMessageObj.SendMessage(PlaySEFuncName);//カードメッセージの一部処理（移動完了後のメッセージ出しなど）
            }
        }
        NexttoPrevBtUnLock();
        MoveNextFlag = false;
        MovePrevFlag = false;

    }

    /// <summary>
    /// Both buttons must be assigned for lock or unlock to do anything.
    /// </summary>
    void NexttoPrevBtLock()
    {
        if (NextBt != null && PrevBt != null)
        {
            NextBt.enabled = false;
            PrevBt.enabled = false;
        }
    }
    void NexttoPrevBtUnLock()
    {
        if (NextBt != null && PrevBt != null)
        {
            NextBt.enabled = true;
            PrevBt.enabled = true;
            // The checks run in order and later ones win: with NodeMaxCount 0 and NodeCount 0 the
            // first two both fire, then the last hides both buttons.
            if (NodeCount == NodeMaxCount)//どっちかだけ動かせない場合
            {
                NextBt.gameObject.SetActive(false);
                PrevBt.gameObject.SetActive(true);
            }
            if (NodeCount == 0)
            {
                NextBt.gameObject.SetActive(true);
                PrevBt.gameObject.SetActive(false);
            }
            if (NodeCount > 0 && NodeCount < NodeMaxCount)
            {
                NextBt.gameObject.SetActive(true);
                PrevBt.gameObject.SetActive(true);
            }
            if (NodeMaxCount == 0)
            {
                NextBt.gameObject.SetActive(false);
                PrevBt.gameObject.SetActive(false);
            }
        }
    }

    public void UseBtUnLock()
    {//外部でボタン使用を許可する場合
        NexttoPrevBtUnLock();

    }

    /// <summary>
    /// Reparenting the first node away and back makes it the last child; NodeList is then rebuilt
    /// from child order, so the nodes rotate by one.
    /// </summary>
    void ChengeNode()//ノードの状態を変更させる
    {
        GameObject obj= NodeList[0].gameObject;
        obj.transform.SetParent(MaskObj.transform, true);//マスク化内に移動して

        obj.transform.SetParent(transform, true);//入れ替え
        NodeList = new List<GameObject>();
        foreach (Transform child in this.transform)
        {
            NodeList.Add(child.gameObject);
        }

    }

	/// <summary>
	/// Added to the scroller's GameObject for each tween and removed after it completes; it owns
	/// the animation timing.
	/// </summary>
	private class Tween2 : MonoBehaviour
	{
		float _FromPos;
		float _ToPos;
        float _TweenTime;
        float _Time;
		ListScroll _Target;
        string _UpdateFunctionName;

        bool _IsComplete;

		public static void ValueTo( ListScroll target, float from, float to, float tweenTime, string updateFunctionName )
		{
			var tween2 = target.gameObject.AddComponent< Tween2 >();
            tween2._Init(target, from, to, tweenTime, updateFunctionName);
		}

        void _Init(ListScroll target, float from, float to, float tweenTime, string updateFunctionName)
        {
            this._Target = target;
            _UpdateFunctionName = updateFunctionName;
            _FromPos = from;
            // _ToPos holds the distance to travel, not the destination.
            _ToPos = to - from;
            _TweenTime = tweenTime;
        }
        //_Targetは呼び出し元、_TweenTimeは時間

		void Update()
        {
            // complete runs on the frame after the final value was written, and the component then
            // removes itself.
            if(_IsComplete)
            {
                this._Target.complete();
                GameObject.Destroy(this);
                return;
            }

            // _Time starts at zero, so the first frame writes the start value. Example: from -700
            // to -1240 over 0.25 s, at 0.125 s t is 0.5 and the value is -970.
            var t = _Time / _TweenTime;
            if (t >= 1.0f)
            {
                t = 1.0f;
            }
            // The value is written through the update function whose name was passed to Tween.
            float value = this._FromPos + this._ToPos * Equations.linear(t);
            if (_UpdateFunctionName == "VerticalScrollMoveStart")
            {
                _Target.VerticalScrollMoveStart(value);
            }
            else
            {
                _Target.HorizontalScrollMoveStart(value);
            }

            if (t >= 1.0f)
            {
                _IsComplete = true;
                return;
            }
			
			// time.delta=前のupdateでの経過時間
			_Time += Time.deltaTime;
		}


		/// <summary>
		/// Easing curves mapping 0..1 progress to 0..1 output; at 0.5 easeOutSine gives about
		/// 0.707, easeInOutSine 0.5 and linear 0.5.
		/// </summary>
		class Equations
		{
			public static float easeOutSine(float v)
			{
				return Mathf.Sin(v * Mathf.PI * 0.5f);
			}
			public static float easeInOutSine(float v)
			{
				return -0.5f * (Mathf.Cos(Mathf.PI * v) - 1);
			}

			public static float linear(float v)
			{
				return v;
			}
		}
	}

	/// <summary>
	/// These drag callbacks have empty bodies; dragging is read from Input touches in Update
	/// instead.
	/// </summary>
	public void OnBeginDrag(PointerEventData eventData)
	{
	}

	public void OnDrag(PointerEventData eventData)
	{
	}

	public void OnEndDrag(PointerEventData eventData)
	{
    }
}
