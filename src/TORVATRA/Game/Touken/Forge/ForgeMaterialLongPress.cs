/*
 * Turns a press on a step button into mOnPointerClick calls: one after a 250 ms hold, then one
 * every 200 ms until release or exit. A short tap fires once on click, and the click that ends a
 * repeat is swallowed.
 */
using TORVATRA.Game.Touken.Common;
using System.Diagnostics;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace TORVATRA.Game.Touken.Forge
{

public class ForgeMaterialLongPress : TORVATRAMonoBehaviour, IEventSystemHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
 private delegate void UPDATE_FUNC();

 private const int UPDATE_RNO_STAY_ = 0;

 private const int UPDATE_RNO_WAIT_ = 1;

 private const int UPDATE_RNO_LONG_PRESS_ = 2;

 private const int TIME_LONG_PRESS_WAIT_ = 250;

 private const int TIME_LONG_PRESS_ACT_ = 200;

 private Stopwatch mStopWatch = new Stopwatch();

 private int mRNo;

 public UnityEvent mOnPointerClick = new UnityEvent();

 private void OnEnable()
 {
  mRNo = 0;
 }

 private void Update()
 {
  UPDATE_FUNC[] array = new UPDATE_FUNC[3] { UpdateStay, UpdateWait, UpdateLongPress };
  array[mRNo]();
 }

 private void UpdateStay()
 {
 }

 private void UpdateWait()
 {
  // After 250 ms, fires once, restarts timing and switches to repeating.
  if (!(mStopWatch.Elapsed.TotalMilliseconds < 250.0))
  {
   mOnPointerClick.Invoke();
   mStopWatch.Reset();
   mStopWatch.Start();
   mRNo = 2;
  }
 }

 private void UpdateLongPress()
 {
  if (!(mStopWatch.Elapsed.TotalMilliseconds < 200.0))
  {
   mStopWatch.Reset();
   mStopWatch.Start();
   mOnPointerClick.Invoke();
  }
 }

 public void OnPointerDown(PointerEventData _eventData)
 {
  mStopWatch.Start();
  mRNo = 1;
 }

 public void OnPointerUp(PointerEventData _eventData)
 {
  // Stopping the watch without changing state halts the repeats; OnPointerClick clears the state
  // afterwards.
  mStopWatch.Reset();
 }

 public void OnPointerClick(PointerEventData _eventData)
 {
  if (mRNo == 2)
  {
   mRNo = 0;
  }
  else
  {
   mOnPointerClick.Invoke();
   mRNo = 0;
  }
 }

 public void OnPointerExit(PointerEventData _eventData)
 {
  // Leaving the button cancels any pending or running repeat.
  if (mRNo != 0)
  {
   mStopWatch.Reset();
   mRNo = 0;
  }
 }
}
}
