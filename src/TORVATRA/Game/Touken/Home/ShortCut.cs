/*
 * Drives a press-and-flick shortcut. A press held over any UI element for 190 ms opens a cursor
 * and a navigator character at the press point. Dragging picks up, down, left or right, and
 * releasing plays that direction's particles and fades to QuestTop, QuestSelect, Repair or
 * Formation. OnEnable creates the canvas and particle objects once and subscribes three per-frame
 * streams, which CanOpen and CanClose gate as the menu goes from idle to open to closed. Update
 * records where the press began so ShowOjiichan can drop a press that drifted. Picking a direction
 * or disabling the component disposes the streams.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using TORVATRA.Game.Touken.Common;
using System.Collections.Generic;
using TORVATRA.Game.Touken;

using UniRx;
using UniLinq;

namespace TORVATRA.Game.Touken.Home
{
	public class ShortCut : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// Offset in ScreenSpaceCamera world units that an axis must exceed to count as a
		/// direction.
		/// </summary>
		private const float SwipeThreshold = 15f;
		public bool CanOpen = true;
		public bool CanObserve = true;
		public bool CanClose;
		public float WaitEnableUIViewTime = 0.9f;

		//閉じるかどうか判断用の変数
		Vector3 FirstCursorPos;//押し始め
		Vector3 SwipeCursorPos;//変更後

		//アニメーションするものたち
		[SerializeField]
		GameObject ShortcutPrefab;		//ショートカットUIの元
		[SerializeField]
		GameObject NaviPrefab;		//おじいちゃんUIの元
		[SerializeField]
		GameObject ScreenCanvas;	//ショートカットUIを置くキャンバス
		GameObject shortcutParent;
		GameObject shortcutChild;
		GameObject navi;		
		GameObject navichild;

		//どこにスワイプしたかを判別する用の変数たち
		int FinishNum;							//終了時の場所

		//ここからパーティクル用変数
		Vector3 FirstTouchStreampos;			//ショートカットUIが出たときの場所(エラー時に閉じる用)
		[SerializeField]
		Camera ScreenSpaceCamera;
		//出現場所を決める用の変数
		GameObject SakuraParticles;						//親にするgameObjectを保持する変数
		public GameObject TopParticlePrefab;
		public GameObject UnderParticlePrefab;
		public GameObject LeftParticlePrefab;
		public GameObject RightParticlePrefab;
		GameObject top;
		GameObject under;
		GameObject left;
		GameObject right;

		// 解除する購読はここ
		IDisposable Click;
		IDisposable MouseButtonUp;
		IDisposable SwipeStream;
		/// <summary>
		/// Set from outside to hide the cursor in the next Update.
		/// </summary>
		public bool inActiveFlag = false;

		[SerializeField]
		GameObject VoiceManager;

		#region "OjiichanFlickUp"
		// 毎フレーム読み込み
		void Update()
		{
			//最初にマウスが触れていた場合は殴る用の変数に値を格納
			if (Input.GetMouseButtonDown(0))
			{
				// Press start in screen pixels, checked when the hold fires.
				FirstTouchStreampos = Input.mousePosition;
			}
			if (inActiveFlag)
			{
				inActiveFlag = false;
				shortcutChild.SetActive(false);
			}
		}
		#endregion

		#region "OjiichanFlickSub"	
		void OnDestroy()
		{
			// 不要になったタイミングで購読を解除する！
			DisposeAllEvents();
		}

		void OnDisable()
		{
			// OnEnable subscribes fresh streams each time, so they are released here to keep them
			// from stacking.
			DisposeAllEvents();
		}

		void OnEnable()
		{
			// A finished flick leaves CanOpen false, and enabling again reopens it.
			CanOpen = true;

			//おじいちゃんUIをキャンバスの子にして生成→消すときにも便利
			if (navi == null)
			{
				navi = InstantiatePrefabToCanvas(NaviPrefab);
			}
			navi.SetActive(false);
			navichild = navi.transform.FindChild("Don'tDisableContents").gameObject;
			navi.SetActive(false);
			//ショートカットUIをキャンバスの子にして生成→消すときにも便利
			if (shortcutParent == null)
			{
				shortcutParent = InstantiatePrefabToCanvas(ShortcutPrefab);
			}
			shortcutChild = shortcutParent.transform.FindChild("ShortcutCursor").gameObject;
			shortcutChild.SetActive(false);

			//ここからパーティクルOPENING
			//パーティクルようのオブジェクトを生成
			if (SakuraParticles == null)
			{
				// Parent of the four direction particle objects, each created once and kept
				// inactive until its direction is chosen.
				SakuraParticles = new GameObject("SakuraParticles");
			}
			if (under == null)
			{
				under = GameObject.Instantiate(UnderParticlePrefab) as GameObject;
			}
			under.SetActive(false);

			//全部くっつける先を決める
			under.transform.SetParent(SakuraParticles.transform);
			if (top == null)
			{
				top = GameObject.Instantiate(TopParticlePrefab) as GameObject;
			}
			top.SetActive(false);
			top.transform.SetParent(SakuraParticles.transform);
			if (left == null)
			{
				left = GameObject.Instantiate(LeftParticlePrefab) as GameObject;
			}
			left.SetActive(false);
			left.transform.SetParent(SakuraParticles.transform);
			if (right == null)
			{
				right = GameObject.Instantiate(RightParticlePrefab) as GameObject;
			}
			right.SetActive(false);
			right.transform.SetParent(SakuraParticles.transform);
			//ここからパーティクルCLOSE

			// UI上でマウスが押されたまま190ms経過したら
			Click = (Observable.EveryUpdate()
				.Where(_ => CanOpen == true)
				.Select(_ => Input.GetMouseButton(0) && _IsUGUIHit())
				.DistinctUntilChanged()
				.Throttle(TimeSpan.FromMilliseconds(190))
				.Where(x => x == true)
				.Where(_ => gameObject.GetComponent<Animator>().GetBool("Default") == true))
				.Subscribe(x =>
			{
				ShowOjiichan(Input.mousePosition);
			});
			//マウスが離されたら
			MouseButtonUp = (Observable.EveryUpdate()
				.Where(_ => CanClose == true)
				.Select(_ => Input.GetMouseButtonUp(0))
				.Where(flag => flag == true)
				.Where(_ => gameObject.GetComponent<Animator>().GetBool("Default") == true))
				.Subscribe(x =>
			{
				ChangeAnime();
			});

			//スワイプ中ならSubscribe(スワイプしたらわかるようにするため)
			SwipeStream = (Observable.EveryUpdate()
				.Where(_ => CanOpen == false)
				.Select(_ => Input.mousePosition)
				.Where(_ => ScreenSpaceCamera != null)
				.Where(_ => gameObject.GetComponent<Animator>().GetBool("Default") == true))
				.Subscribe(x =>
			{
				SetSwipeCursorPos(ScreenSpaceCamera.ScreenToWorldPoint(Input.mousePosition));
			});

			UIViewManager.ViewChangeDestroyList.Add(navi);
			UIViewManager.ViewChangeDestroyList.Add(shortcutParent);
		}

		//マウス位置にuGUIがあるかどうか
		static bool _IsUGUIHit()
		{
			// True if any raycaster hits anything under the pointer, so any uGUI element counts,
			// not just this object.
			PointerEventData pointer = new PointerEventData(EventSystem.current);
			pointer.position = Input.mousePosition;
			List<RaycastResult> results = new List<RaycastResult>();
			EventSystem.current.RaycastAll(pointer, results);
			return results.Count > 0;
		}

		//プレハブとして作られているGameObjecをScreenCanvasの子として生成する
		GameObject InstantiatePrefabToCanvas(GameObject prefab)
		{
			// SetParent keeps world position by default, so scale and anchored position are saved
			// and restored to keep the prefab's layout on the canvas.
			GameObject obj = GameObject.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
			Vector3 scale = obj.transform.localScale;
			Vector2 anchoredPosition = obj.GetComponent<RectTransform>().anchoredPosition;
			obj.transform.SetParent(ScreenCanvas.transform);
			obj.transform.localScale = scale;
			obj.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;

			return obj;
		}

		void SetSwipeCursorPos(Vector3 pos)
		{
			// Indexed like FinishNum and the Animator's Direction: 0 none, 1 up, 2 down, 3 left, 4
			// right. Up and right hold positive offsets, down and left negative ones.
			float[] PosList =
			{
				0,//無
				0,//上
				0,//下
				0,//左
				0 //右
			};
			Vector3 Kari = pos - FirstCursorPos;
			if (Kari.y > SwipeThreshold)
			{
				PosList[1] = Kari.y;
			}
			if (Kari.y < -SwipeThreshold)
			{
				PosList[2] = Kari.y;
			}
			if (Kari.x < -SwipeThreshold)
			{
				PosList[3] = Kari.x;
			}
			if (Kari.x > SwipeThreshold)
			{
				PosList[4] = Kari.x;
			}
			if (Kari.y < SwipeThreshold &&
				Kari.y > -SwipeThreshold &&
				Kari.x < SwipeThreshold &&
				Kari.x > -SwipeThreshold)
			{
				FinishNum = 0;
			}

			// The largest magnitude wins: offset (-40, 25) gives min -40 and max 25, and 40 > 25
			// picks index 3, left. A tie goes to the positive side, and all zero gives 0.
			var min = PosList.Min();
			var max = PosList.Max();

			if (Mathf.Abs(min) > max)
			{
				var result =
				 (from item in PosList.Select((item, index) => new { Value = item, Index = index })
				  where item.Value == min select item.Index);
				FinishNum = result.First();
			}
			else
			{
				var result =
				 (from item in PosList.Select((item, index) => new { Value = item, Index = index })
				  where item.Value == max select item.Index);
				FinishNum = result.First();
			}

			// FinishNum always updates, but the navigator animation follows it only while the menu
			// is open.
			if (CanClose)
			{
				switch (FinishNum)
				{
					case 0://無
						navi.GetComponent<Animator>().SetInteger("Direction", 0);
						break;
					case 1://上
						navi.GetComponent<Animator>().SetInteger("Direction", 1);
						break;
					case 2://下
						navi.GetComponent<Animator>().SetInteger("Direction", 2);
						break;
					case 3://左
						navi.GetComponent<Animator>().SetInteger("Direction", 3);
						break;
					case 4://右
						navi.GetComponent<Animator>().SetInteger("Direction", 4);
						break;
				}
			}
		}

		void ShowOjiichan(Vector3 pos)
		{
			// 一部の GameObject に永続的に付けているため、
			// 他のシーンで GetComponent<>() したときにこの Component に引っかかることがある
			if (!this.GetComponent<ShortCut>().enabled) return;

			//処理が遅れることがあるので初っ端で殴る
			CanOpen = false;
			//範囲内ならば
			CanClose = true;
			//一回目に調査した場所と比べて20以内であったら続行、以上ならばCanOpenを有効に
			Vector3 FirstVector = FirstTouchStreampos - Input.mousePosition;
			// If the press moved 20 pixels or more on either axis before the hold fired, CanOpen
			// and CanClose are reset, nothing is shown and a new press can open the menu.
			if (Mathf.Abs(FirstVector.x) < 20 && Mathf.Abs(FirstVector.y) < 20)
			{
				//おじいちゃんUIを出す準備
				navi.gameObject.SetActive(true);

				//ここから最初に押された判定.渡された場所を保存する用
				FirstCursorPos = ScreenSpaceCamera.ScreenToWorldPoint(pos);
				//ここから自分のいる場所にショートカッコUIeが出てくる
				Vector3 KariCursorPos = FirstCursorPos;
				KariCursorPos = new Vector3(KariCursorPos.x, KariCursorPos.y, 0.0f);
				shortcutParent.transform.position = KariCursorPos;
				shortcutChild.SetActive(true);
			}
			else
			{
				CanOpen = true;
				CanClose = false;
			}
		}

		void ChangeAnime()
		{
			//もし終了判定が出ていたら
			if (CanClose)
			{
				// 購読が解除された後に 入ってくるかもしれないので弾いておく！!
				CanClose = false;

				//どこで終わったかによって動くパーティクルや、遷移先が変わる。
				switch (FinishNum)
				{
					// No direction: hide the cursor and navigator, allow opening again, and change
					// no view.
					case 0://無
						//ショートカットUIにCloseするように伝える
						shortcutChild.GetComponent<Animator>().SetInteger("Direction", 0);
						//ショートカットUIをinactiveにする
						shortcutChild.SetActive(false);
						//おじいちゃんのUIに終了判定を伝え
						navi.GetComponent<Animator>().SetInteger("Direction", 0);
						//Don'tDisableContents以外を全部非アクティブにして
						foreach (Transform child in navi.transform)
						{
							if (child.name != navichild.name)
							{
								child.gameObject.SetActive(false);
							}
						}
						//おじいちゃんUI非アクティブに
						navi.gameObject.SetActive(false);
						CanOpen = true;
						break;
					case 1://上
						shortcutChild.GetComponent<Animator>().SetInteger("Direction", 1);
						// Particles appear 80 world units from the press point toward the chosen
						// side.
						top.transform.position = FirstCursorPos + new Vector3(0, 80.0f, 0.0f);
						top.SetActive(true);
						// DoFadeOut's index is one less than FinishNum: 0 up, 1 down, 2 left, 3
						// right.
						DoFadeOut(0);
						break;
					case 2://下
						shortcutChild.GetComponent<Animator>().SetInteger("Direction", 2);
						under.transform.position = FirstCursorPos + new Vector3(0, -80.0f, 0.0f);
						under.SetActive(true);
						DoFadeOut(1);
						break;
					case 3://左
						shortcutChild.GetComponent<Animator>().SetInteger("Direction", 3);
						left.transform.position = FirstCursorPos + new Vector3(-80.0f, 0.0f, 0.0f);
						left.SetActive(true);
						DoFadeOut(2);
						break;
					case 4://右
						shortcutChild.GetComponent<Animator>().SetInteger("Direction", 4);
						right.transform.position = FirstCursorPos + new Vector3(80.0f, 0.0f, 0.0f);
						right.SetActive(true);
						DoFadeOut(3);
						break;
					default:
						break;
				}
			}
		}
		#endregion

		/// <summary>
		/// Subscribe し続けている処理を全終了する。
		/// </summary>
		public void DisposeAllEvents()
		{
			if (Click != null) Click.Dispose();
			if (MouseButtonUp != null) MouseButtonUp.Dispose();
			if (SwipeStream != null) SwipeStream.Dispose();
		}

		#region "ImgFadeOutFunc"
		private void DoFadeOut(int switcher)
		{
			// Releasing the streams first stops further presses and releases from being handled
			// during the fade.
			DisposeAllEvents();
			switch (switcher)
			{
				case 0:
					SingletonMonoBehaviour<ConfSallyManager>.Instance.SallyData.IsPrev = true;
					StartCoroutine(WaitAndEnableUIView("QuestTop", WaitEnableUIViewTime));
					break;
				case 1:
					StartCoroutine(WaitAndEnableUIView("QuestSelect", WaitEnableUIViewTime));
					break;
				case 2:
					StartCoroutine(WaitAndEnableUIView("Repair", WaitEnableUIViewTime));
					break;
				case 3:
					StartCoroutine(WaitAndEnableUIView("Formation", WaitEnableUIViewTime));
					break;
				default:
					break;
			}
		}
		private IEnumerator WaitAndEnableUIView(string sceneName, float time)
		{
			// Fades out at once, waits WaitEnableUIViewTime seconds (0.9 unless set in the
			// Inspector), then sets MainFlag and enables the view.
			SingletonMonoBehaviour<SceneManager>.Instance.FadeOut(null, "FadeFlag");
			yield return new WaitForSeconds(time);
			SingletonMonoBehaviour<SceneManager>.Instance.MainFlag = true;
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView(sceneName, true);
		}
		#endregion

		//ショートカットUIを非アクティブにする
		public void setfalse()
		{
			// Hides the cursor at once, as Update does for inActiveFlag.
			shortcutChild.SetActive(false);
		}
	}
}
