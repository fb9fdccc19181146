/*
 * Lets the player choose how much charcoal, steel, coolant and file to spend on a forge, from 50
 * up to a per-material ceiling, and sends that choice to the server. Each amount is kept twice:
 * whole in mMaterialNum and split into hundreds, tens and ones in mDigMaterialNum. Every change
 * goes through SetScrollMaxMin, which clamps the digits and records each digit's allowed range,
 * and then through SetMaterialUpDownBtnActive, which enables or greys the step buttons from those
 * ranges. Initialize or CheckMaterialNum must run before any change, so that the ceilings and
 * digits exist. ForgeStart posts the amounts and updates resources and items from the reply. It
 * then either starts the slot timer or, with the assist, shows the new sword at once.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Error;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Forge
{
public class ForgeMaterial : TORVATRAMonoBehaviour
{
 /// <summary>
 /// Material indices shared by every per-material array here, in the order charcoal, steel,
 /// coolant, file, which is also the order used when reading player data and building the request.
 /// </summary>
 public const int MATERIAL_TYPE_CHAR_ = 0;

 public const int MATERIAL_TYPE_STEEL_ = 1;

 public const int MATERIAL_TYPE_COOL_ = 2;

 public const int MATERIAL_TYPE_FILE_ = 3;

 public const int MATERIAL_TYPE_NUM_ = 4;

 /// <summary>
 /// Smallest amount for any material: SetMaterialNum ignores values below it, and the down buttons
 /// disable at it.
 /// </summary>
 public const int MATERIAL_NUM_MIN_ = 50;

 public const int MATERIAL_NUM_MAX_ = 999;

 /// <summary>
 /// Ceiling that CheckMaterialNum applies to each material, however much stock is held.
 /// </summary>
 public const int MATERIAL_NUM_MAX_PRODUCE_ = 299;

 public const int DIG_NUM_MIN_ = 0;

 public const int DIG_NUM_MAX_ = 9;

 private const int SCROLL_NUM_MAX_ = 10;

 private const float MOVE_DIST_ONE_ = 91.15f;

 private const float MOVE_DIST_CORREC_ = 45.575f;

 public const string USE_HELP_OFF_ = "0";

 public const string USE_HELP_ON_ = "1";

 public GameObject mMaterialUi;

 public GameObject mTouchAndFlickCirclePos;

 public GameObject mTouchAndFlickCirclePrefab;

 public GameObject mTouchAndFlickCircle;

 /// <summary>
 /// Chosen amount per material, rebuilt from its three digits after each step.
 /// </summary>
 public int[] mMaterialNum = new int[4];

 /// <summary>
 /// Upper bound per material, derived from stock by Initialize or CheckMaterialNum and never below
 /// 50.
 /// </summary>
 private int[] mMaterialNumMax = new int[4];

 /// <summary>
 /// Digits of each amount as [material, place]: place 0 is hundreds, 1 is tens, 2 is ones.
 /// </summary>
 public int[,] mDigMaterialNum = new int[4, 3];

 /// <summary>
 /// Per-digit bounds written by SetScrollMaxMin and read by the button methods.
 /// </summary>
 public int[,] mDigMaterialNumMax = new int[4, 3];

 public int[,] mDigMaterialNumMin = new int[4, 3];

 public GameObject[] mScrollNum100;

 public GameObject[] mScrollNum10;

 public GameObject[] mScrollNum1;

 /// <summary>
 /// Step buttons in groups of three per material, indexed as material * 3 + place.
 /// </summary>
 public GameObject[] mMaterialUpBtn;

 public GameObject[] mMaterialDownBtn;

 public Text[] mPictUsePopNum;

 public int mMaterialMax;

 public static string mUseSelectPict;

 /// <summary>
 /// Static "0" or "1", sent as use_assist; "1" makes ForgeStart hand over the sword in the same
 /// flow instead of starting the slot timer.
 /// </summary>
 public static string mUseHelp;

 public PlayerData mConfPlayer;

 public AudioClip mSelectSe;

 private void Start()
 {
 }

 /// <summary>
 /// Prepares the picker from current stock and starts every material at the floor of 50.
 /// </summary>
 public void Initialize()
 {
  mConfPlayer = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
  int[] array = new int[4]
  {
			mConfPlayer.charcoal,
			mConfPlayer.steel,
			mConfPlayer.coolant,
			mConfPlayer.file
  };
  for (int i = 0; i < mMaterialNum.Length; i++)
  {
   // The ceiling is mMaterialMax when stock exceeds it, otherwise the stock raised to at least 50;
   // for example, mMaterialMax 999 with 30 steel gives a steel ceiling of 50.
   mMaterialNumMax[i] = mMaterialMax;
   if (array[i] <= mMaterialMax)
   {
    mMaterialNumMax[i] = array[i];
    if (array[i] < MATERIAL_NUM_MIN_)
    {
     mMaterialNumMax[i] = MATERIAL_NUM_MIN_;
    }
   }
   // SetMaterialNum accepts 50 here because every ceiling is at least 50.
   SetMaterialNum(i, MATERIAL_NUM_MIN_);
  }
  for (int j = 0; j < mPictUsePopNum.Length; j++)
  {
   // Shows owned counts for item keys from 4 upward in reverse: with three texts, entries 0, 1 and
   // 2 show items 6, 5 and 4.
   mPictUsePopNum[j].text = mConfPlayer.item[4 + mPictUsePopNum.Length - j - 1].ToString();
  }
  // Clears any consumable and assist choice left from an earlier forge.
  mUseSelectPict = string.Empty;
  mUseHelp = "0";
 }

 /// <summary>
 /// Restores a given set of amounts, limited by current stock; with no dictionary every material
 /// returns to 50. A missing key or a non-numeric value makes the lookup or int.Parse throw.
 /// </summary>
 public void CheckMaterialNum(Dictionary<string, string> dic = null)
 {
  if (dic == null)
  {
   dic = new Dictionary<string, string>();
   dic.Add("charcoal", MATERIAL_NUM_MIN_.ToString());
   dic.Add("steel", MATERIAL_NUM_MIN_.ToString());
   dic.Add("coolant", MATERIAL_NUM_MIN_.ToString());
   dic.Add("file", MATERIAL_NUM_MIN_.ToString());
  }
  mConfPlayer = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
  int[] array = new int[4]
  {
			mConfPlayer.charcoal,
			mConfPlayer.steel,
			mConfPlayer.coolant,
			mConfPlayer.file
  };
  int[] array2 = new int[4]
  {
			int.Parse(dic["charcoal"]),
			int.Parse(dic["steel"]),
			int.Parse(dic["coolant"]),
			int.Parse(dic["file"])
  };
  for (int i = 0; i < mMaterialNum.Length; i++)
  {
   // The ceiling is stock capped at 299 and floored at 50: holding 500 gives 299, 120 gives 120,
   // and 40 gives 50.
   if (array[i] >= MATERIAL_NUM_MAX_PRODUCE_)
   {
    mMaterialNumMax[i] = MATERIAL_NUM_MAX_PRODUCE_;
   }
   else if (array[i] > MATERIAL_NUM_MIN_)
   {
    mMaterialNumMax[i] = array[i];
   }
   else
   {
    mMaterialNumMax[i] = MATERIAL_NUM_MIN_;
   }
   // Uses the requested amount if the stock covers it, otherwise all the stock, otherwise 50.
   if (array2[i] <= array[i])
   {
    SetMaterialNum(i, array2[i]);
   }
   else if (array[i] > MATERIAL_NUM_MIN_)
   {
    SetMaterialNum(i, array[i]);
   }
   else
   {
    SetMaterialNum(i, MATERIAL_NUM_MIN_);
   }
  }
  for (int j = 0; j < mPictUsePopNum.Length; j++)
  {
   mPictUsePopNum[j].text = mConfPlayer.item[4 + mPictUsePopNum.Length - j - 1].ToString();
  }
  mUseSelectPict = string.Empty;
  mUseHelp = "0";
 }

 private void Update()
 {
 }

 public void ChangeCharcoalNum(int val)
 {
  UpdateMaterialNum(0, val);
 }

 public void ChangeSteelNum(int val)
 {
  UpdateMaterialNum(1, val);
 }

 public void ChangeCoolNum(int val)
 {
  UpdateMaterialNum(2, val);
 }

 public void ChangeFileNum(int val)
 {
  UpdateMaterialNum(3, val);
 }

 public void TouchAndFlickCircleOpenBtn(GameObject pos)
 {
  PlaySeSelect();
  mTouchAndFlickCircle.GetComponent<ForgeTouchAndFlickCircle>().StartBtnAction();
  mTouchAndFlickCircle.SetActive(value: true);
 }

 /// <summary>
 /// Installs an empty back-key callback, so back does nothing during the request and any sword
 /// scene; ForgeStart resets it when it finishes.
 /// </summary>
 public void ForgeStartBtn()
 {
  SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
  SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(delegate
  {
  });
  StartCoroutine(ForgeStart());
 }

 private IEnumerator ForgeStart()
 {
  // This lock layer blocks input until the flow below turns it off.
  GetComponent<ForgeStatus>().mForge.CreateStartLockLayerObj.SetActive(value: true);
  Dictionary<string, string> param = new Dictionary<string, string>();
  // Server slots count from 1, so selected index 0 is sent as "1".
  param.Add("slot_no", (ForgeStatus.mSelectId + 1).ToString());
  param.Add("charcoal", mMaterialNum[0].ToString());
  param.Add("steel", mMaterialNum[1].ToString());
  param.Add("coolant", mMaterialNum[2].ToString());
  param.Add("file", mMaterialNum[3].ToString());
  param.Add("consumable_id", mUseSelectPict);
  param.Add("use_assist", mUseHelp);
  // Until the forge tutorial step is complete, the request goes to the tutorial endpoint instead.
  string accessName = ((!Tutorial.Tutorial.isCompelte((uint)mConfPlayer.tutorial, Tutorial.Tutorial.TUTORIAL_FORGE_END)) ? "/tutorial/forge" : "/forge/start");
  ToukenAppServerRequest req = new ToukenAppServerRequest(this);
  ToukenAppServerRequest toukenAppServerRequest = req;
  yield return StartCoroutine(toukenAppServerRequest.api(accessName, param, false));
  JsonData json = req.getReceiveJsonData();
  ErrorCheck.ErrorStatusCheck(req.getReceiveJsonData());
  // Without the assist, the slot starts a timer from the server's now and finished_at, and
  // ForgeStatus moves to state 3.
  if (mUseHelp == "0")
  {
   GetComponent<ForgeStatus>().SetForgeTime(ForgeStatus.mSelectId, json["now"].ToString(), json["finished_at"].ToString());
   ForgeStatus.mRNo = 3;
  }
  // Server totals replace the local resource counts; the spent amounts are not subtracted here.
  mConfPlayer.bill = int.Parse(json["resource"]["bill"].ToString());
  mConfPlayer.charcoal = int.Parse(json["resource"]["charcoal"].ToString());
  mConfPlayer.steel = int.Parse(json["resource"]["steel"].ToString());
  mConfPlayer.coolant = int.Parse(json["resource"]["coolant"].ToString());
  mConfPlayer.file = int.Parse(json["resource"]["file"].ToString());
  if (!Tutorial.Tutorial.isCompelte((uint)mConfPlayer.tutorial, Tutorial.Tutorial.TUTORIAL_FORGE_START))
  {
   mConfPlayer.tutorial = JsonUtil.toInt(json["tutorial"]);
  }
  // Removes one unit of the chosen consumable locally; its id string is parsed as the item key.
  if (mUseSelectPict.Length > 0)
  {
   Dictionary<int, int> item = mConfPlayer.item;
   int key = int.Parse(mUseSelectPict);
   int num = item[key];
   item[key] = num - 1;
  }
  // Waits frame by frame until the sword-creation content is hidden before unlocking or
  // continuing.
  while (GetComponent<ForgeStatus>().mForge.CreateSowrdContentObj.activeInHierarchy)
  {
   yield return null;
  }
  if (mUseHelp == "0")
  {
   GetComponent<ForgeStatus>().mForge.CreateStartLockLayerObj.SetActive(value: false);
   SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
   yield break;
  }
  // Assist path: removes one unit of item 8, records the new sword from the reply and runs the
  // slot's SetForgeSlotStay before the scene.
  Dictionary<int, int> item2 = mConfPlayer.item;
  int key2 = 8;
  int num2 = item2[key2];
  item2[key2] = num2 - 1;
  GetComponent<ForgeStatus>().GetNewSword(json);
  GetComponent<ForgeStatus>().mForge.SelectSitScript[ForgeStatus.mSelectId].SetForgeSlotStay();
  // BGM stays muted only while the sword-get scene for sword_id plays.
  SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = true;
  yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvGetSwordStart(int.Parse(json["sword_id"].ToString()), 0, false, false));
  SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = false;
  GetComponent<ForgeStatus>().mForge.CreateStartLockLayerObj.SetActive(value: false);
  SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
 }

 /// <summary>
 /// Sets an amount outright, but only when it lies between 50 and its ceiling; otherwise nothing
 /// changes. It splits the value into digits (275 becomes 2, 7, 5) and writes them to the texts.
 /// Bounds must be refreshed before the buttons, because the buttons read them.
 /// </summary>
 private void SetMaterialNum(int type, int num)
 {
  if (num <= mMaterialNumMax[type] && num >= MATERIAL_NUM_MIN_)
  {
   mMaterialNum[type] = num;
   mDigMaterialNum[type, 0] = num / 100;
   mDigMaterialNum[type, 1] = (num - mDigMaterialNum[type, 0] * 100) / 10;
   mDigMaterialNum[type, 2] = num % 10;
   mScrollNum100[type].GetComponent<Text>().text = mDigMaterialNum[type, 0].ToString();
   mScrollNum10[type].GetComponent<Text>().text = mDigMaterialNum[type, 1].ToString();
   mScrollNum1[type].GetComponent<Text>().text = mDigMaterialNum[type, 2].ToString();
   SetScrollMaxMin(type);
   SetMaterialUpDownBtnActive(type);
  }
 }

 /// <summary>
 /// Applies a step of val by adding each place of val to the matching digit, with no carry. For -10
 /// the parts are 0, -1 and 0, because C# remainders keep their sign, so only the tens digit drops.
 /// With a ceiling of 100 or more, 59 plus 1 stays 59, because the ones digit is clamped to 9.
 /// </summary>
 private void UpdateMaterialNum(int type, int val)
 {
  int num = mMaterialNum[type];
  // Must run before the digit addition; any snap it makes survives the clamping that follows.
  SetMaterialUpDownBtnLimit(type, val);
  mDigMaterialNum[type, 0] += val / 100;
  mDigMaterialNum[type, 1] += val / 10 % 10;
  mDigMaterialNum[type, 2] += val % 10;
  SetScrollMaxMin(type);
  mScrollNum100[type].GetComponent<Text>().text = mDigMaterialNum[type, 0].ToString();
  mScrollNum10[type].GetComponent<Text>().text = mDigMaterialNum[type, 1].ToString();
  mScrollNum1[type].GetComponent<Text>().text = mDigMaterialNum[type, 2].ToString();
  mMaterialNum[type] = mDigMaterialNum[type, 0] * 100 + mDigMaterialNum[type, 1] * 10 + mDigMaterialNum[type, 2];
  SetMaterialUpDownBtnActive(type);
  // The sound plays only when the clamped amount really changed.
  if (mMaterialNum[type] != num)
  {
   PlaySeSelect();
  }
 }

 /// <summary>
 /// Rebuilds every amount from the digit texts, which other components may edit, then clamps the
 /// digits and writes them back; non-numeric text makes int.Parse throw.
 /// </summary>
 public void SetMaterialTextToNum()
 {
  for (int i = 0; i < mMaterialNum.Length; i++)
  {
   mDigMaterialNum[i, 0] = int.Parse(mScrollNum100[i].GetComponent<Text>().text);
   mDigMaterialNum[i, 1] = int.Parse(mScrollNum10[i].GetComponent<Text>().text);
   mDigMaterialNum[i, 2] = int.Parse(mScrollNum1[i].GetComponent<Text>().text);
   SetScrollMaxMin(i);
   mMaterialNum[i] = mDigMaterialNum[i, 0] * 100 + mDigMaterialNum[i, 1] * 10 + mDigMaterialNum[i, 2];
   mScrollNum100[i].GetComponent<Text>().text = mDigMaterialNum[i, 0].ToString();
   mScrollNum10[i].GetComponent<Text>().text = mDigMaterialNum[i, 1].ToString();
   mScrollNum1[i].GetComponent<Text>().text = mDigMaterialNum[i, 2].ToString();
   SetMaterialUpDownBtnActive(i);
  }
 }

 /// <summary>
 /// Keeps one material's digits between 50 and its ceiling and records each digit's range. The
 /// ceiling's digits come from the ceiling itself (299 gives 2, 9, 9), and the floor digits 0, 5, 0
 /// stand for 50.
 /// </summary>
 private void SetScrollMaxMin(int type)
 {
  int num = type;
  int[] array = new int[3]
  {
			mMaterialNumMax[num] / 100,
			(mMaterialNumMax[num] - mMaterialNumMax[num] / 100 * 100) / 10,
			mMaterialNumMax[num] % 10
  };
  int[] array2 = new int[3]
  {
			0,
			5,
			0
  };
  if (mDigMaterialNum[type, 0] > array[0])
  {
   mDigMaterialNum[type, 0] = array[0];
  }
  if (mDigMaterialNum[type, 0] < 0)
  {
   mDigMaterialNum[type, 0] = 0;
  }
  mDigMaterialNumMax[type, 0] = array[0];
  mDigMaterialNumMin[type, 0] = 0;
  // When hundreds equal the ceiling's, tens may not pass the ceiling's tens, and ones may not pass
  // the ceiling's ones while tens also match; for example, ceiling 123 with digits 1, 3, 7 becomes
  // 1, 2, 3.
  if (mDigMaterialNum[num, 0] >= array[0])
  {
   for (int i = 1; i < array.Length; i++)
   {
    if (i == array.Length - 2)
    {
     if (mDigMaterialNum[type, i] > array[i])
     {
      mDigMaterialNum[type, i] = array[i];
     }
     mDigMaterialNumMax[type, i] = array[i];
     // The tens floor is 0 when the ceiling has a hundreds digit, else 5, so a ceiling of 80
     // allows tens from 5 to 8.
     if (array[0] > array2[0])
     {
      if (mDigMaterialNum[type, i] < 0)
      {
       mDigMaterialNum[type, i] = 0;
      }
      mDigMaterialNumMin[type, i] = 0;
     }
     else
     {
      if (mDigMaterialNum[type, i] < array2[i])
      {
       mDigMaterialNum[type, i] = array2[i];
      }
      mDigMaterialNumMin[type, i] = array2[i];
     }
    }
    else
    {
     if (i != array.Length - 1)
     {
      continue;
     }
     if (mDigMaterialNum[type, i - 1] == array[i - 1] && mDigMaterialNum[type, i] > array[i])
     {
      mDigMaterialNum[type, i] = array[i];
     }
     else if (mDigMaterialNum[type, i] > 9)
     {
      mDigMaterialNum[type, i] = 9;
     }
     if (mDigMaterialNum[type, i] < 0)
     {
      mDigMaterialNum[type, i] = 0;
     }
     if (mDigMaterialNum[type, i - 1] == array[i - 1])
     {
      mDigMaterialNumMax[type, i] = array[i];
     }
     else
     {
      mDigMaterialNumMax[type, i] = 9;
     }
     mDigMaterialNumMin[type, i] = 0;
    }
   }
   return;
  }
  // Hundreds of 0 under a ceiling of 100 or more: tens run from 5 to 9 and ones from 0 to 9, which
  // keeps the amount at 50 or more.
  if (mDigMaterialNum[num, 0] <= array2[0])
  {
   for (int j = 1; j < array2.Length; j++)
   {
    if (mDigMaterialNum[type, j] > 9)
    {
     mDigMaterialNum[type, j] = 9;
    }
    if (mDigMaterialNum[type, j] < array2[j])
    {
     mDigMaterialNum[type, j] = array2[j];
    }
    mDigMaterialNumMax[type, j] = 9;
    mDigMaterialNumMin[type, j] = array2[j];
   }
   return;
  }
  // Hundreds strictly between floor and ceiling leave both lower digits free from 0 to 9.
  for (int k = 1; k < array.Length; k++)
  {
   if (mDigMaterialNum[type, k] > 9)
   {
    mDigMaterialNum[type, k] = 9;
   }
   if (mDigMaterialNum[type, k] < 0)
   {
    mDigMaterialNum[type, k] = 0;
   }
   mDigMaterialNumMax[type, k] = 9;
   mDigMaterialNumMin[type, k] = 0;
  }
 }

 /// <summary>
 /// Hundreds buttons depend only on whether the whole amount is below its ceiling or above 50; tens
 /// and ones buttons also need their digit inside its range. Child 1 of each button is shown
 /// exactly when that button is disabled.
 /// </summary>
 private void SetMaterialUpDownBtnActive(int type)
 {
  bool flag = mMaterialNum[type] < mMaterialNumMax[type];
  bool flag2 = mMaterialNum[type] > MATERIAL_NUM_MIN_;
  mMaterialUpBtn[type * mDigMaterialNum.GetLength(1)].GetComponent<Button>().enabled = flag;
  mMaterialDownBtn[type * mDigMaterialNum.GetLength(1)].GetComponent<Button>().enabled = flag2;
  mMaterialUpBtn[type * mDigMaterialNum.GetLength(1)].transform.GetChild(1).gameObject.SetActive(!flag);
  mMaterialDownBtn[type * mDigMaterialNum.GetLength(1)].transform.GetChild(1).gameObject.SetActive(!flag2);
  for (int i = 1; i < mDigMaterialNum.GetLength(1); i++)
  {
   mMaterialUpBtn[type * mDigMaterialNum.GetLength(1) + i].GetComponent<Button>().enabled = flag && mDigMaterialNum[type, i] < mDigMaterialNumMax[type, i];
   mMaterialDownBtn[type * mDigMaterialNum.GetLength(1) + i].GetComponent<Button>().enabled = flag2 && mDigMaterialNum[type, i] > mDigMaterialNumMin[type, i];
   mMaterialUpBtn[type * mDigMaterialNum.GetLength(1) + i].transform.GetChild(1).gameObject.SetActive(!mMaterialUpBtn[type * mDigMaterialNum.GetLength(1) + i].GetComponent<Button>().enabled);
   mMaterialDownBtn[type * mDigMaterialNum.GetLength(1) + i].transform.GetChild(1).gameObject.SetActive(!mMaterialDownBtn[type * mDigMaterialNum.GetLength(1) + i].GetComponent<Button>().enabled);
  }
 }

 /// <summary>
 /// Steps smaller than 100 either way are left to digit clamping. A hundreds step whose digit is
 /// already at its bound snaps the whole amount instead: with ceiling 299, pressing +100 at 250
 /// gives 299.
 /// </summary>
 private void SetMaterialUpDownBtnLimit(int type, int value)
 {
  if (value < 100 && value > -100)
  {
   return;
  }
  if (value >= 100 && mDigMaterialNum[type, 0] >= mDigMaterialNumMax[type, 0])
  {
   SetMaterialNum(type, mMaterialNumMax[type]);
  }
  if (value <= -100 && mDigMaterialNum[type, 0] <= mDigMaterialNumMin[type, 0])
  {
   SetMaterialNum(type, MATERIAL_NUM_MIN_);
  }
 }

 public void PlaySeSelect()
 {
  SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(mSelectSe);
 }
}
}
