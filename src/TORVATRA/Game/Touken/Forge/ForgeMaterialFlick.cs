/*
 * Decides when pressing a material digit opens the touch-and-flick circle. OnPointerDown_ points
 * the circle at the pressed digit text, its material and its place, then Update runs the handler
 * chosen by mRNo. The circle opens after a 250 ms hold without moving 30 units, or once the
 * pointer moves 50 units from the start; releasing first cancels.
 */
using TORVATRA.Game.Touken.Common;
using System.Diagnostics;
using UnityEngine;

namespace TORVATRA.Game.Touken.Forge
{

public class ForgeMaterialFlick : TORVATRAMonoBehaviour
{
 private delegate void UPDATE_FUNC();

 private const int UPDATE_RNO_STAY_ = 0;

 private const int UPDATE_RNO_START_CHK_ = 1;

 private const int UPDATE_RNO_OUT_OF_RANGE_ = 2;

 private const int TIME_FLICK_CHK_ = 250;

 private const float DIST_CHK_END_ = 30f;

 private const float DIST_OUT_OF_RANGE_ = 50f;

 public Camera mCameraSpaceCanvasCamera;

 public ForgeTouchAndFlickCircle mForgeFlick;

 private Stopwatch mStopWatch = new Stopwatch();

 private Vector2 mStartPos;

 private int mRNo;

 /// <summary>
 /// Handler index: 0 is idle, 1 checks a fresh press, 2 waits for a longer drag.
 /// </summary>
 private void Update()
 {
  UPDATE_FUNC[] array = new UPDATE_FUNC[3] { UpdateStay, UpdateStartCheck, UpdateOutOfRange };
  array[mRNo]();
 }

 private void UpdateStay()
 {
 }

 private void UpdateStartCheck()
 {
  Vector3 mousePosition = Input.mousePosition;
  // Positions are compared in the canvas camera's world space, so 30 and 50 are world units, not
  // pixels.
  Vector2 endPos = mCameraSpaceCanvasCamera.ScreenToWorldPoint(mousePosition);
  if (Vector2.Distance(mStartPos, endPos) >= 30f)
  {
   // A move of 30 or more abandons the hold timer, leaving only the 50-unit drag to open the
   // circle; that check runs at once.
   mStopWatch.Reset();
   mRNo = 2;
   UpdateOutOfRange();
   return;
  }
  if (mStopWatch.Elapsed.TotalMilliseconds >= 250.0)
  {
   mForgeFlick.StartFlickAction();
   mForgeFlick.gameObject.SetActive(value: true);
   mRNo = 0;
  }
 }

 private void UpdateOutOfRange()
 {
  Vector3 mousePosition = Input.mousePosition;
  Vector2 endPos = mCameraSpaceCanvasCamera.ScreenToWorldPoint(mousePosition);
  if (!(Vector2.Distance(mStartPos, endPos) < 50f))
  {
   mForgeFlick.StartFlickAction();
   mForgeFlick.gameObject.SetActive(value: true);
   mRNo = 0;
  }
 }

 /// <summary>
 /// Sets up the circle before it opens; pos needs a Text and a ForgeMaterialNumBtn among its
 /// parents.
 /// </summary>
 public void OnPointerDown_(GameObject pos)
 {
  GetComponent<ForgeMaterial>().mTouchAndFlickCircle.GetComponent<ForgeTouchAndFlickCircle>().mMoveCircle.transform.position = pos.transform.position;
  GetComponent<ForgeMaterial>().mTouchAndFlickCircle.GetComponent<ForgeTouchAndFlickCircle>().mMaterialNum = pos.GetComponent<UnityEngine.UI.Text>();
  GetComponent<ForgeMaterial>().mTouchAndFlickCircle.GetComponent<ForgeTouchAndFlickCircle>().mType = (int)pos.GetComponentInParent<ForgeMaterialNumBtn>().mType;
  GetComponent<ForgeMaterial>().mTouchAndFlickCircle.GetComponent<ForgeTouchAndFlickCircle>().mDig = (int)pos.GetComponentInParent<ForgeMaterialNumBtn>().mDig;
  mStopWatch.Start();
  mStartPos = mCameraSpaceCanvasCamera.ScreenToWorldPoint(Input.mousePosition);
  mRNo = 1;
 }

 public void OnPointerUp_()
 {
  // Reset also stops the watch, so the next press times from zero.
  mStopWatch.Reset();
  mRNo = 0;
 }
}
}
