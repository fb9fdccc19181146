/*
 * Turns a horizontal or vertical layout group into a pager that moves one node at a time, from
 * touch drags read in Update (Down, Move, Up) or from the public next, previous, first and last
 * methods. Every move ends in Tween, which locks the buttons, sets MoveFlag and has iTween animate
 * anchoredPosition; iTween then calls complete. complete clears the gesture flags, unlocks the
 * buttons, rotates the nodes in loop mode, sends FuncName to MessageObj and stores
 * TheLastNodeCount. NodeCount is the current page, kept within 0..NodeMaxCount; an optional
 * numbered pager is built by PagerSetting. InitScroll, run from Start, must finish before touches
 * are handled, since it sets active.
 */
namespace TORVATRA.Game.Touken.Common
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	/// <summary>
	/// The parent object (or its parent) must carry a Mask, this object needs a RectTransform, at
	/// least one child with LayoutElement and NodeContent, and one of the two layout groups.
	/// </summary>
	public class AlbumCustomScroll : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// Set as the parent's tag by InitScroll; IsScrollContentHit looks for it among the raycast
		/// hits.
		/// </summary>
		private const string SCROLL_CONTENT_TAG = "ScrollContent";

		//AlbumScrollContentタグのついてるオブジェクトの名前を管理するための文字列
		private string randomObjName;

		//スクロールの大枠の幅、高さ、座標などを取得
		private RectTransform ThisRect = null;

		//画像スクロールの幅、高さ、座標などを取得
		private Mask MaskObj = null;

		/// <summary>
		/// Horizontal wins in every branch when both groups are present; with neither, no touch
		/// ever moves anything.
		/// </summary>
		private HorizontalLayoutGroup HorizontalGroup = null;
		private VerticalLayoutGroup VerticalGroup = null;

		/// <summary>
		/// The first child's preferred size is used as the size of every node.
		/// </summary>
		private LayoutElement NodeLayout = null;

		/// <summary>
		/// Start and end of a drag in node space, as returned by GetWorldSpaceToNodeSpace.
		/// </summary>
		private Vector2 StartSwipePos;

		private Vector2 EndSwipePos;

		// ノードの初期位置
		private Vector3 NowNodeObjPos;

		/// <summary>
		/// Set only by a Down that hits this scroll; Moved and Ended touches are ignored until
		/// then.
		/// </summary>
		private bool TouchStartFlag = false;
		private bool TouchFlagCancell = false;

		public GameObject BottomContent = null;

		public Camera CanvasCamera;

		/// <summary>
		/// Signed drag distance in node space, reset to 0 on each Down; its sign, read together
		/// with the pivot, decides next or previous.
		/// </summary>
		private float SwipePos = 0;

		/// <summary>
		/// Start value for the loop tweens after a swipe; Move refreshes it from the current
		/// anchoredPosition.x.
		/// </summary>
		private float SwipeMovePos = 0;

		/// <summary>
		/// Drag threshold, the node size times SwipeBuffer: a 400-wide node with 0.3 gives 120, so
		/// a drag past 120 is a swipe and one past 24 (Buffer / 5) is a flick.
		/// </summary>
		private float Buffer;

		private float NodeWidth;

		private float NodeHeight;

		/// <summary>
		/// NodeCount when the last move finished; the pager compares it with NodeCount.
		/// </summary>
		public int TheLastNodeCount = 0;

		/// <summary>
		/// Current page index, kept by the move methods between 0 and NodeMaxCount inclusive, so
		/// there are NodeMaxCount + 1 pages.
		/// </summary>
		public int NodeCount = 0;

		public int NodeMaxCount;

		[SerializeField]
		[Range(0.1f, 0.5f)]
		public float SwipeBuffer = 0.3f;

		public Button NextBt = null;

		public Button PrevBt = null;

		/// <summary>
		/// Set by Up and cleared when a move is clamped at a bound and after each complete;
		/// complete sends the message only if this or BtEventFlag is set.
		/// </summary>
		private bool SwipeMoveFlag = true;

		[Range(0.1f, 1.0f)]
		[SerializeField]
		public float ScrollTime = 0.25f;

		/// <summary>
		/// Set by the public move methods so that complete sends the message for button moves as
		/// well; it starts true.
		/// </summary>
		private bool BtEventFlag = true;

		public bool LoopFlag = false;

		//ページャー表示用切り替えのフラグ
		public bool PagerFlag = false;

		//ページャー用のボタン
		public Button PagerNextBt = null;

		public Button PagerPrevBt = null;

		public Button PagerMaxNextBt = null;

		public Button PagerMinPrevBt = null;

		/// <summary>
		/// Accumulated x offset of the pager grid between the two edge zones of SetNextNumberMove.
		/// </summary>
		private float PagerPos = 0;

		[Range(0.1f, 1.0f)]
		[SerializeField]
		public float PagerTime = 0.15f;

		/// <summary>
		/// Number of pager cells that fit the visible pager width.
		/// </summary>
		public int PagerMaxCount = 5;
		private int CellSize = 0;

		//ページャー用のナンバーを格納する子オブジェクトをコントロールする親オブジェクト
		public GameObject NomberSpace = null;

		private RectTransform GridRect = null;

		private GridLayoutGroup GridGroup = null;

		//ページャー用のナンバーを格納した子オブジェクト
		public GameObject NomberPrefab = null;

		/// <summary>
		/// One entry per page, indexed by NodeCount.
		/// </summary>
		public List<PagerParam> NomberList;

		/// <summary>
		/// Number buttons, disabled while a move runs and enabled again in complete.
		/// </summary>
		private List<Button> NomberBtList;

		[SerializeField]
		[Range(0.1f, 0.5f)]
		public float validityFlickTime = 0.3f;

		public GameObject MessageObj = null;

		// Groupの中のすべてのオブジェクト
		public List<GameObject> NodeList;

		// アクティブなNodeを並び順で入れるリスト
		public List<GameObject> DisabledList = new List<GameObject>();

		// 下部のトグルを入れるリスト
		public List<GameObject> PagerList = new List<GameObject>();

		// オブジェクトを呼ぶ時のメソッド名
		public string FuncName;

		/// <summary>
		/// Direction of the last drag or loop move; in loop mode complete reads these to choose
		/// which way to rotate the nodes.
		/// </summary>
		public bool NextFlag = false;

		private bool MoveNextFlag = false;

		/// <summary>
		/// Drag passed Buffer.
		/// </summary>
		private bool SwipeNextFlag = false;

		/// <summary>
		/// Drag passed Buffer / 5; honoured only when Up has set FlickFlag.
		/// </summary>
		private bool FlickNextFlag = false;

		private bool LoopNextFlag = false;

		public bool PrevFlag = false;

		private bool MovePrevFlag = false;

		private bool SwipePrevFlag = false;

		private bool FlickPrevFlag = false;

		private bool LoopPrevFlag = false;

		private bool MaxFlag = false;

		/// <summary>
		/// Rest position after InitScroll; in loop mode every move snaps back here after the nodes
		/// have been rotated.
		/// </summary>
		private Vector2 FastPos;

		private float PrevPos;

		private bool FlickFlag = false;

		/// <summary>
		/// True while a tween runs; Update ignores all touches until complete clears it.
		/// </summary>
		private bool MoveFlag = false;

		/// <summary>
		/// Last touch read by Update, and the input for both coordinate helpers.
		/// </summary>
		public Touch touch;

		/// <summary>
		/// Last touch point divided by the screen size, kept public.
		/// </summary>
		public Vector2 Dic;

		private bool active = false;

		/*-----------------------------------------------------------------------
		 *
		 * プロパティ
		 *
		 *-----------------------------------------------------------------------
		 */

		/// <summary>
		/// アクティブプロパティ'active'getter
		/// </summary>
		public bool Active
		{
			get { return this.active; }
			set { this.active = value; }
		}

		// Use this for initialization
		private void Start()
		{
			// The whole setup runs once on Start; calling InitScroll again rebuilds NodeList and
			// renumbers the nodes.
			InitScroll();
		}

		/// <summary>
		/// スクロールの初期化
		/// </summary>
		public void InitScroll()
		{
			// スクロールするために必要な情報を各Componentから取得

			// ランダムオブジェクトに名前定義
			randomObjName = SCROLL_CONTENT_TAG + UnityEngine.Random.Range(1, 1000);

			// タグとオブジェクト名を再定義
			this.gameObject.transform.parent.name = randomObjName;
			// The parent was just renamed with a random number from 1 to 999, so that
			// IsScrollContentHit can tell this scroll's area from other tagged ones.
			this.gameObject.transform.parent.tag = SCROLL_CONTENT_TAG;

			// The Mask may sit on the parent or on the grandparent.
			if (transform.parent.GetComponent<Mask>() != null)
			{
				MaskObj = this.gameObject.transform.parent.gameObject.GetComponent<Mask>();
			}
			else
			{
				MaskObj = this.gameObject.transform.parent.parent.gameObject.GetComponent<Mask>();
			}

			ThisRect = this.gameObject.GetComponent<RectTransform>();

			HorizontalGroup = this.gameObject.GetComponent<HorizontalLayoutGroup>();
			VerticalGroup = this.gameObject.GetComponent<VerticalLayoutGroup>();

			// Needs at least one child.
			NodeLayout = transform.GetChild(0).GetComponent<LayoutElement>();

			NodeWidth = NodeLayout.preferredWidth;

			NodeHeight = NodeLayout.preferredHeight;

			// スクロールの幅と物体の幅を乗算後、変数で保持
			if (HorizontalGroup != null)
			{
				// Offsets the content so page NodeCount shows: with width 400, spacing 20 and
				// NodeCount 2 the x is 840 for pivot.x 1 and -840 otherwise, the same spot
				// NextToPrevTween tweens to.
				Buffer = NodeWidth * SwipeBuffer;

				// 表示したいNodeの前のNodeを隠す
				ThisRect.anchoredPosition = new Vector2((ThisRect.pivot.x == 1 ? 1 : -1) * (NodeWidth + HorizontalGroup.spacing) * NodeCount, 0);
			}
			else if (VerticalGroup != null)
			{
				Buffer = NodeHeight * SwipeBuffer;
				ThisRect.anchoredPosition = new Vector2(0, (ThisRect.pivot.y == 1 ? 1 : -1) * (NodeHeight + VerticalGroup.spacing) * NodeCount);
			}

			// Children are numbered 0, 1, 2… in their current sibling order; each one must have
			// NodeContent.
			NodeList = new List<GameObject>();

			int No = 0;

			foreach (Transform child in this.transform)
			{
				NodeList.Add(child.gameObject);
				child.GetComponent<NodeContent>().NodeID = No;
				No++;
			}

			// Nodeを並び変える
			ResetAlbumList();

			// Captured after the initial offset and the sort, so loop mode comes back to this
			// exact position.
			FastPos = ThisRect.anchoredPosition;

			// Resets the flags and sets the button states for the first time; because BtEventFlag
			// starts true, this call also sends FuncName when MessageObj is set.
			complete();

			// Touch input starts only from here on.
			active = true;

			if (PagerFlag == true)
			{
				// Needs NomberSpace with a GridLayoutGroup, its parent RectTransform and
				// NomberPrefab carrying PagerParam and Button.
				PagerSetting();
			}
		}

		/// <summary>
		/// Albumリストリセット
		/// </summary>
		public void ResetAlbumList()
		{
			// Nodeを並び変える
			TouchStartFlag = false;

			// Moves the node with ID i to the end for each i, leaving siblings in ID order:
			// [2,0,1] becomes [2,1,0], then [2,0,1], then [0,1,2].
			for (int i = 0; i < NodeList.Count; i++)
			{
				foreach (GameObject Node in NodeList)
				{
					if (Node.GetComponent<NodeContent>().NodeID == i)
					{
						Node.transform.SetAsLastSibling();
					}
				}
			}

			// Rebuilt from the nodes that are activeSelf, in NodeList order; loop mode rotates
			// this list.
			DisabledList.Clear();
			foreach (GameObject Node in NodeList)
			{
				if (Node.activeSelf)
				{
					DisabledList.Add(Node);
				}
			}

			//PagerListを並び変える
			var i2 = 0;
			// Turns off the old toggles before PagerList is replaced.
			foreach (GameObject PagerContent in PagerList)
			{
				PagerContent.GetComponent<Toggle>().isOn = false;
			}

			PagerList.Clear();

			// Only the first toggle is switched on; toggle i becomes interactable to match
			// NodeList[i], and toggles beyond NodeList's count keep their old state.
			foreach (Transform bottom in BottomContent.transform)
			{
				PagerList.Add(bottom.gameObject);

				if (i2 == 0)
				{
					bottom.GetComponent<Toggle>().isOn = true;
				}

				if (NodeList.Count - 1 >= i2)
				{
					if (NodeList[i2].gameObject.activeSelf == false)
					{
						bottom.GetComponent<Toggle>().interactable = false;
					}
					else
					{
						bottom.GetComponent<Toggle>().interactable = true;
					}
				}

				i2++;
			}
		}

		/// <summary>
		/// Update is called once per frame.
		/// アップデート
		/// </summary>
		private void Update()
		{
			// 全体タッチが可能となった時
			if (active && !MoveFlag)
			{
				// タップされた時に座標を取得
				if (Input.touchCount > 0)
				{
					// Only the first touch is read; Stationary and Canceled phases are ignored.
					touch = Input.GetTouch(0);

					if (touch.phase == TouchPhase.Began)
					{
						Down();
					}
					else if (touch.phase == TouchPhase.Moved)
					{
						if (TouchStartFlag == true)
						{
							Move();
						}
					}
					else if (touch.phase == TouchPhase.Ended)
					{
						if (TouchStartFlag == true)
						{
							Up();
						}
					}
				}
			}
		}

		/// <summary>
		/// Starts a drag only when the touch is over this scroll and nothing with a higher
		/// sortingOrder lies above it; also resumes paused iTween tweens on this object.
		/// </summary>
		private void Down()
		{
			SwipePos = 0;
			iTween.Resume(this.gameObject);

			if (IsScrollContentHit() == true)
			{
				StartSwipePos = GetWorldSpaceToNodeSpace();
				TouchStartFlag = true;
				// Place to snap back to when the drag ends below the threshold.
				NowNodeObjPos = ThisRect.anchoredPosition;
				TouchFlagCancell = false;
			}
		}

		/// <summary>
		/// Drags that leave the scroll area end at once through Up.
		/// </summary>
		private void Move()
		{
			Vector2 movePos = GetWorldSpaceToNodeSpace();

			SwipeMovePos = ThisRect.anchoredPosition.x;

			if (IsScrollContentHit() == true)
			{
				// MaxMoveCheck updates SwipePos and the swipe, flick and direction flags.
				if (StartSwipePos != movePos)
				{
					MaxMoveCheck(movePos);

					if (HorizontalGroup != null)
					{
						ThisRect.anchoredPosition = new Vector2(SwipeMovePos, 0);
					}
					else if (VerticalGroup != null)
					{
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
		/// Turns the finished drag into a page move, a flick move or a snap-back.
		/// </summary>
		private void Up()
		{
			EndSwipePos = GetWorldSpaceToNodeSpace();

			TouchStartFlag = false;

			SwipeMoveFlag = true;

			// Up is the only place that lets the flick flags count in HorizontalScrollMoveCheck.
			if (FlickNextFlag == true || FlickPrevFlag == true)
			{
				FlickFlag = true;
			}

			// ターゲットとタップを終えた座標との距離を取得

			// カーソルの開始位置と終了位置の差分からタップした方向のベクトルを算出（単位ベクトルに変換）
			Vector2 temp = StartSwipePos - EndSwipePos;
			// When start and end are the same the distance is 0 and direction is NaN; each NaN
			// comparison is false, so VerticalScrollMoveCheck leaves SwipePos as it was.
			float distance = temp.magnitude;
			Vector2 direction = temp / distance;

			if (HorizontalGroup != null)
			{
				HorizontalScrollMoveCheck(direction);
			}
			else if (VerticalGroup != null)
			{
				VerticalScrollMoveCheck(direction);
			}
		}

		/// <summary>
		/// 画面上のタッチされた座標（ワールド座標）をNode上の座標（ローカル座標）に変換する
		/// </summary>
		/// <returns>Nodeでの押下座標</returns>
		private Vector2 GetWorldSpaceToNodeSpace()
		{
			// タッチ位置を1に正規化する（右上の座標が（1,1）で右下が(1,0)になる）
			// viewportPosition.x と　viewportPosition.y が現在フリックしている座標
			Vector2 viewportPosition = CanvasCamera.WorldToViewportPoint(touch.position);

			// 正規化した値から切り替え先の座標を算出する
			Vector3 NodeWorldPoint = CanvasCamera.ViewportToWorldPoint(viewportPosition);

			// Maps the touch to one axis and scales by the node pitch, so drag distances compare
			// directly with Buffer: x 540 on a 1080-wide screen with pitch 420 gives 210.
			if (HorizontalGroup != null)
			{
				// 横
				Dic = NodeWorldPoint / Screen.width;
				return new Vector2(Dic.x * (NodeWidth + HorizontalGroup.spacing), 0);
			}
			else if (VerticalGroup != null)
			{
				// 縦
				Dic = NodeWorldPoint / Screen.height;
				return new Vector2(0, Dic.y * (NodeHeight + VerticalGroup.spacing));
			}

			// Without a layout group every point is zero, so no drag ever has a length.
			return Vector2.zero;
		}

		/// <summary>
		/// ヒットしているか
		/// </summary>
		/// <returns>true 見つかった false 見つからなかった</returns>
		public bool IsScrollContentHit()
		{
			// Sends a UI raycast through the current EventSystem at the touch point.
			Vector2 viewportPosition = CanvasCamera.WorldToViewportPoint(touch.position);

			// 正規化した値から切り替え先の座標を算出する
			Vector2 NodeWorldPoint = CanvasCamera.ViewportToWorldPoint(viewportPosition);

			// タッチした場所にRayを飛ばし、ヒットしたオブジェクトを確認する
			var pointer = new PointerEventData(EventSystem.current);
			pointer.position = NodeWorldPoint;
			var raycastResults = new List<RaycastResult>();
			EventSystem.current.RaycastAll(pointer, raycastResults);
			// Keeps the sortingOrder of the last hit that carries this scroll's tag and name.
			int contentSortingOrder = 0;

			// scrollContentタグが設定されているオブジェクトを見つけたら
			bool find = false;
			foreach (var hit in raycastResults)
			{
				// タグがscrollContentじゃなかったらcontinue
				if (hit.gameObject.tag != SCROLL_CONTENT_TAG)
				{
					// Hits with other tags are skipped, including other scrolls' content.
					continue;
				}

				// 自身じゃなかったらcontinue
				if (hit.gameObject.name != this.gameObject.transform.parent.name)
				{
					continue;
				}

				// sortingOrderを保持しておく
				contentSortingOrder = hit.sortingOrder;

				// 見つかったフラグON
				find = true;
			}

			// 見つからなかったらfalseを返して終了
			if (find == false)
			{
				// The touch missed this scroll altogether.
				return false;
			}

			// ヒットしたオブジェクトと比較、
			// sortingOrderが自身より大きいものがあればfalse
			foreach (var hit in raycastResults)
			{
				// Any hit with a higher sortingOrder, such as a popup at 5 over content at 0,
				// blocks the drag; an equal order does not.
				if (contentSortingOrder < hit.sortingOrder)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// タッチチェック
		/// ※他で使用していたらスクリプト修正してください
		/// </summary>
		/// <returns>このスクリプトで動かしていい画像をタッチする→true、それ以外→false</returns>
		private bool TouchCheck()
		{
			// Looks for a 2D collider under the mouse position; true only for one tagged
			// "ScrollArea".
			Collider2D objectHit = Physics2D.OverlapPoint(CanvasCamera.ScreenToWorldPoint(Input.mousePosition));
			if (objectHit != null)
			{
				if (objectHit.tag != "ScrollArea")
				{
					return false;
				}

				return objectHit ? true : false;
			}
			else
			{
				// 何もタッチしていない
				return false;
			}
		}

		/// <summary>
		/// スクロール最大値確認用
		/// </summary>
		/// <param name="movePos">移動した座標</param>
		/// <returns>true 正常 false 最大</returns>
		private bool MaxMoveCheck(Vector2 movePos)
		{
			//移動した座標から移動した時の位置を算出
			//カーソルの開始位置と終了位置の差分からタップした方向のベクトルを算出（単位ベクトルに変換）
			Vector2 temp = StartSwipePos - movePos;
			// direction points from the move point back to the start, so a finger moving toward
			// smaller x gives positive x.
			float distance = temp.magnitude;
			Vector2 direction = temp / distance;

			// タップした方向からスワイプかドラッグかを判定
			if (direction.x > 0 && direction.y <= 0.9f && direction.y >= -0.9f)
			{
				//左へ動く
				SwipePos = Vector3.Distance(StartSwipePos, movePos);
			}
			else if (direction.x < 0 && direction.y <= 0.9f && direction.y >= -0.9f)
			{
				//右へ動く
				SwipePos = Vector3.Distance(StartSwipePos, movePos) * -1;
			}

			// Sets SwipePos only for mostly horizontal motion (|y| ≤ 0.9); otherwise it keeps its
			// value. Vertical node-space points have x 0, so in vertical mode SwipePos is set by
			// VerticalScrollMoveCheck instead.
			string tapName = string.Empty;

			if (HorizontalGroup != null)
			{
				// With pivot.x 1 a negative SwipePos means next. With Buffer 120, -130 sets the
				// next swipe flag and -30 only the next flick flag (past -24).
				if (ThisRect.pivot.x == 1)
				{
					if (SwipePos < 0)
					{
						tapName = "Next";
					}
					else if (SwipePos > 0)
					{
						tapName = "Prev";
					}

					// Inside ±Buffer both swipe flags clear; exactly 0 or exactly ±Buffer leaves
					// them unchanged.
					if (SwipePos < -Buffer)
					{
						SwipeNextFlag = true;
						SwipePrevFlag = false;
					}
					else if (SwipePos > Buffer)
					{
						SwipeNextFlag = false;
						SwipePrevFlag = true;
					}
					else if ((SwipePos < Buffer && SwipePos > 0) || (SwipePos > -Buffer && SwipePos < 0))
					{
						SwipeNextFlag = false;
						SwipePrevFlag = false;
					}

					// Flick flags are not cleared when the drag shrinks back below Buffer / 5;
					// only complete clears them.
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
					// With pivot.x 0 the signs are mirrored: a positive SwipePos means next.
					if (SwipePos > 0)
					{
						tapName = "Next";
					}
					else if (SwipePos < 0)
					{
						tapName = "Prev";
					}

					if (SwipePos > Buffer)
					{
						SwipeNextFlag = true;
						SwipePrevFlag = false;
					}
					else if (SwipePos < -Buffer)
					{
						SwipeNextFlag = false;
						SwipePrevFlag = true;
					}
					else if ((SwipePos < Buffer && SwipePos > 0) || (SwipePos > -Buffer && SwipePos < 0))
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
				// For the vertical layout, pivot.y 1 treats a positive SwipePos as next and
				// pivot.y 0 treats it as previous.
				if (ThisRect.pivot.y == 1)
				{
					if (SwipePos > 0)
					{
						tapName = "Next";
					}
					else if (SwipePos < 0)
					{
						tapName = "Prev";
					}

					if (SwipePos > Buffer)
					{
						SwipeNextFlag = true;
					}
					else if (SwipePos < -Buffer)
					{
						SwipePrevFlag = true;
					}
					else if ((SwipePos < Buffer && SwipePos > 0) || (SwipePos > -Buffer && SwipePos < 0))
					{
						SwipeNextFlag = false;
						SwipePrevFlag = false;
					}
				}
				else if (ThisRect.pivot.y == 0)
				{
					if (SwipePos < 0)
					{
						tapName = "Next";
					}
					else if (SwipePos > 0)
					{
						tapName = "Prev";
					}

					if (SwipePos < -Buffer)
					{
						SwipeNextFlag = true;
					}
					else if (SwipePos > Buffer)
					{
						SwipePrevFlag = true;
					}
					else if ((SwipePos < Buffer && SwipePos > 0) || (SwipePos > -Buffer && SwipePos < 0))
					{
						SwipeNextFlag = false;
						SwipePrevFlag = false;
					}
				}
			}

			// The direction flags follow the latest non-zero SwipePos.
			if (tapName == "Next")
			{
				NextFlag = true;
				PrevFlag = false;
			}
			else if (tapName == "Prev")
			{
				NextFlag = false;
				PrevFlag = true;
			}

			// Reports the drag pushing past the first or last page.
			if ((NodeCount == NodeMaxCount && tapName == "Next") || (NodeCount == 0 && tapName == "Prev"))
			{
				MaxFlag = true;
				return false;
			}
			else
			{
				MaxFlag = false;
				return true;
			}
		}

		/// <summary>
		/// スクロールの移動を検知　横の場合
		/// </summary>
		/// <param name="direction">移動方向の座標</param>
		private void HorizontalScrollMoveCheck(Vector3 direction)
		{
			// Both pivot branches act the same: a swipe, or a flick confirmed by FlickFlag, moves
			// a page, and anything else tweens back to NowNodeObjPos. A pivot.x other than 0 or 1
			// tweens nothing.
			if (ThisRect.pivot.x == 1)
			{
				// ジェスチャーの方向で当たり判定を決める
				if (SwipeNextFlag == true || (FlickNextFlag == true && FlickFlag == true))
				{
					// 上限チェック
					NextMovePos();
				}
				else if (SwipePrevFlag == true || (FlickPrevFlag == true && FlickFlag == true))
				{
					// 下限チェック
					PrevMovePos();
				}
				else if (SwipeNextFlag == false && SwipePrevFlag == false)
				{
					Tween(ThisRect.anchoredPosition.x, NowNodeObjPos.x, ScrollTime, "HorizontalScrollMoveStart");
				}
			}
			else if (ThisRect.pivot.x == 0)
			{
				// 上限チェック
				if (SwipeNextFlag == true || (FlickNextFlag == true && FlickFlag == true))
				{
					NextMovePos();
				}
				else if (SwipePrevFlag == true || (FlickPrevFlag == true && FlickFlag == true))
				{
					// 下限チェック
					PrevMovePos();
				}
				else if (SwipeNextFlag == false && SwipePrevFlag == false)
				{
					Tween(ThisRect.anchoredPosition.x, NowNodeObjPos.x, ScrollTime, "HorizontalScrollMoveStart");
				}
			}
		}

		/// <summary>
		/// スクロールの移動を検知　縦の場合
		/// </summary>
		/// <param name="direction">移動方向の座標</param>
		private void VerticalScrollMoveCheck(Vector3 direction)
		{
			// タップした方向からスワイプかドラッグかを判定
			if (direction.y > 0 && direction.x <= 0.9f && direction.x >= -0.9f)
			{
				// SwipePos is recomputed from the full drag: start y 300 and end y 150 give
				// direction (0,1) and SwipePos -150.
				SwipePos = Vector3.Distance(StartSwipePos, EndSwipePos) * -1;
			}
			else if (direction.y < 0 && direction.x <= 0.9f && direction.x >= -0.9f)
			{
				SwipePos = Vector3.Distance(StartSwipePos, EndSwipePos);
			}

			// pivot.y 1 treats a positive SwipePos past Buffer as next; pivot.y 0 mirrors this.
			if (ThisRect.pivot.y == 1)
			{
				// 上限チェック
				if (SwipePos > Buffer)
				{
					NextMovePos();
				}

				// 下限チェック
				else if (SwipePos < -Buffer)
				{
					PrevMovePos();
				}
				else if ((SwipePos < Buffer && SwipePos > 0) || (SwipePos > -Buffer && SwipePos < 0))
				{
					// A SwipePos of exactly 0 reaches no branch, so no tween starts and the
					// content stays where it was dragged.
					Tween(ThisRect.anchoredPosition.y, NowNodeObjPos.y, ScrollTime, "VerticalScrollMoveStart");
				}
			}
			else if (ThisRect.pivot.y == 0)
			{
				// 上限チェック
				if (SwipePos < -Buffer)
				{
					NextMovePos();
				}

				// 下限チェック
				else if (SwipePos > Buffer)
				{
					PrevMovePos();
				}
				else if ((SwipePos < Buffer && SwipePos > 0) || (SwipePos > -Buffer && SwipePos < 0))
				{
					Tween(ThisRect.anchoredPosition.y, NowNodeObjPos.y, ScrollTime, "VerticalScrollMoveStart");
				}
			}
		}

		//外部提供メソッド群================================================================

		/// <summary>
		/// 次の画像に移動
		/// 外部提供メソッド
		/// </summary>
		public void NextMove()
		{
			//処理時にタッチ不可に
			BtEventFlag = true;

			// Follows the same loop or clamped path as a swipe.
			NextMovePos();
		}

		/// <summary>
		/// 一番最後に飛ぶ
		/// 外部提供メソッド
		/// </summary>
		public void MaxNextMove()
		{
			//処理時にタッチ不可に
			BtEventFlag = true;

			// Jumps straight to the last page; ChengeNumber moves the pager highlight from
			// TheLastNodeCount.
			NodeCount = NodeMaxCount;

			if (PagerFlag == true)
			{
				ChengeNumber();
			}

			NextToPrevTween();
		}

		/// <summary>
		/// 前の画像に移動
		/// 外部提供メソッド
		/// </summary>
		public void PrevMove()
		{
			//処理時にタッチ不可に
			BtEventFlag = true;

			PrevMovePos();
		}

		/// <summary>
		/// 最初に飛ぶ
		/// 外部提供メソッド
		/// </summary>
		public void MinPrevMove()
		{
			//処理時にタッチ不可に
			BtEventFlag = true;

			// Jumps straight to the first page.
			NodeCount = 0;

			if (PagerFlag == true)
			{
				ChengeNumber();
			}

			NextToPrevTween();
		}

		//================================================================

		/// <summary>
		/// 次の画像に移動処理
		/// </summary>
		private void NextMovePos()
		{
			// Loop mode leaves NodeCount as it is and rotates the nodes instead.
			if (LoopFlag == true)
			{
				LoopNextTween();
			}
			else
			{
				// The order matters: the count changes first, so the pager and the tween target
				// both use the new page.
				NextNodeCount();

				if (PagerFlag == true)
				{
					ChengeNumber();
				}

				NextToPrevTween();
			}
		}

		/// <summary>
		/// 前の画像に移動処理
		/// </summary>
		private void PrevMovePos()
		{
			if (LoopFlag == true)
			{
				LoopPrevTween();
			}
			else
			{
				PrevNodeCount();

				if (PagerFlag == true)
				{
					ChengeNumber();
				}

				NextToPrevTween();
			}
		}

		/// <summary>
		/// Loopのためのトゥイーン
		/// </summary>
		private void LoopNextTween()
		{
			// Tweens one pitch forward; complete then moves the first active node to the end and
			// snaps back to FastPos. With pitch 420 and NodeCount 0, a swipe tweens to -420.
			NextFlag = true;

			if (HorizontalGroup != null)
			{
				if (SwipeMoveFlag == true)
				{
					// After a swipe the tween starts at SwipeMovePos; after a button it starts at
					// the current position.
					Tween(SwipeMovePos, -((NodeWidth + HorizontalGroup.spacing) * (NodeCount + 1)), ScrollTime, "HorizontalScrollMoveStart");
				}
				else
				{
					Tween(ThisRect.anchoredPosition.x, ThisRect.anchoredPosition.x - (NodeWidth + HorizontalGroup.spacing), ScrollTime, "HorizontalScrollMoveStart");
				}
			}
			else if (VerticalGroup != null)
			{
				if (SwipeMoveFlag == true)
				{
					Tween(SwipeMovePos, -((NodeHeight + VerticalGroup.spacing) * (NodeCount + 1)), ScrollTime, "VerticalScrollMoveStart");
				}
				else
				{
					Tween(ThisRect.anchoredPosition.y, ThisRect.anchoredPosition.y - (NodeHeight + VerticalGroup.spacing), ScrollTime, "VerticalScrollMoveStart");
				}
			}
		}

		/// <summary>
		/// Tweens one node backward; complete then moves the last active node to the front and
		/// snaps back. After a swipe with NodeCount 0 and width 400 the target is 400.
		/// </summary>
		private void LoopPrevTween()
		{
			PrevFlag = true;

			if (HorizontalGroup != null)
			{
				if (SwipeMoveFlag == true)
				{
					PrevPos = -(NodeWidth * (NodeCount - 1));
					Tween(SwipeMovePos, -(NodeWidth * (NodeCount - 1)), ScrollTime, "HorizontalScrollMoveStart");
				}
				else
				{
					PrevPos = ThisRect.anchoredPosition.x + (NodeWidth + HorizontalGroup.spacing);
					Tween(ThisRect.anchoredPosition.x, ThisRect.anchoredPosition.x + (NodeWidth + HorizontalGroup.spacing), ScrollTime, "HorizontalScrollMoveStart");
				}
			}
			else if (VerticalGroup != null)
			{
				if (SwipeMoveFlag == true)
				{
					PrevPos = -(NodeHeight * (NodeCount - 1));
					Tween(SwipeMovePos, -(NodeHeight * (NodeCount - 1)), ScrollTime, "VerticalScrollMoveStart");
				}
				else
				{
					PrevPos = ThisRect.anchoredPosition.y + (NodeHeight + VerticalGroup.spacing);
					Tween(ThisRect.anchoredPosition.y, ThisRect.anchoredPosition.y + (NodeHeight + VerticalGroup.spacing), ScrollTime, "VerticalScrollMoveStart");
				}
			}
		}

		/// <summary>
		/// カウントを確認し、ページをどっち方向にスクロールさせるか決める
		/// </summary>
		private void NextToPrevTween()
		{
			// Target is the page pitch times NodeCount, positive for pivot 1 and negative for
			// pivot 0: NodeCount 3 with pitch 420 and pivot.x 0 gives -1260.
			if (HorizontalGroup != null)
			{
				if (ThisRect.pivot.x == 1)
				{
					Tween(ThisRect.anchoredPosition.x, (NodeWidth + HorizontalGroup.spacing) * NodeCount, ScrollTime, "HorizontalScrollMoveStart");
				}
				else if (ThisRect.pivot.x == 0)
				{
					Tween(ThisRect.anchoredPosition.x, -(NodeWidth + HorizontalGroup.spacing) * NodeCount, ScrollTime, "HorizontalScrollMoveStart");
				}
			}
			else if (VerticalGroup != null)
			{
				if (ThisRect.pivot.y == 1)
				{
					Tween(ThisRect.anchoredPosition.y, (NodeHeight + VerticalGroup.spacing) * NodeCount, ScrollTime, "VerticalScrollMoveStart");
				}
				else if (ThisRect.pivot.y == 0)
				{
					Tween(ThisRect.anchoredPosition.y, -(NodeHeight + VerticalGroup.spacing) * NodeCount, ScrollTime, "VerticalScrollMoveStart");
				}
			}
		}

		/// <summary>
		/// NodeCountを指定下にて格納する
		/// </summary>
		private void NextNodeCount()
		{
			// At the last page the count stays put and SwipeMoveFlag clears, so a swipe against
			// the end sends no message.
			if (NodeCount >= NodeMaxCount)
			{
				NodeCount = NodeMaxCount;
				SwipeMoveFlag = false;
			}
			else
			{
				NodeCount++;
			}
		}

		/// <summary>
		/// At page 0 the count stays 0 and SwipeMoveFlag clears, just as at the upper bound.
		/// </summary>
		private void PrevNodeCount()
		{
			if (NodeCount == 0)
			{
				NodeCount = 0;
				SwipeMoveFlag = false;
			}
			else
			{
				NodeCount--;
			}
		}

		/// <summary>
		/// スクロールトゥイーン
		/// </summary>
		/// <param name="NextPos">移動前座標</param>
		/// <param name="NowPos">移動後座標</param>
		private void Tween(float NextPos, float NowPos, float TweenTime, string UpdateFunctionName)
		{
			// 移動するタイミングでボタンで次のNodeへ移動させないようにする
			NexttoPrevBtLock();
			// Locks use the NodeCount already updated for this move.
			NexttoPrevPagerBtLock();
			NexttoPrevPagerMaxMinBtLock();

			// Blocks touch input until complete runs.
			MoveFlag = true;
			// iTween calls the method named by UpdateFunctionName on this object with each
			// interpolated value from NextPos to NowPos, then calls complete.
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", NextPos,
				"to", NowPos,
				"time", TweenTime,
				"onupdate", UpdateFunctionName,
				"oncomplete", "complete",
				"oncompletetarget", this.gameObject
				));
		}

		/// <summary>
		/// The position on the other axis is forced to 0 on every frame of the tween.
		/// </summary>
		private void HorizontalScrollMoveStart(float value)
		{
			ThisRect.anchoredPosition = new Vector2(value, 0);
		}

		private void VerticalScrollMoveStart(float value)
		{
			ThisRect.anchoredPosition = new Vector2(0, value);
		}

		/// <summary>
		/// 動き終了時
		/// </summary>
		private void complete()
		{
			// Every gesture flag clears, so the next drag starts fresh.
			SwipeNextFlag = false;
			SwipePrevFlag = false;
			FlickNextFlag = false;
			FlickPrevFlag = false;
			FlickFlag = false;

			// 移動が終わったのでボタンのロックを解除する
			NexttoPrevBtUnLock();
			NexttoPrevPagerBtUnLock();
			NexttoPrevPagerMaxMinBtUnLock();

			// Loop mode rotates the sibling order and then jumps back to FastPos, so the
			// neighbouring node now sits in the rest position.
			if (LoopFlag == true)
			{
				if (NextFlag == true)
				{
					ChangeToLast(NodeList);
				}
				else if (PrevFlag == true)
				{
					ChangeToTop(NodeList);
					// The node moved to the front has its offset on the scroll axis set to 0.
					var rectNode = NodeList[0].GetComponent<RectTransform>();

					if (HorizontalGroup != null)
					{
						rectNode.anchoredPosition = new Vector2(0, rectNode.anchoredPosition.y);
					}
					else if (VerticalGroup != null)
					{
						rectNode.anchoredPosition = new Vector2(rectNode.anchoredPosition.x, 0);
					}
				}

				ThisRect.anchoredPosition = FastPos;

				NextFlag = false;
				PrevFlag = false;
			}

			if (MessageObj != null)
			{
				// Also true after a snap-back, since Up sets SwipeMoveFlag before any tween.
				if (SwipeMoveFlag == true || BtEventFlag == true)
				{
					MessageObj.SendMessage(FuncName);
				}
			}

			BtEventFlag = false;

			SwipeMoveFlag = false;

			MoveFlag = false;

			// The pager measures the next move from this value.
			TheLastNodeCount = NodeCount;

			// Enables the number buttons again after ChengeNumber or NumberMove disabled them.
			if (PagerFlag == true)
			{
				if (NomberBtList != null)
				{
					foreach (var bt in NomberBtList)
					{
						bt.enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Nodeを先入れ先だしに変更
		/// </summary>
		private void ChengeNode()
		{
			// Re-parenting through MaskObj and back makes the first node the last sibling;
			// NodeList is then rebuilt in the new child order.
			GameObject objNode = NodeList[0].gameObject;
			objNode.transform.SetParent(MaskObj.transform, true);
			objNode.transform.SetParent(transform, true);

			NodeList = new List<GameObject>();

			foreach (Transform child in this.transform)
			{
				NodeList.Add(child.gameObject);
			}
		}

		/// <summary>
		/// Rotates the active nodes forward: [A0,B1,C2] becomes [B1,C2,A0] and toggle 1 is switched
		/// on. Needs a non-empty DisabledList and a PagerList entry for each NodeID.
		/// </summary>
		private void ChangeToLast(List<GameObject> NodeList)
		{
			DisabledList[0].transform.SetAsLastSibling();

			GameObject DisabledContent = DisabledList[0];
			DisabledList.RemoveAt(0);
			DisabledList.Add(DisabledContent);
			PagerList[DisabledList[0].gameObject.GetComponent<NodeContent>().NodeID].GetComponent<Toggle>().isOn = true;
		}

		/// <summary>
		/// Rotates backward: [A0,B1,C2] becomes [C2,A0,B1] and toggle 2 is switched on.
		/// </summary>
		private void ChangeToTop(List<GameObject> NodeList)
		{
			DisabledList[DisabledList.Count - 1].transform.SetAsFirstSibling();

			GameObject DisabledContent = DisabledList[DisabledList.Count - 1];
			DisabledList.RemoveAt(DisabledList.Count - 1);
			DisabledList.Insert(0, DisabledContent);
			PagerList[DisabledList[0].gameObject.GetComponent<NodeContent>().NodeID].GetComponent<Toggle>().isOn = true;
		}

		/// <summary>
		/// During a tween both buttons lose enabled, except that at a bound the button facing it is
		/// made non-interactable instead.
		/// </summary>
		private void NexttoPrevBtLock()
		{
			if (NextBt != null && PrevBt != null)
			{
				if (NodeCount >= NodeMaxCount)
				{
					NextBt.interactable = false;
					PrevBt.enabled = false;
				}
				else
				{
					NextBt.enabled = false;
				}

				if (NodeCount == 0)
				{
					NextBt.enabled = false;
					PrevBt.interactable = false;
				}
				else
				{
					PrevBt.enabled = false;
				}
			}
		}

		/// <summary>
		/// Enables both buttons again; each stays non-interactable at its own bound, so at
		/// NodeMaxCount Next stays greyed out.
		/// </summary>
		private void NexttoPrevBtUnLock()
		{
			if (NextBt != null && PrevBt != null)
			{
				NextBt.enabled = true;

				if (NodeCount >= NodeMaxCount)
				{
					NextBt.interactable = false;
				}
				else
				{
					NextBt.interactable = true;
				}

				PrevBt.enabled = true;

				if (NodeCount == 0)
				{
					PrevBt.interactable = false;
				}
				else
				{
					PrevBt.interactable = true;
				}
			}
		}

		/// <summary>
		/// Same locking pattern for the pager's next and previous buttons.
		/// </summary>
		private void NexttoPrevPagerBtLock()
		{
			if (PagerNextBt != null && PagerPrevBt != null)
			{
				if (NodeCount >= NodeMaxCount)
				{
					PagerNextBt.interactable = false;
					PagerPrevBt.enabled = false;
				}
				else
				{
					PagerNextBt.enabled = false;
				}

				if (NodeCount == 0)
				{
					PagerNextBt.enabled = false;
					PagerPrevBt.interactable = false;
				}
				else
				{
					PagerPrevBt.enabled = false;
				}
			}
		}

		/// <summary>
		/// Same unlocking pattern for the pager buttons.
		/// </summary>
		private void NexttoPrevPagerBtUnLock()
		{
			if (PagerNextBt != null && PagerPrevBt != null)
			{
				PagerNextBt.enabled = true;

				if (NodeCount >= NodeMaxCount)
				{
					PagerNextBt.interactable = false;
				}
				else
				{
					PagerNextBt.interactable = true;
				}

				PagerPrevBt.enabled = true;

				if (NodeCount == 0)
				{
					PagerPrevBt.interactable = false;
				}
				else
				{
					PagerPrevBt.interactable = true;
				}
			}
		}

		/// <summary>
		/// Same locking pattern for the jump-to-first and jump-to-last buttons.
		/// </summary>
		private void NexttoPrevPagerMaxMinBtLock()
		{
			if (PagerMaxNextBt != null && PagerMinPrevBt != null)
			{
				if (NodeCount >= NodeMaxCount)
				{
					PagerMaxNextBt.interactable = false;
					PagerMinPrevBt.enabled = false;
				}
				else
				{
					PagerMaxNextBt.enabled = false;
				}

				if (NodeCount == 0)
				{
					PagerMaxNextBt.enabled = false;
					PagerMinPrevBt.interactable = false;
				}
				else
				{
					PagerMinPrevBt.enabled = false;
				}
			}
		}

		/// <summary>
		/// Same unlocking pattern for the jump buttons.
		/// </summary>
		private void NexttoPrevPagerMaxMinBtUnLock()
		{
			if (PagerMaxNextBt != null && PagerMinPrevBt != null)
			{
				PagerMaxNextBt.enabled = true;

				if (NodeCount >= NodeMaxCount)
				{
					PagerMaxNextBt.interactable = false;
				}
				else
				{
					PagerMaxNextBt.interactable = true;
				}

				PagerMinPrevBt.enabled = true;

				if (NodeCount == 0)
				{
					PagerMinPrevBt.interactable = false;
				}
				else
				{
					PagerMinPrevBt.interactable = true;
				}
			}
		}

		/// <summary>
		/// ページャー用の準備
		/// </summary>
		public void PagerSetting()
		{
			GridRect = NomberSpace.GetComponent<RectTransform>();
			GridGroup = NomberSpace.GetComponent<GridLayoutGroup>();
			// Cell pitch is truncated to int: a 60-wide cell with spacing 10 gives 70, and five
			// visible cells give a width of 350.
			CellSize = (int)(GridGroup.cellSize.x + GridGroup.spacing.x);
			GridRect.sizeDelta = new Vector2(CellSize * PagerMaxCount, GridGroup.cellSize.y);

			// The parent keeps this visible width; only the grid grows later.
			NomberSpace.transform.parent.GetComponent<RectTransform>().sizeDelta = GridRect.sizeDelta;
			NomberList = new List<PagerParam>();
			NomberBtList = new List<Button>();

			// Creates NodeMaxCount + 1 buttons labelled from "1", highlights page NodeCount and
			// wires each click to its PagerParam.
			for (int i = 0; i <= NodeMaxCount; i++)
			{
				GameObject obj = Instantiate(NomberPrefab);
				obj.transform.SetParent(NomberSpace.transform, false);
				obj.name = (i + 1).ToString();
				var param = obj.GetComponent<PagerParam>();
				param.AlbumCustomScroll = this;
				param.SetNumber(obj.name);
				NomberList.Add(param);

				if (NodeCount == i)
				{
					param.ActiveChenge(true);
				}
				else
				{
					param.ActiveChenge(false);
				}

				var bt = obj.GetComponent<Button>();
				bt.onClick.AddListener(param.SetEvent);
				NomberBtList.Add(bt);

				if (PagerMaxCount <= i)
				{
					// Each cell past PagerMaxCount widens the grid by one; with NodeMaxCount 9 and
					// PagerMaxCount 5 it ends at 10 cells, 700 wide.
					GridRect.sizeDelta = new Vector2(GridRect.sizeDelta.x + CellSize, GridGroup.cellSize.y);
				}
			}
		}

		/// <summary>
		/// Disables the number buttons until complete; when the page did not change nothing else
		/// happens, otherwise the highlight moves and the grid shifts.
		/// </summary>
		public void ChengeNumber()
		{
			foreach (var bt in NomberBtList)
			{
				bt.enabled = false;
			}

			if (TheLastNodeCount == NodeCount)
			{
				return;
			}

			NomberList[TheLastNodeCount].ActiveChenge(false);
			NomberList[NodeCount].ActiveChenge(true);
			SetNextNumberMove();
		}

		/// <summary>
		/// ページャーのオブジェクト移動
		/// </summary>
		public void NumberMove()
		{
			// Disables the number buttons, moves the grid and tweens the content to the current
			// NodeCount.
			foreach (var bt in NomberBtList)
			{
				bt.enabled = false;
			}

			SetNextNumberMove();
			NextToPrevTween();
		}

		/// <summary>
		/// Uses 1-based page p: p ≤ 3 puts the grid at 0, and p ≥ NodeMaxCount - 1 shows the last
		/// five cells. In between the grid shifts by the page step, measured from page 3 when
		/// coming from an edge zone. CellSize 70, going from page 3 to 5: step 2, PagerPos -140,
		/// pages 3 to 7 visible.
		/// </summary>
		private void SetNextNumberMove()
		{
			int nextPagerCount = (NodeCount + 1) - (TheLastNodeCount + 1);

			if (NodeCount + 1 <= 3)
			{
				PagerPos = 0;
				GridRect.anchoredPosition = new Vector2(0, 0);
			}
			else if (NodeCount + 1 >= NodeMaxCount + 1 - 2)
			{
				PagerPos = 0;
				// PagerPos resets to 0 in both edge zones, which is why a move out of an edge
				// recomputes its step from page 3.
				GridRect.anchoredPosition = new Vector2(-(CellSize * (NodeMaxCount - 4)), 0);
			}
			else if (NodeCount + 1 > 3)
			{
				if (TheLastNodeCount + 1 <= 3)
				{
					nextPagerCount = (NodeCount + 1) - 3;
				}
				else if (TheLastNodeCount + 1 >= NodeMaxCount + 1 - 2)
				{
					nextPagerCount = (NodeCount + 1) - 3;
				}

				PagerPos = PagerPos - (CellSize * nextPagerCount);
				GridRect.anchoredPosition = new Vector2(PagerPos, 0);
			}
		}

		/// <summary>
		/// ページャー移動トゥイーン
		/// </summary>
		/// <param name="NextPos">移動前座標</param>
		/// <param name="NowPos">移動後座標</param>
		private void PagerTween(float NextPos, float NowPos)
		{
			// Animates the grid's x over ScrollTime through PagerMoveStart, with no completion
			// callback.
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", NextPos,
				"to", NowPos,
				"time", ScrollTime,
				"onupdate", "PagerMoveStart"
				));
		}

		public void PagerMoveStart(float value)
		{
			GridRect.anchoredPosition = new Vector2(value, 0);
		}
	}
}
