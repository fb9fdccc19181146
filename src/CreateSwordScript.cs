/*
 * Drives a forge screen's interface: a worker image that changes pose on a random loop,
 * remaining-request and help counts shown as before/after texts, a create tab and a dismiss tab,
 * and a choice among four bill slots. Choosing a bill highlights its slot, subtracts one from its
 * displayed count and gives back one to any slot highlighted before, so the highlight colour is
 * the only record of a pending choice. Starting a creation spends a request and, if the help
 * toggle is on, a help; Update then watches the animator and, when the start state has finished,
 * returns to the top view and rolls the texts forward. Most popup openers reset the scene
 * manager's back-key callback and then register a close handler plus a sound, and closers register
 * the handler for the screen beneath.
 */
using UnityEngine;
using System.Collections;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Forge;
using UnityEngine.UI;

/// <summary>
/// The four-slot arrays share one index order: mountain 0, pine 1, bamboo 2, plum 3, as used by the
/// Use* methods.
/// </summary>
public class CreateSwordScript : MonoBehaviour {

	/// <summary>
	/// HelpUseCheck refuses help when CharaNum has reached CharaMaxNum.
	/// </summary>
	public int CharaNum;
	public int CharaMaxNum;

	/// <summary>
	/// Decremented by CreateStartCheck; shown as a before text and an after text that is one lower
	/// while any requests remain.
	/// </summary>
	public int CreateRequestNum;
	public int HelpNum;

	/// <summary>
	/// Read only by Initialize to seed the BillNum texts; after that the text of each BillNum is
	/// the working count.
	/// </summary>
	public int[] BillNumList = new int[4];

	public GameObject[] BillObj = new GameObject[4];
	public Text[] BillNum = new Text[4];
	public Sprite[] BillUseText = new Sprite[4];
	public GameObject[] BillUseBtnOnObj = new GameObject[4];
	public GameObject[] BillUseBtnOffObj = new GameObject[4];

	public ForgeStatus mForgeStat;
	public ForgeMaterial mForgeMat;

	public Sprite CreateCharaImage1, CreateCharaImage2;

	public Sprite UseTextImage, NotUseTextImage;

	public Sprite BillBuyTextImage;

	public RectTransform CreataCharaTrans;
	public Image CreateCharaImageObj;
	/// <summary>
	/// Holds 1 to 4, because the int overload of Random.Range excludes its upper bound.
	/// </summary>
	public int CharaChangeNumFlg;

	public Toggle PlumBtnObj, PineBtnObj, BambooBtnObj, MountainBtnObj, BillOutBtnObj, BillUsePopObjCloseLayer, BillUsePopCloseBtn;
	public Toggle PlumBuyBtnObj, PineBuyBtnObj, BambooBuyBtnObj, MountainBuyBtnObj;
	public Image FireShadowObj,BillUseBtnTextObj;

	public Animator CreateAniamtor;
	public Toggle CreateStartBtnObj;
	public Toggle BillBuyPopOpenBtn;
	public GameObject BillBuyPopOpenBtnObj;
	public GameObject BillPopOpenBtnObj, BillPopObj;
	public Toggle BillPopOpenBtn;
	public GameObject CreateSowrdContentObj,CreateSowrdTopContentObj,SwordDisSelectContentObj;
	public GameObject RequestTextObj;
	public GameObject CreateStartLockLayerObj;

	public Toggle CreateSowrdTab,SowrdDisSelectTab;
	public Toggle CreateSitBackBtn;

	public CreateSelectSitScript[] SelectSitScript;

	public Toggle NotCreatePopCloseBtn;
	public Toggle NotCreatePopCloseLayerBtn;

	public GameObject NotCreatePopObj;

	public Toggle ShopPopOpenBtn1, ShopPopOpenBtn2;
	public GameObject ShopPopObj;
	public Toggle ShopPopCloseBtn,ShopPopCloseLayer;

	public Toggle SortPopOpenBtn ,SortFixBtn , SortCloseBtn , SortCloseLayer;
	public GameObject SortPopObj ;

	public GameObject HelpPopObj;
	public Toggle UseHelpBtn,HelpPopCloseBtn,HelpPopCloseLayer;

	public GameObject CharaOverPopObj;
	public Toggle CharaOverPopCloseBtn,CharaOverPopCloseLayer;

	public Text CreateRequestNumBefore,CreateRequestNumAfter;
	public GameObject HelpNumAfterObj;
	public Text HelpNumAfter,HelpNumBefore;
	public Toggle HelpUseBtn;
	public Image HelpUseBtnImage;

	public GameObject HelpBtnObj;

	public Text HelpNumAfterPop,HelpNumBeforePop;

	/// <summary>
	/// Counts the slots whose text is "0" during BillNumSetCheck.
	/// </summary>
	public int BillNumAllChack;

	public bool TabLoopFlg = true;

	/// <summary>
	/// Hash of the full state path; Update compares it with the nameHash of layer 0's current
	/// state.
	/// </summary>
	public int StateName = Animator.StringToHash ("Base Layer.CreateStart");

	public GameObject header;

	public GameObject mHelpNotBtn;

	/// <summary>
	/// Each call starts another pose chain, so calling this more than once runs chains in parallel.
	/// The help after-texts are written only when HelpNum &gt; 0, so with no help left they keep
	/// their earlier text.
	/// </summary>
	public void Initialize ()
	{
		CharaChangeLoop ();

		for (int i = 0; i < 4; i++) {
			BillNum [i].text = BillNumList [i].ToString ();
		}
		HelpNumBefore.text = HelpNum.ToString ();

		HelpNumBeforePop.text = HelpNum.ToString ();

		if (HelpNum > 0) {
			// The after value is parsed back from the text just written, e.g. HelpNum 3 gives "3"
			// and "2".
			HelpNumAfter.text = System.Convert.ToString (int.Parse (HelpNumBefore.text) - 1);
			HelpNumAfterPop.text = System.Convert.ToString (int.Parse (HelpNumBefore.text) - 1);
		}
		// With no requests left, both texts show the same count instead of an after value below
		// zero.
		if (CreateRequestNum > 0) {
			CreateRequestNumBefore.text = CreateRequestNum.ToString ();
			CreateRequestNumAfter.text = System.Convert.ToString (int.Parse (CreateRequestNumBefore.text) - 1);
		} else {
			CreateRequestNumBefore.text = CreateRequestNum.ToString ();
			CreateRequestNumAfter.text = CreateRequestNum.ToString ();
		}

		CreateSowrdTopContentObj.SetActive (true);
		CreateSowrdContentObj.SetActive (false);
		SwordDisSelectContentObj.SetActive (false);

	}

	/// <summary>
	/// CharaChangeLoop and CharaChange call each other, so poses keep changing until the object is
	/// disabled or its coroutines are stopped.
	/// </summary>
	public void CharaChangeLoop ()
	{
		CharaChangeNumFlg = Random.Range (1, 5);
		// The coroutine is started by its string name, so the method must keep the name
		// CharaChange.
		StartCoroutine ("CharaChange");
	}

	/// <summary>
	/// Each value sets a sprite, a mirror through negative x scale and a hold time: 1 is image 2
	/// for 0.8 s, 2 is image 1 for 2 s, 3 is image 1 mirrored for 1.5 s, 4 is image 2 mirrored for
	/// 1.3 s.
	/// </summary>
	public IEnumerator CharaChange ()
	{
		if (CharaChangeNumFlg == 1) {
			CreateCharaImageObj.sprite = CreateCharaImage2;
			CreataCharaTrans.localScale = new Vector3 (1f, 1f, 1f);		
			yield return new WaitForSeconds (0.8f);
		}

		if (CharaChangeNumFlg == 2) {
			CreateCharaImageObj.sprite = CreateCharaImage1;
			CreataCharaTrans.localScale = new Vector3 (1f, 1f, 1f);	
			yield return new WaitForSeconds (2f);
		}

		if (CharaChangeNumFlg == 3) {
			CreateCharaImageObj.sprite = CreateCharaImage1;
			CreataCharaTrans.localScale = new Vector3 (-1f, 1f, 1f);	
			yield return new WaitForSeconds (1.5f);
		}

		if (CharaChangeNumFlg == 4) {
			CreateCharaImageObj.sprite = CreateCharaImage2;
			CreataCharaTrans.localScale = new Vector3 (-1f, 1f, 1f);	
			yield return new WaitForSeconds (1.3f);
		}

		CharaChangeLoop ();
	}

	/// <summary>
	/// With requests left it locks the start button, spends one request, sets both animator bools,
	/// spends a help if the toggle is on, updates the selected seats, then calls ForgeStartBtn.
	/// With none left it opens the not-create popup and gives the back key to NotCreatePopClose.
	/// </summary>
	public void CreateStartCheck ()
	{
		if (CreateRequestNum > 0) {
			CreateStartLockLayerObj.SetActive (true);
			CreateRequestNum--;
			CreateAniamtor.SetBool ("CreateStartFlg", true);
			CreateAniamtor.SetBool ("WorkCharaFlg", true);
			if(HelpUseBtn.isOn){
				HelpNum--;
			}

			// SelectSitScript needs at least four entries. A selected seat ends with its help
			// button shown exactly when HelpNum > 0, because the later branches decide; an
			// unselected seat loses the button only when HelpNum <= 0.
			for (int i = 0;i < 4;i++) {
				if(HelpNum <= 0){
					SelectSitScript[i].HelpBtnObj.SetActive(false);
				}
				if (SelectSitScript [i].SelectCreateObjFlg) {
					SelectSitScript [i].CreateStatusUpDate ();
					SelectSitScript [i].CreatedObjFlg = true;
					if(HelpUseBtn.isOn){
						SelectSitScript[i].HelpBtnObj.SetActive(false);
					}
					if(HelpNum > 0){
						SelectSitScript[i].HelpBtnObj.SetActive(true);
					}else {
						SelectSitScript[i].HelpBtnObj.SetActive(false);
					}
					// Clearing the flag keeps the next start from updating this seat again unless
					// it is reselected.
					SelectSitScript [i].SelectCreateObjFlg = false;
				}
				if(HelpNum == 0){
					SelectSitScript[i].HelpBtnObj.SetActive(false);
				}
			}
			mForgeMat.ForgeStartBtn ();
		} else {
			NotCreatePopObj.SetActive (true);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (NotCreatePopClose);
		}
	}

	/// <summary>
	/// Acts only on the switch into the dismiss view (toggle on, content not yet active), so
	/// repeated toggle events do not replay the sound. Clears every seat selection and leaves the
	/// back key empty.
	/// </summary>
	public void SowrdDisTabCheck ()
	{
		if (SowrdDisSelectTab.isOn && !SwordDisSelectContentObj.activeInHierarchy) {
			mForgeStat.PlaySeSelect();
			SwordDisSelectContentObj.SetActive (true);
			CreateSowrdContentObj.SetActive (false);
			CreateSowrdTopContentObj.SetActive (false);
			RequestTextObj.SetActive (false);

			for (int i = 0; i < 4; i++) {
				SelectSitScript [i].SelectCreateObjFlg = false;
			}
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
		}
	}

	/// <summary>
	/// Acts only when leaving the dismiss view; CreateSowrdContentObj stays hidden, as
	/// SowrdDisTabCheck left it.
	/// </summary>
	public void CreateSowrdTabCheck ()
	{
		if (CreateSowrdTab.isOn && SwordDisSelectContentObj.activeInHierarchy) {
			mForgeStat.PlaySeSelect();
			CreateSowrdTopContentObj.SetActive (true);
			SwordDisSelectContentObj.SetActive (false);
			RequestTextObj.SetActive (true);
		}
	}

	public void HelpNumSetCheck ()
	{
		HelpUseBtn.isOn = false;
		HelpNumAfterObj.SetActive (false);
		HelpUseBtnImage.sprite = NotUseTextImage;
	}

	/// <summary>
	/// Cancels a pending bill choice: a highlighted slot gets one back, then each slot's use button
	/// is shown on or off by whether its text is "0". If all four are "0", the buy opener replaces
	/// the bill popup opener. Every slot ends unhighlighted and hidden.
	/// </summary>
	public void BillNumSetCheck ()
	{
		BillNumAllChack = 0;
		for (int i = 0; i < 4; i++) {
			// Color32 converts to Color for this comparison; e.g. a highlighted slot showing "2"
			// returns to "3".
			if(BillNum[i].color == new Color32(56,210,239,255))
			{
				BillNum[i].text = System.Convert.ToString(int.Parse(BillNum[i].text)+1);
			}

			if (BillNum [i].text == "0") {
				BillUseBtnOffObj [i].SetActive (true);
				BillNumAllChack++;
			}else{
				BillUseBtnOnObj [i].SetActive (true);
			}

			// Tested inside the loop, so it can only hold on the last pass.
			if(BillNumAllChack == 4){
				BillBuyPopOpenBtnObj.SetActive (true);
				BillPopOpenBtnObj.SetActive (false);
			}
			BillUseBtnTextObj.sprite = NotUseTextImage;
			BillObj [i].SetActive (false);
			BillNum[i].color = new Color32(255,255,255,255);
		}
	}

	/// <summary>
	/// Does nothing when HelpNum is 0 or less. Turning help on while CharaNum has reached
	/// CharaMaxNum is refused: the toggle is forced off and the over-limit popup takes the back
	/// key. Otherwise the static mUseHelp is set to "1" or "0".
	/// </summary>
	public void HelpUseCheck ()
	{
		if (HelpNum > 0) {

			if (HelpUseBtn.isOn) {
					if (CharaNum < CharaMaxNum) {
						HelpUseBtnImage.sprite = UseTextImage;
						HelpNumAfterObj.SetActive (true);
						ForgeMaterial.mUseHelp = "1";
					} else {
						CharaOverPopObj.SetActive (true);
						HelpUseBtn.isOn = false;
						SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
						SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (CharaOverPopCloseCheck);
						SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (mForgeStat.PlaySeSelect);
					}
			} else {
				HelpUseBtnImage.sprite = NotUseTextImage;
				HelpNumAfterObj.SetActive (false);
				ForgeMaterial.mUseHelp = "0";
			}
		}
	}

	/// <summary>
	/// Any highlighted count is given back before this slot is highlighted and reduced, e.g. pine
	/// "3" shown as "2" returns to "3" while mountain goes from "5" to "4".
	/// </summary>
	public void UseBillMountainCheck ()
	{
		if (MountainBtnObj.isOn) {
			for (int i = 0; i < 4; i++) {
				if(BillNum[i].color == new Color32(56,210,239,255))
				{
					BillNum[i].text = System.Convert.ToString(int.Parse(BillNum[i].text)+1);
				}

				// Restore and subtraction fall in the same pass, so choosing the same slot again
				// still nets one less.
				if (i == 0) {
					BillObj [i].SetActive (true);
					BillNum[i].color = new Color32(56,210,239,255);
					BillNum [i].text = System.Convert.ToString (int.Parse (BillNum [i].text) - 1);
					BillUseBtnTextObj.sprite = BillUseText[i];
				} else {
					BillObj [i].SetActive (false);
					BillNum[i].color = new Color32(255,255,255,255);
				}
			}
			// Pine, bamboo and plum set "5", "6" and "7"; NoUseBillCheck sets an empty string. The
			// shadow tint differs per choice.
			ForgeMaterial.mUseSelectPict = "4";
			// Turning the toggle off lets the isOn guard pass on the next press.
			MountainBtnObj.isOn = false;
			FireShadowObj.color = new Color32 (255, 255, 255,130);
			BillPopObj.SetActive (false);
		}
	}
	/// <summary>
	/// Same flow as UseBillMountainCheck for slot 1.
	/// </summary>
	public void UseBillPineCheck ()
	{
		if (PineBtnObj.isOn) {
			for (int i = 0; i < 4; i++) {
				if(BillNum[i].color == new Color32(56,210,239,255))
				{
					BillNum[i].text = System.Convert.ToString(int.Parse(BillNum[i].text)+1);
				}

				if (i == 1) {
					BillObj [i].SetActive (true);
					BillNum[i].color = new Color32(56,210,239,255);
					BillNum [i].text = System.Convert.ToString (int.Parse (BillNum [i].text) - 1);
					BillUseBtnTextObj.sprite = BillUseText[i];
				} else {
					BillObj [i].SetActive (false);
					BillNum[i].color = new Color32(255,255,255,255);
				}
			}
			ForgeMaterial.mUseSelectPict = "5";
			PineBtnObj.isOn = false;
			FireShadowObj.color = new Color32 (0, 255, 0,130);
			BillPopObj.SetActive (false);
		}
	}
	/// <summary>
	/// Same flow as UseBillMountainCheck for slot 2.
	/// </summary>
	public void UseBillBambooCheck ()
	{
		if (BambooBtnObj.isOn) {
			for (int i = 0; i < 4; i++) {
				if(BillNum[i].color == new Color32(56,210,239,255))
				{
					BillNum[i].text = System.Convert.ToString(int.Parse(BillNum[i].text)+1);
				}

				if (i == 2) {
					BillObj [i].SetActive (true);
					BillNum[i].color = new Color32(56,210,239,255);
					BillNum [i].text = System.Convert.ToString (int.Parse (BillNum [i].text) - 1);
					BillUseBtnTextObj.sprite = BillUseText[i] ;
				} else {
					BillObj [i].SetActive (false);
					BillNum[i].color = new Color32(255,255,255,255);
				}
			}
			ForgeMaterial.mUseSelectPict = "6";
			BambooBtnObj.isOn = false;
			FireShadowObj.color = new Color32 (255, 255, 0,130);
			BillPopObj.SetActive (false);
		}
	}
	/// <summary>
	/// Same flow as UseBillMountainCheck for slot 3.
	/// </summary>
	public void UseBillPlumCheck ()
	{
		if (PlumBtnObj.isOn) {
			for (int i = 0; i < 4; i++) {
				if(BillNum[i].color == new Color32(56,210,239,255))
				{
					BillNum[i].text = System.Convert.ToString(int.Parse(BillNum[i].text)+1);
				}

				if (i == 3) {
					BillObj [i].SetActive (true);
					BillNum[i].color = new Color32(56,210,239,255);
					BillNum [i].text = System.Convert.ToString (int.Parse (BillNum [i].text) - 1);
					BillUseBtnTextObj.sprite = BillUseText[i];
				} else {
					BillObj [i].SetActive (false);
					BillNum[i].color = new Color32(255,255,255,255);
				}
			}
			ForgeMaterial.mUseSelectPict = "7";
			PlumBtnObj.isOn = false;
			FireShadowObj.color = new Color32 (0, 0, 255,130);
			BillPopObj.SetActive (false);
		}
	}

	/// <summary>
	/// Gives back any highlighted count and unhighlights every slot without choosing a new one.
	/// </summary>
	public void NoUseBillCheck ()
	{
		if (BillOutBtnObj.isOn) {
			for (int i = 0; i < 4; i++) {
				if(BillNum[i].color == new Color32(56,210,239,255))
				{
					BillNum[i].text = System.Convert.ToString(int.Parse(BillNum[i].text)+1);
				}

				BillUseBtnTextObj.sprite = NotUseTextImage;
				BillObj [i].SetActive (false);
				BillNum[i].color = new Color32(255,255,255,255);

			}	
			ForgeMaterial.mUseSelectPict = "";
			BillOutBtnObj.isOn = false;
			FireShadowObj.color = new Color32 (255, 0, 0,130);
			BillPopObj.SetActive (false);
		}
	}

	/// <summary>
	/// Closes only when a close toggle is on and leaves back-key callbacks alone; NotCreatePopClose
	/// is the back-key path.
	/// </summary>
	public void NotCreatePopCloseCheck ()
	{
		if (NotCreatePopCloseBtn.isOn || NotCreatePopCloseLayerBtn.isOn) {
			NotCreatePopObj.SetActive (false);
			NotCreatePopCloseBtn.isOn = false;
			NotCreatePopCloseLayerBtn.isOn = false;
		}
	}

	public void NotCreatePopClose ()
	{
		NotCreatePopObj.SetActive (false);
		NotCreatePopCloseBtn.isOn = false;
		NotCreatePopCloseLayerBtn.isOn = false;
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
		// The next back press runs CharaOverPopCloseCheck, which in turn hands the key to
		// CreateTopBackCheck.
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (CharaOverPopCloseCheck);
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (mForgeStat.PlaySeSelect);
	}

	public void BillPopOpenCheck ()
	{
		if (BillPopOpenBtn.isOn) {
			BillPopObj.SetActive (true);
			BillPopOpenBtn.isOn = false;
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (BillPopClose);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (mForgeStat.PlaySeSelect);
		}
	}

	public void BillPopCloseCheck ()
	{
		if (BillUsePopObjCloseLayer.isOn || BillUsePopCloseBtn.isOn) {
			BillPopObj.SetActive (false);
			BillUsePopCloseBtn.isOn = false;
			BillUsePopObjCloseLayer.isOn = false;
		}
	}

	/// <summary>
	/// After this, the back key leads to CreateTopBackCheck with the cancel sound.
	/// </summary>
	public void BillPopClose ()
	{
		BillPopObj.SetActive (false);
		BillUsePopCloseBtn.isOn = false;
		BillUsePopObjCloseLayer.isOn = false;
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (CreateTopBackCheck);
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (mForgeStat.PlaySeCancel);
	}

	/// <summary>
	/// Returns from seat content to the top view, clears every seat selection and leaves the back
	/// key empty.
	/// </summary>
	public void CreateTopBackCheck ()
	{
		CreateSowrdContentObj.SetActive (false);
		CreateSowrdTopContentObj.SetActive (true);
		for (int i = 0; i < 4; i++) {
			SelectSitScript [i].SelectCreateObjFlg = false;
		}
		CreateSitBackBtn.isOn = false;
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
	}

	/// <summary>
	/// The empty handler makes back presses do nothing until another handler is registered. Spends
	/// one help on the seat at the static mSelectId and hides every seat's help button once none
	/// remain.
	/// </summary>
	public void HelpUseFixCheck ()
	{
		if (UseHelpBtn.isOn) {
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (delegate() {
			});
			HelpPopObj.SetActive (false);
			// mSelectId must be a valid index into SelectSitScript.
			SelectSitScript [ForgeStatus.mSelectId].HelpAnimStartCheck ();
			HelpNum--;
			if(HelpNum <= 0){
				for (int i = 0; i < 4; i++) {
					SelectSitScript[i].HelpBtnObj.SetActive(false);
				}
			}

			UseHelpBtn.isOn = false;
		}
	}

	public void HelpPopCloseCheck ()
	{
		HelpPopObj.SetActive (false);
		HelpPopCloseLayer.isOn = false;
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
	}

	public void ShopPopOpenCheck ()
	{
		ShopPopObj.SetActive (true);
		BillPopObj.SetActive (false);
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (ShopPopCloseCheck);
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (mForgeStat.PlaySeSelect);
	}

	/// <summary>
	/// Clears the two static ForgeStatus flags; the back key returns to CreateTopBackCheck only
	/// while seat content is active, otherwise it stays empty.
	/// </summary>
	public void ShopPopCloseCheck ()
	{
		ShopPopObj.SetActive (false);
		ShopPopCloseBtn.isOn = false;
		ShopPopCloseLayer.isOn = false;
		ForgeStatus.extension = false;
		ForgeStatus.convenientTool = false;
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
		if(CreateSowrdContentObj.activeSelf){
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (CreateTopBackCheck);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (mForgeStat.PlaySeCancel);
		}
	}
	public void SortPopOpenCheck ()
	{
		if (SortPopOpenBtn.isOn) {
			SortPopObj.SetActive (true);
			SortPopOpenBtn.isOn = false;
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (SortPopCloseCheck);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (mForgeStat.PlaySeSelect);
		}
	}
	/// <summary>
	/// Back-key callbacks are untouched, so SortPopCloseCheck stays registered.
	/// </summary>
	public void SortPopFixCheck ()
	{
		SortPopObj.SetActive (false);
		SortFixBtn.isOn = false;
	}

	public void SortPopCloseCheck ()
	{
		SortPopObj.SetActive (false);
		SortCloseLayer.isOn = false;
		SortCloseBtn.isOn = false;
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
	}

	public void CharaOverPopCloseCheck ()
	{
		CharaOverPopObj.SetActive (false);
		CharaOverPopCloseBtn.isOn = false;
		CharaOverPopCloseLayer.isOn = false;
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (CreateTopBackCheck);
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (mForgeStat.PlaySeCancel);
	}

	/// <summary>
	/// While seat content is active and an animator is set, the header is refreshed each frame the
	/// CreateStart state plays; once normalizedTime passes 1 the completion block runs.
	/// </summary>
	void Update ()
	{
		if (CreateSowrdContentObj.activeInHierarchy && CreateAniamtor) {
			AnimatorStateInfo _currentState = CreateAniamtor.GetCurrentAnimatorStateInfo (0);
			if (_currentState.nameHash == StateName) {
				header.GetComponent<HeaderContentsManager> ().UpdateContents ();
				if(_currentState.normalizedTime > 1){

					// Hiding this content fails the outer test on later frames, so the block runs
					// once per start.
					CreateSowrdContentObj.SetActive (false);
					CreateSowrdTopContentObj.SetActive (true);

					if (CreateRequestNum > 0) {
						// The texts roll forward, not the field: before "3" and after "2" become
						// "2" and "1".
						CreateRequestNumBefore.text = CreateRequestNumAfter.text.ToString ();
						CreateRequestNumAfter.text = System.Convert.ToString (int.Parse (CreateRequestNumBefore.text) - 1);
					} else {
						// Only the before text is forced to "0"; the after text keeps its value.
						CreateRequestNumBefore.text = "0";
						CreateRequestNum = 0;
					}

					// Highlights are cleared without giving counts back, so the chosen bill keeps
					// its minus one.
					for (int i = 0; i < 4; i++) {
						BillNum[i].color = new Color32(255,255,255,255);
					}
					
					// HelpNum was already reduced at start, e.g. 2 before starting gives "1" and
					// "0".
					if (HelpUseBtn.isOn) {
						HelpNumBefore.text = HelpNum.ToString();
						HelpNumBeforePop.text = HelpNum.ToString();
						HelpNumAfter.text = (HelpNum - 1).ToString();
						HelpNumAfterPop.text = (HelpNum - 1).ToString();
						HelpNumAfterObj.SetActive (false);
						SelectSitScript [ForgeStatus.mSelectId].SetForgeSlotComp ();
					}
					// Every completion calls SetForgeSlotPlay; SetForgeSlotComp runs first only
					// when help was used.
					SelectSitScript [ForgeStatus.mSelectId].SetForgeSlotPlay ();

				}
			}
		}
	}
}
