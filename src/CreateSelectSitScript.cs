/*
 * Drives one forging slot's display through empty, waiting, in-progress and complete states by
 * switching child objects on and off. Opening the slot toggle shows the sword-creation panel and
 * hands the back key over to CreateSwordScript handlers. Using help plays a help animation, and
 * Update watches it: past the halfway point the slot is shown as complete and a voice plays, and
 * at the end the animation object is hidden. While the forge tutorial is unfinished,
 * forgeTutorialEndFlg is cleared, and SetForgeSlotComp then leaves the complete and help buttons
 * untouched.
 */
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine;
using UnityEngine.UI;

public class CreateSelectSitScript : MonoBehaviour
{
	public CreateSwordScript CreateSowrdScript;

	public GameObject CreateSowrdTopObj;

	public GameObject CreateSowrdObj;

	public GameObject CreateSowrdOpenBtnObj;

	public GameObject CompleteBtn;

	public Toggle CreateSowrdObjOpenBtn;

	public bool SelectCreateObjFlg;

	public bool CreatedObjFlg;

	public Text mForgeTimeHourText;

	public Text mForgeTimeMinutesText;

	public Text mForgeTimeSecondsText;

	public Text[] mForgeTimeFixText;

	public GameObject mStayText;

	public GameObject mComplete;

	public GameObject mNotDisp;

	public GameObject StayCreateAnimObj;

	public GameObject CreateAnimObj;

	public GameObject CreatedTextObj;

	public GameObject HelpBtnObj;

	public Toggle HelpBtn;

	public GameObject HelpPopObj;

	public Image FireShadowObj;

	public Sprite NotUseTextImage;

	public GameObject HelpAnimLockLayerObj;

	public GameObject HelpAnimObj;

	public Animator HelpAnimator;

	/// <summary>
	/// Full-path hash of the help animation state; Update compares it with the nameHash of layer 0,
	/// so every other state, including transitions, skips the checks.
	/// </summary>
	public int StateName = Animator.StringToHash("Base Layer.HelpAnim");

	/// <summary>
	/// Starts true, and Update clears it whenever the forge tutorial is not complete; no shown code
	/// sets it back to true.
	/// </summary>
	private bool forgeTutorialEndFlg = true;

	/// <summary>
	/// Reset on each help start so that Update's completion branch fires once per play.
	/// </summary>
	private bool helpAnimCompleteFlg;

	private void Start()
	{
	}

	public void CreateStatusUpDate()
	{
		this.CreateAnimObj.SetActive(true);
		this.StayCreateAnimObj.SetActive(false);
		this.CreatedTextObj.SetActive(false);
		this.CreateSowrdOpenBtnObj.SetActive(false);
	}

	public void HelpAnimStartCheck()
	{
		// While the animation is still showing, a second press returns here and does not start
		// HelpBillUse again.
		if (this.HelpAnimObj.activeInHierarchy)
		{
			return;
		}
		this.helpAnimCompleteFlg = false;
		this.HelpAnimObj.SetActive(true);
		base.StartCoroutine(this.CreateSowrdScript.mForgeStat.HelpBillUse());
	}

	public void CreateSowrdObjCheck()
	{
		// Only the on state acts; switching the toggle off changes nothing here.
		if (this.CreateSowrdObjOpenBtn.isOn)
		{
			this.CreateSowrdObj.SetActive(true);
			this.CreateSowrdTopObj.SetActive(false);
			this.CreateSowrdScript.BillNumSetCheck();
			this.CreateSowrdScript.HelpNumSetCheck();
			// Red at alpha 130 of 255, about 51% opacity, tints the fire shadow.
			this.FireShadowObj.color = new Color32(byte.MaxValue, 0, 0, 130);
			this.SelectCreateObjFlg = true;
			// Clearing first drops earlier back-key callbacks before two are added: the panel's
			// back handling and the cancel sound.
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(this.CreateSowrdScript.CreateTopBackCheck));
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(this.CreateSowrdScript.mForgeStat.PlaySeCancel));
		}
	}

	public void HelpPopOpenCheck()
	{
		// For example, with CharaNum 10 and CharaMaxNum 10, the help popup stays closed and the
		// over-limit popup opens instead.
		if (this.CreateSowrdScript.CharaNum < this.CreateSowrdScript.CharaMaxNum)
		{
			this.HelpPopObj.SetActive(true);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(this.CreateSowrdScript.HelpPopCloseCheck));
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(this.CreateSowrdScript.mForgeStat.PlaySeSelect));
		}
		else
		{
			this.CreateSowrdScript.CharaOverPopObj.SetActive(true);
		}
	}

	private void Update()
	{
		if (!Tutorial.isCompelte((uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial, Tutorial.TUTORIAL_FORGE_END) && this.forgeTutorialEndFlg)
		{
			this.forgeTutorialEndFlg = false;
		}
		if (this.HelpAnimObj.activeInHierarchy)
		{
			AnimatorStateInfo currentAnimatorStateInfo = this.HelpAnimator.GetCurrentAnimatorStateInfo(0);
			if (currentAnimatorStateInfo.nameHash == this.StateName)
			{
				// Past the halfway mark the slot switches to finished; this branch runs once per
				// play of the animation.
				if (currentAnimatorStateInfo.normalizedTime > 0.5f && !this.helpAnimCompleteFlg)
				{
					this.helpAnimCompleteFlg = true;
					this.StayCreateAnimObj.SetActive(true);
					this.CreatedTextObj.SetActive(true);
					this.CreateAnimObj.SetActive(false);
					if (!this.forgeTutorialEndFlg)
					{
						this.HelpBtnObj.SetActive(false);
					}
					this.SetForgeSlotComp();
					SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(this.CreateSowrdScript.mForgeStat.CompleteVoice);
				}
				// A normalizedTime above 1 means one full play has ended. Hiding the object stops
				// these checks and lets HelpAnimStartCheck run again.
				if (currentAnimatorStateInfo.normalizedTime > 1f)
				{
					this.HelpAnimObj.SetActive(false);
				}
			}
		}
	}

	public void SetForgeSlotNot()
	{
		this.CreateSowrdOpenBtnObj.SetActive(false);
		this.CompleteBtn.SetActive(false);
		this.mStayText.SetActive(false);
		this.mComplete.SetActive(false);
		this.mNotDisp.SetActive(true);
		this.HelpBtnObj.SetActive(false);
	}

	public void SetForgeSlotStay()
	{
		this.CreateSowrdOpenBtnObj.SetActive(true);
		this.CreateAnimObj.SetActive(false);
		this.StayCreateAnimObj.SetActive(true);
		this.CompleteBtn.SetActive(false);
		this.mStayText.SetActive(true);
		this.mComplete.SetActive(false);
		this.mNotDisp.SetActive(false);
		this.HelpBtnObj.SetActive(false);
		// The "d2" format pads to two digits, so each counter reads "00".
		this.mForgeTimeHourText.text = 0.ToString("d2");
		this.mForgeTimeMinutesText.text = 0.ToString("d2");
		this.mForgeTimeSecondsText.text = 0.ToString("d2");
		this.mForgeTimeHourText.gameObject.SetActive(true);
		this.mForgeTimeMinutesText.gameObject.SetActive(true);
		this.mForgeTimeSecondsText.gameObject.SetActive(true);
		// The fixed labels stay hidden while the counters show; SetForgeSlotComp reverses both.
		for (int i = 0; i < this.mForgeTimeFixText.Length; i++)
		{
			this.mForgeTimeFixText[i].gameObject.SetActive(false);
		}
	}

	public void SetForgeSlotPlay()
	{
		this.CreateSowrdOpenBtnObj.SetActive(false);
		this.CreateAnimObj.SetActive(true);
		this.CompleteBtn.SetActive(false);
		this.mStayText.SetActive(false);
		this.mComplete.SetActive(false);
		this.mNotDisp.SetActive(false);
		uint data = (uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial;
		// After the tutorial, the help button shows only while HelpNum is at least 1. During the
		// tutorial it always shows.
		if (Tutorial.isCompelte(data, Tutorial.TUTORIAL_FORGE_END))
		{
			this.HelpBtnObj.SetActive(this.CreateSowrdScript.HelpNum > 0);
		}
		else
		{
			this.HelpBtnObj.SetActive(true);
		}
	}

	public void SetForgeSlotComp()
	{
		this.CreateSowrdOpenBtnObj.SetActive(false);
		this.CreateAnimObj.SetActive(false);
		// During the tutorial the complete button is not shown, and the help button keeps whatever
		// state it had.
		if (this.forgeTutorialEndFlg)
		{
			this.CompleteBtn.SetActive(true);
		}
		this.mStayText.SetActive(false);
		this.mComplete.SetActive(true);
		this.mNotDisp.SetActive(false);
		if (this.forgeTutorialEndFlg)
		{
			this.HelpBtnObj.SetActive(false);
		}
		this.mForgeTimeHourText.gameObject.SetActive(false);
		this.mForgeTimeMinutesText.gameObject.SetActive(false);
		this.mForgeTimeSecondsText.gameObject.SetActive(false);
		for (int i = 0; i < this.mForgeTimeFixText.Length; i++)
		{
			this.mForgeTimeFixText[i].gameObject.SetActive(true);
		}
	}
}
