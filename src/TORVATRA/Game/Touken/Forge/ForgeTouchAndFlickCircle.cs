/*
 * Implements a circular 0 to 9 digit picker for one material digit, chosen by mType and mDig in
 * ForgeMaterial. OnEnable greys out digits outside that digit's minimum and maximum, as well as
 * the current value. Update then runs either tap mode, set by StartBtnAction, or drag mode, set by
 * StartFlickAction. Both modes turn the pointer's angle around mMoveCircle into a digit, and the
 * picker hides itself when it closes.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Forge
{
	public class ForgeTouchAndFlickCircle : TORVATRAMonoBehaviour
	{
		private delegate void UPDATE_FUNC();
		
	    private const int UPDATE_RNO_STAY_   = 0;
	    private const int UPDATE_RNO_BTN_    = 1;
		private const int UPDATE_RNO_FLICK_  = 2;		
	
		/// <summary>
		/// The ten digits each take a 36 degree slice of the full circle.
		/// </summary>
		private const int DEG_CIRCLE_ONE_ = 36;

		public Camera mCameraSpaceCanvasCamera;

		public ForgeMaterial mForgeMaterial;

		public Text mMaterialNum;

		public GameObject mMoveCircle;

		public GameObject[] mSelectOn;
		public GameObject[] mSelectOff;
	
		// タイプ
		public int mType;
		// 桁
		public int mDig;
		
		private int mSelectNum;
		
		private int mOldSelectNum;
		
		private int mRNo;
		
		void OnEnable()
		{
			for(int i=0; i<mSelectOn.Length; i++)
			{
				mSelectOn[i].SetActive(false);
				// A digit is greyed out when it is above the maximum, below the minimum, or equal
				// to the current value.
				mSelectOff[i].SetActive(i > mForgeMaterial.mDigMaterialNumMax[mType, mDig] || i < mForgeMaterial.mDigMaterialNumMin[mType, mDig]
										|| mForgeMaterial.mDigMaterialNum[mType, mDig] == i);
			}
			// The value shown again in drag mode when the pointer rests on a greyed-out digit or
			// over FrontUi.
			mOldSelectNum = mForgeMaterial.mDigMaterialNum[mType, mDig];
		}

		private void Update()
		{
			UPDATE_FUNC[] FuncList = {
				UpdateStay,
				UpdateBtn,
				UpdateFlick,
			} ;
	
			FuncList[ mRNo ]() ;
		}

		private void UpdateStay()
		{
		}
		
		private void UpdateBtn()
		{
			// 押したとき
			if(Input.GetMouseButtonDown(0))
			{
				
				Vector2 position = mCameraSpaceCanvasCamera.ScreenToWorldPoint(Input.mousePosition);
				
				Collider2D hit = Physics2D.OverlapPoint(position, 1 << LayerMask.NameToLayer("UI"));

				Collider2D frontHit = Physics2D.OverlapPoint(position, 1 << LayerMask.NameToLayer("FrontUi"));

				// A digit is chosen only when the pointer is on the UI layer and not covered by
				// FrontUi; any other press closes the picker.
				if(hit && !frontHit)
				{
					// Adding 180 puts the angle in the range 0 to 360; for example, a pointer
					// directly above the centre gives 90 + 180 = 270, which is slice 7, so arry
					// gives digit 0.
					float angle = Mathf.Atan2(position.y-mMoveCircle.transform.position.y, position.x-mMoveCircle.transform.position.x) * 180 / Mathf.PI + 180;
					
					int[] arry = {7, 6, 5, 4, 3, 2, 1, 0, 9, 8};
					// The modulo keeps an angle of exactly 360 (pointer directly to the left) in
					// slice 0, which gives digit 7.
					mSelectNum = arry[((int)angle / DEG_CIRCLE_ONE_) % arry.Length];
					
					// 押せない数字
					if(mSelectOff[mSelectNum].activeSelf)
					{
						return;
					}
					
					mForgeMaterial.PlaySeSelect();
					mSelectOn[mSelectNum].SetActive(true);
					mMaterialNum.text = mSelectNum.ToString();
					mForgeMaterial.SetMaterialTextToNum();
					return;
				}
				else
				{
					gameObject.SetActive(false);
				}
			}
			
			// 離したとき
			if(Input.GetMouseButtonUp(0))
			{
				// 押せない数字
				if(mSelectOff[mSelectNum].activeSelf)
				{
					return;
				}
				gameObject.SetActive(false);
				
			}
		}

		private void UpdateFlick()
		{

			bool result = true;
			
			mSelectOn[mSelectNum].SetActive(false);

			Vector2 position = mCameraSpaceCanvasCamera.ScreenToWorldPoint(Input.mousePosition);
			
			Collider2D frontHit = Physics2D.OverlapPoint(position, 1 << LayerMask.NameToLayer("FrontUi"));
			
			float angle = Mathf.Atan2(position.y-mMoveCircle.transform.position.y, position.x-mMoveCircle.transform.position.x) * 180 / Mathf.PI + 180;
					
			int[] arry = {7, 6, 5, 4, 3, 2, 1, 0, 9, 8};
			mSelectNum = arry[((int)angle / DEG_CIRCLE_ONE_) % arry.Length];

			// 押せない数字
			if(mSelectOff[mSelectNum].activeSelf)
			{
				// A greyed-out digit, or a pointer over FrontUi, leaves the earlier value shown
				// and blocks the commit on release.
				result = false;
			}
			
			mSelectOn[mSelectNum].SetActive(result);

			if(frontHit)
			{
				for(int i=0; i<mSelectOn.Length; i++)
				{
					mSelectOn[i].SetActive(false);
				}
				result = false;
			}

			mMaterialNum.text = mSelectNum.ToString();
			
			if(!result)
			{
				mMaterialNum.text = mOldSelectNum.ToString();
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				// The value is committed only for an allowed digit, but releasing always closes
				// the picker.
				if(result)
				{
					mForgeMaterial.SetMaterialTextToNum();
				}

				gameObject.SetActive(false);

			}
		}
		
		public void StartBtnAction()
		{
			mRNo = UPDATE_RNO_BTN_;
		}

		public void StartFlickAction()
		{
			mRNo = UPDATE_RNO_FLICK_;
		}

	}
}
