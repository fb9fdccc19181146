using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Common
{
	/// <summary>
	/// ページ送りスクロール
	/// The children of this object are its nodes (pages), laid out by a HorizontalLayoutGroup or a
	/// VerticalLayoutGroup on it. A swipe, NextMove/PrevMove (the arrow buttons) or a page number
	/// moves it one node at a time between 0 and NodeMaxCount. AlbumCustomScroll is the album's own
	/// variant of it.
	/// </summary>
	public class CustomScroll : TORVATRAMonoBehaviour
	{
		private const string SCROLL_CONTENT_TAG = "ScrollContent";

		// 自身のRect
		private RectTransform ThisRect = null;

		private HorizontalLayoutGroup HorizontalGroup = null;
		private VerticalLayoutGroup VerticalGroup = null;

		// ノード1つ分の移動量 (ノードの大きさ + 間隔)
		private float NodeStep;

		// スワイプの開始位置と、その時のスクロール位置
		private Vector2 StartSwipePos;
		private Vector2 NowNodeObjPos;

		private bool TouchStartFlag = false;

		// スワイプと判定する移動量
		private float Buffer;

		// 移動中
		private bool MoveFlag = false;

		private bool active = false;

		public Camera CanvasCamera;

		// 移動前のノード番号
		public int TheLastNodeCount = 0;

		// 今のノード番号 (0から)
		public int NodeCount = 0;

		// 最後のノード番号 (ノード数 - 1)
		public int NodeMaxCount;

		// ノードの大きさに対するスワイプ判定の割合
		public float SwipeBuffer = 0.3f;

		// ノードを移動させるボタン
		public Button NextBt = null;
		public Button PrevBt = null;

		// 1ノードの移動時間
		public float ScrollTime = 0.25f;

		// ページ送り音
		public AudioClip PagerSe;

		// 移動が終わった時にFuncNameを送るObject
		public GameObject MessageObj = null;
		public string FuncName;

		// ノードのリスト (子の並び順)
		public List<GameObject> NodeList;

		// ページ番号
		public GameObject NomberSpace = null;
		public GameObject NomberPrefab = null;
		public int PagerMaxCount = 5;
		public List<PagerParam> NomberList;
		private List<Button> NomberBtList;
		private RectTransform GridRect = null;
		private GridLayoutGroup GridGroup = null;
		private int CellSize = 0;
		private float PagerPos = 0;

		// 名場面リスト: ノードに並べる場面IDと、その数
		public List<int> SceneList;
		public int NodeContentMaxCount;

		/// <summary>
		/// アクティブプロパティ: only an active scroll takes swipes.
		/// </summary>
		public bool Active
		{
			get { return this.active; }
			set { this.active = value; }
		}

		private void Start()
		{
			InitScroll();
		}

		/// <summary>
		/// スクロールの初期化: lists the nodes, places the strip on NodeCount and sets the arrows.
		/// </summary>
		public void InitScroll()
		{
			// The parent is the hit area; a name of its own picks it out among other scrollers
			// that carry the same tag.
			this.transform.parent.name = SCROLL_CONTENT_TAG + UnityEngine.Random.Range(1, 1000);
			this.transform.parent.tag = SCROLL_CONTENT_TAG;

			ThisRect = this.GetComponent<RectTransform>();
			HorizontalGroup = this.GetComponent<HorizontalLayoutGroup>();
			VerticalGroup = this.GetComponent<VerticalLayoutGroup>();

			SetNode();

			// Every node is taken to be the size of the first.
			LayoutElement nodeLayout = NodeList[0].GetComponent<LayoutElement>();
			if (HorizontalGroup != null)
			{
				NodeStep = nodeLayout.preferredWidth + HorizontalGroup.spacing;
				Buffer = nodeLayout.preferredWidth * SwipeBuffer;
			}
			else if (VerticalGroup != null)
			{
				NodeStep = nodeLayout.preferredHeight + VerticalGroup.spacing;
				Buffer = nodeLayout.preferredHeight * SwipeBuffer;
			}

			SetPosition(NodePosition(NodeCount));
			TheLastNodeCount = NodeCount;
			MoveFlag = false;
			TouchStartFlag = false;
			BtUnLock();

			active = true;
		}

		/// <summary>
		/// ノードのリストを子の並び順で作り直す
		/// </summary>
		public void SetNode()
		{
			NodeList = new List<GameObject>();
			foreach (Transform child in this.transform)
			{
				NodeList.Add(child.gameObject);
			}
		}

		/// <summary>
		/// 名場面リストの初期化: SceneList's first NodeContentMaxCount scenes are laid out on the
		/// nodes, as many on each as the first node has contents, each content named by its scene
		/// id. Nodes are copied from the first one as needed, and contents left over on the last
		/// node are removed.
		/// </summary>
		public void InitScrollScene()
		{
			Transform template = this.transform.GetChild(0);
			int contentCount = template.childCount;
			int nodeCount = (NodeContentMaxCount + contentCount - 1) / contentCount;

			while (this.transform.childCount < nodeCount)
			{
				GameObject node = Instantiate(template.gameObject);
				node.transform.SetParent(this.transform, false);
			}
			while (this.transform.childCount > nodeCount)
			{
				DestroyImmediate(this.transform.GetChild(this.transform.childCount - 1).gameObject);
			}

			for (int i = 0; i < nodeCount; i++)
			{
				Transform node = this.transform.GetChild(i);
				for (int j = contentCount - 1; j >= 0; j--)
				{
					int index = i * contentCount + j;
					if (index < NodeContentMaxCount)
					{
						node.GetChild(j).name = SceneList[index].ToString();
					}
					else
					{
						DestroyImmediate(node.GetChild(j).gameObject);
					}
				}
			}

			NodeCount = 0;
			NodeMaxCount = nodeCount - 1;
			InitScroll();
		}

		private void Update()
		{
			// 全体タッチが可能となった時
			if (!active || MoveFlag || Input.touchCount == 0)
			{
				return;
			}

			// Only the first touch is read.
			Touch touch = Input.GetTouch(0);

			if (touch.phase == TouchPhase.Began)
			{
				if (IsScrollContentHit(touch.position))
				{
					StartSwipePos = touch.position;
					NowNodeObjPos = ThisRect.anchoredPosition;
					TouchStartFlag = true;
				}
			}
			else if (touch.phase == TouchPhase.Moved && TouchStartFlag)
			{
				// The strip follows the finger, but not past the first or the last node.
				float pos = Axis(NowNodeObjPos) + SwipeDistance(touch.position);
				float first = NodePosition(0);
				float last = NodePosition(NodeMaxCount);
				SetPosition(System.Math.Clamp(pos, System.Math.Min(first, last), System.Math.Max(first, last)));
			}
			else if (touch.phase == TouchPhase.Ended && TouchStartFlag)
			{
				TouchStartFlag = false;
				float distance = SwipeDistance(touch.position);

				// Moving the strip toward the next node's place shows the next node.
				bool toNext = (NodePosition(1) - NodePosition(0)) * distance > 0;
				if (Mathf.Abs(distance) > Buffer && toNext && NodeCount < NodeMaxCount)
				{
					NextMove();
				}
				else if (Mathf.Abs(distance) > Buffer && !toNext && NodeCount > 0)
				{
					PrevMove();
				}
				else
				{
					// Too short a swipe goes back to the node it started on.
					Tween(Axis(ThisRect.anchoredPosition), NodePosition(NodeCount));
				}
			}
		}

		/// <summary>
		/// Whether the touch falls on this scroller's hit area and nothing is drawn over it there.
		/// </summary>
		private bool IsScrollContentHit(Vector2 touchPosition)
		{
			var pointer = new PointerEventData(EventSystem.current);
			pointer.position = touchPosition;
			var raycastResults = new List<RaycastResult>();
			EventSystem.current.RaycastAll(pointer, raycastResults);

			int contentSortingOrder = 0;
			bool find = false;
			foreach (var hit in raycastResults)
			{
				if (hit.gameObject.tag == SCROLL_CONTENT_TAG && hit.gameObject.name == this.transform.parent.name)
				{
					contentSortingOrder = hit.sortingOrder;
					find = true;
				}
			}
			if (!find)
			{
				return false;
			}

			foreach (var hit in raycastResults)
			{
				if (contentSortingOrder < hit.sortingOrder)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 次のノードに移動 (the Next button's event)
		/// </summary>
		public void NextMove()
		{
			if (MoveFlag || NodeCount >= NodeMaxCount)
			{
				return;
			}
			NodeCount++;
			if (NomberList != null)
			{
				ChengeNumber();
			}
			MoveToNodeCount();
		}

		/// <summary>
		/// 前のノードに移動 (the Prev button's event)
		/// </summary>
		public void PrevMove()
		{
			if (MoveFlag || NodeCount <= 0)
			{
				return;
			}
			NodeCount--;
			if (NomberList != null)
			{
				ChengeNumber();
			}
			MoveToNodeCount();
		}

		/// <summary>
		/// ページャーのオブジェクト移動: PagerParam has already set NodeCount and switched the
		/// numbers.
		/// </summary>
		public void NumberMove()
		{
			SetNumberPosition();
			MoveToNodeCount();
		}

		/// <summary>
		/// Moves the strip to NodeCount, with the page-turn sound when the scroll has one.
		/// </summary>
		private void MoveToNodeCount()
		{
			if (PagerSe != null)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(PagerSe);
			}
			Tween(Axis(ThisRect.anchoredPosition), NodePosition(NodeCount));
		}

		/// <summary>
		/// スクロールトゥイーン: complete runs when it ends.
		/// </summary>
		private void Tween(float from, float to)
		{
			MoveFlag = true;
			BtLock();
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", from,
				"to", to,
				"time", ScrollTime,
				"onupdate", "ScrollMoveStart",
				"oncomplete", "complete",
				"oncompletetarget", this.gameObject
				));
		}

		private void ScrollMoveStart(float value)
		{
			SetPosition(value);
		}

		/// <summary>
		/// 動き終了時
		/// </summary>
		private void complete()
		{
			MoveFlag = false;
			BtUnLock();

			// FuncName is sent only when the node has changed.
			if (MessageObj != null && NodeCount != TheLastNodeCount)
			{
				MessageObj.SendMessage(FuncName);
			}

			TheLastNodeCount = NodeCount;
		}

		/// <summary>
		/// The strip's position that shows node no. Nodes lie toward +x from a right pivot or +y
		/// from a top pivot, and toward -x or -y otherwise.
		/// </summary>
		private float NodePosition(int no)
		{
			float pivot = (HorizontalGroup != null) ? ThisRect.pivot.x : ThisRect.pivot.y;
			return (pivot == 1 ? 1 : -1) * NodeStep * no;
		}

		private float Axis(Vector2 pos)
		{
			return (HorizontalGroup != null) ? pos.x : pos.y;
		}

		private void SetPosition(float value)
		{
			if (HorizontalGroup != null)
			{
				ThisRect.anchoredPosition = new Vector2(value, 0);
			}
			else if (VerticalGroup != null)
			{
				ThisRect.anchoredPosition = new Vector2(0, value);
			}
		}

		/// <summary>
		/// How far the finger has moved since the swipe began, along the scroll, in the strip's
		/// units (the screen fraction times one node step).
		/// </summary>
		private float SwipeDistance(Vector2 touchPosition)
		{
			Vector2 moved = touchPosition - StartSwipePos;
			if (HorizontalGroup != null)
			{
				return moved.x / Screen.width * NodeStep;
			}
			return moved.y / Screen.height * NodeStep;
		}

		/// <summary>
		/// 移動中はボタンを使えないようにする
		/// </summary>
		private void BtLock()
		{
			if (NextBt != null && PrevBt != null)
			{
				NextBt.enabled = false;
				PrevBt.enabled = false;
			}
			if (NomberBtList != null)
			{
				foreach (var bt in NomberBtList)
				{
					bt.enabled = false;
				}
			}
		}

		/// <summary>
		/// ボタンのロック解除: Next cannot be pressed on the last node nor Prev on the first.
		/// </summary>
		private void BtUnLock()
		{
			if (NextBt != null && PrevBt != null)
			{
				NextBt.enabled = true;
				NextBt.interactable = NodeCount < NodeMaxCount;
				PrevBt.enabled = true;
				PrevBt.interactable = NodeCount > 0;
			}
			if (NomberBtList != null)
			{
				foreach (var bt in NomberBtList)
				{
					bt.enabled = true;
				}
			}
		}

		/// <summary>
		/// ページャー用の準備: one page number (from 1) for each node, under NomberSpace, of which
		/// PagerMaxCount are shown at a time.
		/// </summary>
		public void PagerSetting()
		{
			GridRect = NomberSpace.GetComponent<RectTransform>();
			GridGroup = NomberSpace.GetComponent<GridLayoutGroup>();
			CellSize = (int)(GridGroup.cellSize.x + GridGroup.spacing.x);
			GridRect.sizeDelta = new Vector2(CellSize * System.Math.Max(PagerMaxCount, NodeMaxCount + 1), GridGroup.cellSize.y);
			NomberSpace.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(CellSize * PagerMaxCount, GridGroup.cellSize.y);

			NomberList = new List<PagerParam>();
			NomberBtList = new List<Button>();

			for (int i = 0; i <= NodeMaxCount; i++)
			{
				GameObject obj = Instantiate(NomberPrefab);
				obj.transform.SetParent(NomberSpace.transform, false);
				// PagerParam reads the page from the object's name.
				obj.name = (i + 1).ToString();
				var param = obj.GetComponent<PagerParam>();
				param.customScroll = this;
				param.SetNumber(obj.name);
				param.ActiveChenge(NodeCount == i);
				NomberList.Add(param);

				var bt = obj.GetComponent<Button>();
				bt.onClick.AddListener(param.SetEvent);
				NomberBtList.Add(bt);
			}

			SetNumberPosition();
		}

		/// <summary>
		/// 選ばれているページ番号を変える
		/// </summary>
		private void ChengeNumber()
		{
			NomberList[TheLastNodeCount].ActiveChenge(false);
			NomberList[NodeCount].ActiveChenge(true);
			SetNumberPosition();
		}

		/// <summary>
		/// ページ番号の表示位置: the selected number is kept in the middle of the PagerMaxCount
		/// shown, except near either end.
		/// </summary>
		private void SetNumberPosition()
		{
			int first = NodeCount - PagerMaxCount / 2;
			first = System.Math.Min(first, NodeMaxCount + 1 - PagerMaxCount);
			first = System.Math.Max(first, 0);
			PagerPos = -(CellSize * first);
			GridRect.anchoredPosition = new Vector2(PagerPos, 0);
		}
	}
}
