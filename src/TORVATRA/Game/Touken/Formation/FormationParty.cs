/*
 * Runs a party formation screen as a four-step state machine driven from Update: load data, wait
 * while the load runs, fade in, then poll the party tabs each frame. InitSwordInfo loads asset
 * bundles, calls "/party/list" and fills static tables shared with FormationSword and
 * FormationEquip: sword JSON and lock state by serial id, the equipment list, and which serial id
 * sits in each of the four parties' six slots. SetPartyInfo paints three scroll pages (previous,
 * current and next party) from those tables. Button handlers open the detail, sword change, remove
 * and equip views and register back-key callbacks. Card and bust-up assets are kept in Pool by
 * path, so a path already pooled is not loaded from its bundle again.
 */
using TORVATRA.Game.Touken.Common;
using System.Collections;
using TORVATRA.Game.Touken.Error;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.ViewHelper;
using TORVATRA.Game.Touken.Util;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Formation
{
	public class FormationParty : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// Signature shared by the four step methods that Update picks by mRNo.
		/// </summary>
		private delegate void UPDATE_FUNC();

		/// <summary>
		/// Zero-based party indices; server keys are one-based, so code adds 1 when building JSON
		/// keys such as "1".."4".
		/// </summary>
		private const int PARTY_NO_01_ = 0;

		private const int PARTY_NO_02_ = 1;

		private const int PARTY_NO_03_ = 2;

		private const int PARTY_NO_04_ = 3;

		private const int PARTY_NO_MAX_ = 4;

		/// <summary>
		/// Slots per party; many loops below hardcode 6 instead of reading this.
		/// </summary>
		public const int PARTY_MEMBER_MAX_ = 6;

		private const int PARTY_MEMBER_NULL_ = -1;

		public const int EQUIP_MAX_ = 5;

		/// <summary>
		/// Step values for mRNo, which must match the order of updateFuncs in Update: 1 loads data,
		/// 0 idles while the load coroutine runs, 2 fades in, 3 is the main loop.
		/// </summary>
		private const int UPDATE_RNO_STAY_ = 0;

		private const int UPDATE_RNO_DATA_ = 1;

		private const int UPDATE_RNO_FADEIN_ = 2;

		private const int UPDATE_RNO_MAIN_ = 3;

		public AudioClip BGM;

		public AudioClip mSelectSe;

		public AudioClip mPartyChangeSe;

		public AudioClip mCancelSe;

		public AudioClip mPagerSe;

		public GameObject mItemUse;

		public Camera mCanvasCamera;

		public TORVATRA.Game.Touken.Conf.PlayerData mConfPlayer;

		public TORVATRA.Game.Touken.Conf.SwordInfoSprite mSwordInfo;

		public GameObject mPartyUI;

		public GameObject mEquipUI;

		public GameObject mSwordUI;

		public GameObject[] mPartyTab;

		public GameObject[] mPartyTabNot;

		public ListScroll mScrollParty;

		public GameObject mCharaDetail;

		public GameObject mDetailChangeBtn;

		public GameObject mDetailRemoveBtn;

		public GameObject mDetailEquipBtn;

		public GameObject mDetailCard;

		public GameObject mRecoveryBtn;

		public GameObject mRecoveryPop;

		public GameObject mFlickArrow;

		public GameObject[] mListParent;

		public Sprite[] mPartyNum;

		public Sprite[] mPartyNumBack;

		/// <summary>
		/// Zero-based index of the party currently shown; static, so it holds its value across
		/// instances until OnEnable resets it to 0.
		/// </summary>
		public static int mPartyId;

		/// <summary>
		/// One more than the index of the last party whose locked tab is inactive; SetPartyInfo
		/// skips pages whose party index is not below it.
		/// </summary>
		private int mPartyMax;

		/// <summary>
		/// Which of two status panels each slot shows; StatusChange cycles it between 0 and 1.
		/// </summary>
		public static int mStatusId;

		/// <summary>
		/// Zero-based slot chosen in SelectBtn; RemoveSword and EquipBtn read it.
		/// </summary>
		public static int mMemberId;

		/// <summary>
		/// The "party" object of the /party/list response, keyed by the one-based party number as a
		/// string.
		/// </summary>
		public static JsonData mJsonStatus;

		private int mRNo;

		/// <summary>
		/// Indexed [page, slot]: three scroll pages of six slot views, filled in OnEnable from the
		/// children of mListParent.
		/// </summary>
		private FormationStatus[,] mPartyObj = new FormationStatus[3, 6];

		/// <summary>
		/// Only the entry of the party current at load time is written, in InitSwordInfo.
		/// </summary>
		private int[] mPartyStatus = new int[4];

		/// <summary>
		/// Assets by bundle path, filled by CachedObject and checked by BundleListAdd.
		/// </summary>
		private Dictionary<string, Object> _Pool = new Dictionary<string, Object>();

		/// <summary>
		/// Per party, slot index to sword serial id; an empty string marks an empty slot.
		/// </summary>
		public static Dictionary<int, string>[] mJsonParty = new Dictionary<int, string>[]
		{
			new Dictionary<int, string>(),
			new Dictionary<int, string>(),
			new Dictionary<int, string>(),
			new Dictionary<int, string>()
		};

		public Dictionary<string, Object> Pool
		{
			get
			{
				return this._Pool;
			}
		}

		private void OnEnable()
		{
			this.mConfPlayer = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
			this.mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;
			FormationParty.mPartyId = 0;
			FormationParty.mStatusId = 0;
			// Step 1, so the next Update starts the data load.
			this.mRNo = 1;
			Color color = SingletonMonoBehaviour<SceneManager>.Instance.FadeObj.GetComponent<Image>().color;
			// Alpha 1 keeps the screen fully covered until FadeIn runs after loading.
			SingletonMonoBehaviour<SceneManager>.Instance.FadeObj.GetComponent<Image>().color = new Color(color.r, color.g, color.b, 1f);
			// The array is 3 by 6, so more than three list parents or six children per parent
			// would throw IndexOutOfRangeException.
			for (int i = 0; i < this.mListParent.Length; i++)
			{
				for (int j = 0; j < this.mListParent[i].transform.childCount; j++)
				{
					this.mPartyObj[i, j] = this.mListParent[i].transform.GetChild(j).gameObject.GetComponent<FormationStatus>();
				}
			}
			this.mFlickArrow.SetActive(false);
			this.mPartyUI.SetActive(true);
			this.mEquipUI.SetActive(false);
			this.mSwordUI.SetActive(false);
		}

		private void OnDestroy()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.StopSound("GetSword_Bgm");
		}

		private void Update()
		{
			// Built every frame; index order must match the UPDATE_RNO_ constants.
			FormationParty.UPDATE_FUNC[] updateFuncs = new FormationParty.UPDATE_FUNC[]
			{
				new FormationParty.UPDATE_FUNC(this.UpdateStay),
				new FormationParty.UPDATE_FUNC(this.UpdateData),
				new FormationParty.UPDATE_FUNC(this.UpdateFadein),
				new FormationParty.UPDATE_FUNC(this.UpdateMain)
			};
			updateFuncs[this.mRNo]();
		}

		private void UpdateStay()
		{
		}

		private void UpdateData()
		{
			base.StartCoroutine(this.InitSwordInfo());
			// Set to the idle step at once so the coroutine is started only one time; the
			// coroutine itself moves on to step 2.
			this.mRNo = 0;
		}

		private IEnumerator InitSwordInfo()
		{
			// Bundles are loaded first, so the header, sounds and tutorial canvas exist before the
			// server reply is processed.
			yield return base.StartCoroutine(this.BundleLoad());
			SingletonMonoBehaviour<TutorialManager>.Instance.Initialize();
			ToukenAppServerRequest request = new ToukenAppServerRequest(this);
			yield return base.StartCoroutine(request.api("/party/list", null, true));
			JsonData json = request.getReceiveJsonData();
			// The error check runs before the null test; a null reply skips every table fill but
			// still leads to the fade-in step.
			ErrorCheck.ErrorStatusCheck(json);
			if (json != null)
			{
				yield return base.StartCoroutine(SingletonMonoBehaviour<SwordIconDownloadManager>.Instance.DownloadSwordIcon(json));
				FormationParty.mJsonStatus = json["party"];
				FormationSword.mJsonSword.Clear();
				FormationSword.mLockStateList.Clear();
				// Each sword is indexed by its serial_id text, and its "protect" value is parsed
				// as an int lock state.
				for (int i = 0; i < json["sword"].Count; i++)
				{
					FormationSword.mJsonSword[json["sword"][i]["serial_id"].ToString()] = json["sword"][i];
					FormationSword.mLockStateList[json["sword"][i]["serial_id"].ToString()] = int.Parse(json["sword"][i]["protect"].ToString());
				}
				FormationEquip.mJsonEquip.Clear();
				// The whole equip array is stored as the only element, which later code reads as
				// mJsonEquip[0].
				FormationEquip.mJsonEquip.Add(json["equip"]);
				// Keys are one-based: j = 0, k = 0 reads party["1"]["slot"]["1"]["serial_id"].
				for (int j = 0; j < 4; j++)
				{
					for (int k = 0; k < 6; k++)
					{
						// Reset first, so a slot with a null serial_id stays empty.
						FormationParty.mJsonParty[j][k] = string.Empty;
						if (json["party"][(j + 1).ToString()]["slot"][(k + 1).ToString()]["serial_id"] != null)
						{
							FormationParty.mJsonParty[j][k] = json["party"][(j + 1).ToString()]["slot"][(k + 1).ToString()]["serial_id"].ToString();
						}
					}
					// Set on every pass, so the last pass (j = 3) decides and leaves the arrow
					// active.
					this.mFlickArrow.SetActive(j >= 1);
					// Status "0" shows the locked tab instead of the normal one.
					this.mPartyTab[j].SetActive(json["party"][(j + 1).ToString()]["status"].ToString() != 0.ToString());
					this.mPartyTabNot[j].SetActive(json["party"][(j + 1).ToString()]["status"].ToString() == 0.ToString());
					// For example, parties 1 to 3 unlocked and party 4 locked gives mPartyMax 3
					// and NodeMaxCount 2; the last unlocked party sets the values, whatever lies
					// before it.
					if (!this.mPartyTabNot[j].activeInHierarchy)
					{
						this.mPartyMax = j + 1;
						this.mScrollParty.NodeMaxCount = j;
					}
				}
				// Runs after NodeMaxCount is final, so the scroll is built with the page count
				// just computed.
				this.mScrollParty.InitScroll();
				JsonData json_party = json["party"][(FormationParty.mPartyId + 1).ToString()];
				this.mPartyStatus[FormationParty.mPartyId] = int.Parse(json_party["status"].ToString());
				// The display callback is wired before InitData so the list can use it while
				// building.
				base.GetComponent<SwordScrollList>().mSetSwordInfo = new SwordScrollList.SET_SWORD_DISP_FUNC(base.GetComponent<FormationSword>().SetSwordDisp);
				base.GetComponent<SwordScrollList>().InitData(json);
				this.SetPartyInfo(json["party"][(FormationParty.mPartyId + 1).ToString()]);
				// Sword fields that hold equipment or horse serial ids.
				string[] json_key_tbl = new string[]
				{
					"equip_serial_id1",
					"equip_serial_id2",
					"equip_serial_id3",
					"horse_serial_id"
				};
				// Collects every equipment and horse serial id held by any sword, one Add per
				// non-null field.
				FormationEquip.mUseEquip.Clear();
				for (int l = 0; l < json["sword"].Count; l++)
				{
					for (int m = 0; m < json_key_tbl.Length; m++)
					{
						if (json["sword"][l][json_key_tbl[m]] != null)
						{
							FormationEquip.mUseEquip.Add(int.Parse(json["sword"][l][json_key_tbl[m]].ToString()));
						}
					}
				}
			}
			// Reached on both paths, so the recovery button and step 2 follow even a null reply.
			this.mRecoveryBtn.SetActive(true);
			this.mRNo = 2;
		}

		private void UpdateFadein()
		{
			this.FadeIn();
		}

		/// <summary>
		/// Collects header bundles, the BGM, four sound effects, the item-use prefab and, while the
		/// summary tutorial is incomplete, the formation tutorial canvas; loads them in one call,
		/// then assigns each asset by the same path string.
		/// </summary>
		private IEnumerator BundleLoad()
		{
			List<string> BundleList = new List<string>();
			string bgmPath = AssetPathUtil.GetBGMPath(2);
			foreach (string Path in base.GetComponent<HeaderContentsManager>().HeaderBundlePath())
			{
				BundleList.Add(Path);
			}
			BundleList.Add(bgmPath);
			BundleList.Add(AssetPathUtil.GetSEPath(2, true));
			BundleList.Add(AssetPathUtil.GetSEPath(3, true));
			BundleList.Add(AssetPathUtil.GetSEPath(4, true));
			BundleList.Add(AssetPathUtil.GetSEPath(5, false));
			BundleList.Add("Touken/Prefabs/Effects/Formation/ItemUseSound.prefab");
			uint currentTutorial = (uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial;
			string formationTutorialPath = AssetPathUtil.GetTutorialPrefabPath("TutorialNaviFormationCanvas");
			if (!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_SUMMARY))
			{
				BundleList.Add(formationTutorialPath);
			}
			Dictionary<string, Object> Assets = new Dictionary<string, Object>();
			// Started without yield, so the progress display runs alongside the load.
			base.StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
			yield return base.StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
			// Each lookup rebuilds the key with the same GetSEPath arguments used when listing; a
			// key not in Assets throws KeyNotFoundException.
			this.BGM = (Assets[bgmPath] as AudioClip);
			this.mCancelSe = (Assets[AssetPathUtil.GetSEPath(2, true)] as AudioClip);
			this.mSelectSe = (Assets[AssetPathUtil.GetSEPath(3, true)] as AudioClip);
			this.mPagerSe = (Assets[AssetPathUtil.GetSEPath(4, true)] as AudioClip);
			this.mPartyChangeSe = (Assets[AssetPathUtil.GetSEPath(5, false)] as AudioClip);
			base.GetComponent<SwordScrollList>().mSelectSe = this.mSelectSe;
			GameObject item_se = Assets["Touken/Prefabs/Effects/Formation/ItemUseSound.prefab"] as GameObject;
			// Instantiated and parented with worldPositionStays false, so it keeps its local
			// transform under this object.
			this.mItemUse = UnityEngine.Object.Instantiate<GameObject>(item_se);
			this.mItemUse.transform.SetParent(base.gameObject.transform, false);
			// Same check as above, so the canvas is read only when its path was in the list.
			if (!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_SUMMARY))
			{
				SingletonMonoBehaviour<TutorialManager>.Instance.canvasObject = (Assets[formationTutorialPath] as GameObject);
			}
			HeaderContentsManager header = base.GetComponent<HeaderContentsManager>();
			header.Initialize(Assets);
			// SE path 3 is the select sound, reused for the header button and global menu.
			header.headerButton.SE = (Assets[AssetPathUtil.GetSEPath(3, true)] as AudioClip);
			header.globalMenu.SE = (Assets[AssetPathUtil.GetSEPath(3, true)] as AudioClip);
			yield break;
		}

		/// <summary>
		/// Lasts one frame: starts the BGM and the fade, then switches to the main step.
		/// </summary>
		private void FadeIn()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(this.BGM);
			SingletonMonoBehaviour<SceneManager>.Instance.FadeIn(null, "FadeFlag");
			this.mRNo = 3;
		}

		private void UpdateMain()
		{
			this.PartyTab();
		}

		/// <summary>
		/// Page i of the scroll shows party mPartyId - 1 + i; with mPartyId 0 and mPartyMax 4 the
		/// ids are -1, 0, 1, so page 0 is skipped and pages 1 and 2 show parties 0 and 1.
		/// </summary>
		public void SetPartyInfo(JsonData json_party)
		{
			int[] partyIds = new int[]
			{
				FormationParty.mPartyId - 1,
				FormationParty.mPartyId,
				FormationParty.mPartyId + 1
			};
			for (int i = 0; i <= 2; i++)
			{
				if (partyIds[i] >= 0 && partyIds[i] < this.mPartyMax)
				{
					// The scroll node's tag must be a number naming the mPartyObj page it
					// displays.
					int listIndex = int.Parse(this.mScrollParty.NodeList[i].transform.tag);
					// Slot 0 is the leader; other empty slots can only be chosen once it is
					// filled.
					bool hasLeader = FormationParty.mJsonParty[partyIds[i]][0].Length > 0;
					for (int j = 1; j <= 6; j++)
					{
						GameObject memberObj = this.mPartyObj[listIndex, j - 1].gameObject;
						// Slot 1 gets badge back sprite 0, every later slot sprite 1.
						this.GetStatus(memberObj).mPartyNum.sprite = this.mPartyNum[j - 1];
						this.GetStatus(memberObj).mPartyNumObj.GetComponent<Image>().sprite = this.mPartyNumBack[0];
						if (j > 1)
						{
							this.GetStatus(memberObj).mPartyNumObj.GetComponent<Image>().sprite = this.mPartyNumBack[1];
						}
						int partyStatus = int.Parse(FormationParty.mJsonStatus[(partyIds[i] + 1).ToString()]["status"].ToString());
						memberObj.GetComponent<FormationPartyStatus>().mSelectBtn.SetActive(true);
						if (!(FormationParty.mJsonParty[partyIds[i]][j - 1] == string.Empty))
						{
							// The serial id must exist in mJsonSword, or the lookup throws
							// KeyNotFoundException.
							this.mSwordInfo.SetSwordInfo(memberObj, partyStatus, FormationSword.mJsonSword[FormationParty.mJsonParty[partyIds[i]][j - 1]], FormationEquip.mJsonEquip[0], true);
							this.GetStatus(memberObj).mRecoveryObj.SetActive(true);
						}
						else
						{
							this.mSwordInfo.SetDisp(this.GetStatus(memberObj), false);
							this.GetStatus(memberObj).mRecoveryObj.SetActive(false);
							// For a party with status 2, empty slots cannot be selected.
							if (partyStatus == 2)
							{
								memberObj.GetComponent<FormationPartyStatus>().mSelectBtn.SetActive(false);
							}
							if (!hasLeader && j > 1)
							{
								memberObj.GetComponent<FormationPartyStatus>().mSelectBtn.SetActive(false);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// A tab toggle that is on but differs from mPartyId switches party: sound, scroll position
		/// and pages follow the tab.
		/// </summary>
		private void PartyTab()
		{
			for (int i = 0; i <= 3; i++)
			{
				if (this.mPartyTab[i].GetComponent<Toggle>().isOn && FormationParty.mPartyId != i)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.mSelectSe);
					FormationParty.mPartyId = i;
					this.mScrollParty.NodeCount = i;
					this.SetPartyInfo(FormationParty.mJsonStatus[(FormationParty.mPartyId + 1).ToString()]);
					this.mScrollParty.GetComponent<ListScroll>().UseBtUnLock();
				}
			}
		}

		/// <summary>
		/// Takes the first toggled slot on the centre page and clears the toggle; an empty slot
		/// goes straight to the sword change screen, a filled one opens the detail card.
		/// </summary>
		public void SelectBtn(bool val)
		{
			for (int i = 0; i < 6; i++)
			{
				if (this.GetSwordObj(i).mSelectBtn.isOn)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.mSelectSe);
					this.GetSwordObj(i).mSelectBtn.isOn = false;
					FormationParty.mMemberId = i;
					if (FormationParty.mJsonParty[FormationParty.mPartyId][i].Length <= 0)
					{
						this.mDetailRemoveBtn.SetActive(false);
						this.mDetailEquipBtn.SetActive(false);
						this.mSwordInfo.SetDisp(this.GetStatus(this.mCharaDetail), false);
						this.SwordChangeBtn();
						// Returns before the back-key registration below, which SwordChangeBtn
						// does itself.
						return;
					}
					else
					{
						base.GetComponent<FormationEquip>().SetSwordCard(this.mDetailCard, this.GetSwordObj(FormationParty.mMemberId), FormationSword.mJsonSword[FormationParty.mJsonParty[FormationParty.mPartyId][FormationParty.mMemberId]], int.Parse(FormationParty.mJsonStatus[(FormationParty.mPartyId + 1).ToString()]["status"].ToString()));
						base.StartCoroutine(this.SetCardImageAssetBundle(this.mDetailCard, int.Parse(FormationSword.mJsonSword[FormationParty.mJsonParty[FormationParty.mPartyId][FormationParty.mMemberId]]["sword_id"].ToString()), FormationSword.mJsonSword[FormationParty.mJsonParty[FormationParty.mPartyId][FormationParty.mMemberId]]));
						// Scrolling is disabled while the detail card is open;
						// ToukenDetailCloseBtn and SwordChangeBtn turn it back on.
						this.mScrollParty.enabled = false;
						this.mSwordInfo.SetDisp(this.GetStatus(this.mCharaDetail), true);
						this.DetailStatusCopy(this.GetStatus(this.mCharaDetail), this.GetSwordObj(i));
						this.mCharaDetail.SetActive(true);
						this.mDetailChangeBtn.SetActive(true);
						this.mDetailRemoveBtn.SetActive(true);
						this.mDetailEquipBtn.SetActive(true);
						int otherMemberLength = 0;
						// Sums the serial id lengths of slots 2 to 6, so the total is 0 only when
						// all of them are empty.
						for (int j = 1; j < 6; j++)
						{
							otherMemberLength += FormationParty.mJsonParty[FormationParty.mPartyId][j].Length;
						}
						// Non-leaders can always be removed; a leader only in parties 2 to 4 and
						// only when alone, so the first party's leader never can.
						this.mDetailRemoveBtn.SetActive(FormationParty.mMemberId != 0 || (FormationParty.mPartyId > 0 && otherMemberLength <= 0));
						// Status 2 blocks both change and removal.
						if (int.Parse(FormationParty.mJsonStatus[(FormationParty.mPartyId + 1).ToString()]["status"].ToString()) == 2)
						{
							this.mDetailChangeBtn.SetActive(false);
							this.mDetailRemoveBtn.SetActive(false);
						}
					}
				}
			}
			// The close handler and select sound are registered after the loop, even when no
			// toggle was on.
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(this.ToukenDetailCloseBtn));
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(this.PlaySeSelect));
		}

		/// <summary>
		/// Clears the first child of the position, then loads the bust-up prefab and talk sprite
		/// for the id padded to six digits (12 becomes "000012") and places a new instance there.
		/// </summary>
		public IEnumerator SetSwordImageAssetBundle(GameObject bust_up_pos, int sword_id)
		{
			if (bust_up_pos.transform.childCount > 0)
			{
				UnityEngine.Object.Destroy(bust_up_pos.transform.GetChild(0).gameObject);
			}
			string swordBustUpPath = "Touken/Prefabs/Characters/Bustup/" + sword_id.ToString("d6") + ".prefab";
			string swordSpritePath = AssetPathUtil.GetSwordSpritePath(sword_id) + "Talk/" + sword_id.ToString("d6") + "_Normal.png";
			List<string> BundleList = new List<string>();
			BundleList.Add(swordBustUpPath);
			BundleList.Add(swordSpritePath);
			List<string> Bundles = this.BundleListAdd(BundleList);
			Dictionary<string, Object> Assets = new Dictionary<string, Object>();
			// When every path is pooled, no bundle load happens and CachedObject serves the assets
			// from Pool.
			if (Bundles.Count > 0)
			{
				SingletonMonoBehaviour<AssetBundleManager>.Instance.InitCount(Bundles);
				base.StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
				yield return base.StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(Bundles, Assets));
			}
			GameObject sword_prefab = UnityEngine.Object.Instantiate(this.CachedObject(Assets, swordBustUpPath)) as GameObject;
			sword_prefab.GetComponent<Image>().sprite = (this.CachedObject(Assets, swordSpritePath) as Sprite);
			sword_prefab.transform.SetParent(bust_up_pos.transform, false);
			yield break;
		}

		/// <summary>
		/// Returns, in order, the paths not yet in Pool; duplicates in the input are kept.
		/// </summary>
		public List<string> BundleListAdd(List<string> bundleList)
		{
			List<string> result = new List<string>();
			using (List<string>.Enumerator enumerator = bundleList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					string path = enumerator.Current;
					if (!this.Pool.ContainsKey(path))
					{
						result.Add(path);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Prefers an asset just loaded into Assets, otherwise the pooled one.
		/// </summary>
		public Object CachedObject(Dictionary<string, Object> Assets, string path)
		{
			// Returned when the path is in neither dictionary; an "as GameObject" or "as Sprite"
			// cast of it yields null.
			Object cached = new Object();
			if (Assets.ContainsKey(path))
			{
				cached = Assets[path];
				// An entry the pool already holds for this path is overwritten.
				this.Pool[path] = Assets[path];
			}
			else if (this.Pool.ContainsKey(path))
			{
				cached = this.Pool[path];
			}
			return cached;
		}

		public void StatusChange()
		{
			// Cycles 0, 1, 0; each of the 18 slot views then shows panel 01 for 0 and panel 02 for
			// 1.
			FormationParty.mStatusId++;
			if (FormationParty.mStatusId >= 2)
			{
				FormationParty.mStatusId = 0;
			}
			for (int i = 0; i <= 2; i++)
			{
				for (int j = 0; j < 6; j++)
				{
					this.mPartyObj[i, j].mPartyStatus01.SetActive(FormationParty.mStatusId == 0);
					this.mPartyObj[i, j].mPartyStatus02.SetActive(FormationParty.mStatusId == 1);
				}
			}
		}

		public void RecoveryBtn()
		{
			base.GetComponent<FormationRecovery>().Initialize();
			this.mRecoveryPop.SetActive(true);
			// The popup's close handler and the select sound become the back-key actions.
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(base.GetComponent<FormationRecovery>().CloseBtn));
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(this.PlaySeSelect));
		}

		public void ToukenDetailCloseBtn()
		{
			// Re-enables the scrolling that SelectBtn turned off before clearing back-key actions.
			base.GetComponent<FormationParty>().mScrollParty.enabled = true;
			this.mCharaDetail.SetActive(false);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		/// <summary>
		/// Swaps the party UI for the sword UI; back-key actions are reset before the return
		/// handler and cancel sound are added.
		/// </summary>
		public void SwordChangeBtn()
		{
			base.GetComponent<FormationSword>().Initialize();
			this.mSwordUI.SetActive(true);
			base.GetComponent<FormationParty>().mScrollParty.enabled = true;
			this.mPartyUI.SetActive(false);
			this.mCharaDetail.SetActive(false);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(base.GetComponent<FormationSword>().ReturnBtn));
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(this.PlaySeCancel));
		}

		public void RemoveBtn()
		{
			// Only slot indices 0 to 5 are sent.
			if (FormationParty.mMemberId >= 6)
			{
				return;
			}
			base.StartCoroutine(this.RemoveSword());
		}

		/// <summary>
		/// Input is masked during the request; values are one-based, so party 0 slot 2 sends
		/// party_no "1" and order "3".
		/// </summary>
		private IEnumerator RemoveSword()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("party_no", (FormationParty.mPartyId + 1).ToString());
			param.Add("order", (FormationParty.mMemberId + 1).ToString());
			param.Add("serial_id", FormationParty.mJsonParty[FormationParty.mPartyId][FormationParty.mMemberId]);
			ToukenAppServerRequest req = new ToukenAppServerRequest(this);
			yield return base.StartCoroutine(req.api("/party/removesword", param, false));
			ErrorCheck.ErrorStatusCheck(req.getReceiveJsonData());
			// The local slot is cleared and the pages repainted from the tables.
			FormationParty.mJsonParty[FormationParty.mPartyId][FormationParty.mMemberId] = string.Empty;
			this.mSwordInfo.SetDisp(this.GetSwordObj(FormationParty.mMemberId), false);
			this.SetPartyInfo(FormationParty.mJsonStatus[(FormationParty.mPartyId + 1).ToString()]);
			// The current page number is read first so the same page is reapplied after
			// mSelectPage is set to -1.
			int page_no = base.GetComponent<SwordScrollList>().GetPageNo();
			base.GetComponent<SwordScrollList>().mSelectPage = -1;
			base.GetComponent<SwordScrollList>().SetPageNo(page_no);
			this.ToukenDetailCloseBtn();
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
			yield break;
		}

		/// <summary>
		/// Opens the equip view for the selected member; equip actions are blocked when the party's
		/// status or the sword's own status is 2.
		/// </summary>
		public void EquipBtn()
		{
			base.GetComponent<FormationEquip>().Initialize();
			// The member's slot must be filled, since its serial id is looked up in mJsonSword.
			base.GetComponent<FormationEquip>().EquipStatusCopy(this.GetSwordObj(FormationParty.mMemberId), FormationSword.mJsonSword[FormationParty.mJsonParty[FormationParty.mPartyId][FormationParty.mMemberId]], int.Parse(FormationParty.mJsonStatus[(FormationParty.mPartyId + 1).ToString()]["status"].ToString()));
			int status = int.Parse(FormationParty.mJsonStatus[(FormationParty.mPartyId + 1).ToString()]["status"].ToString());
			if (status == 2)
			{
				base.GetComponent<FormationEquip>().SetNotEquipAction(true);
			}
			status = int.Parse(FormationSword.mJsonSword[FormationParty.mJsonParty[FormationParty.mPartyId][FormationParty.mMemberId]]["status"].ToString());
			if (status == 2)
			{
				base.GetComponent<FormationEquip>().SetNotEquipAction(true);
			}
			this.mEquipUI.SetActive(true);
			base.StartCoroutine(this.SetCardImageAssetBundle(base.GetComponent<FormationEquip>().mEquipChara, int.Parse(FormationSword.mJsonSword[FormationParty.mJsonParty[FormationParty.mPartyId][FormationParty.mMemberId]]["sword_id"].ToString()), FormationSword.mJsonSword[FormationParty.mJsonParty[FormationParty.mPartyId][FormationParty.mMemberId]]));
			// Back-key actions are reset, then the equip close handler and cancel sound are added.
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(base.GetComponent<FormationEquip>().CloseBtn));
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(this.PlaySeCancel));
		}

		/// <summary>
		/// Hides the card contents while the card prefab for the padded sword id is loaded or taken
		/// from Pool, then sets face and name sprites from it.
		/// </summary>
		public IEnumerator SetCardImageAssetBundle(GameObject obj, int sword_id, JsonData json_member)
		{
			obj.GetComponent<FormationStatus>().mScriptObj.SetActive(false);
			string swordCardPath = "Touken/Prefabs/Characters/Cards/" + sword_id.ToString("d6") + ".prefab";
			List<string> BundleList = new List<string>();
			BundleList.Add(swordCardPath);
			List<string> Bundles = this.BundleListAdd(BundleList);
			Dictionary<string, Object> Assets = new Dictionary<string, Object>();
			if (Bundles.Count > 0)
			{
				SingletonMonoBehaviour<AssetBundleManager>.Instance.InitCount(Bundles);
				base.StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
				yield return base.StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(Bundles, Assets));
			}
			GameObject sword_prefab = this.CachedObject(Assets, swordCardPath) as GameObject;
			obj.GetComponent<FormationStatus>().mScriptObj.SetActive(true);
			obj.GetComponent<FormationStatus>().mCharaFace.sprite = sword_prefab.GetComponent<FormationAssetSword>().mCardChara;
			obj.GetComponent<FormationStatus>().mPartyNum.sprite = sword_prefab.GetComponent<FormationAssetSword>().mCardName;
			// Only when the view has a symbol object; it shows when the master table's Symbol is
			// 2.
			if (obj.GetComponent<FormationStatus>().mUltimateSymbol)
			{
				bool isSymbol = SwordMasterTable.getData(sword_id).Symbol == 2;
				obj.GetComponent<FormationStatus>().mUltimateSymbol.SetActive(isSymbol);
			}
			int hp = int.Parse(json_member["hp"].ToString());
			int max_hp = int.Parse(json_member["hp_max"].ToString());
			// An injury level of 2 or more shows the damaged face, unless CheckExamVersion is
			// true, which restores the normal face.
			if (PartyHelper.getInjury(hp, max_hp) >= 2)
			{
				obj.GetComponent<FormationStatus>().mCharaFace.sprite = sword_prefab.GetComponent<FormationAssetSword>().mCardCharaDamage;
				if (TORVATRA.Game.Touken.Conf.SwordInfoSprite.CheckExamVersion())
				{
					obj.GetComponent<FormationStatus>().mCharaFace.sprite = sword_prefab.GetComponent<FormationAssetSword>().mCardChara;
				}
			}
			yield break;
		}

		/// <summary>
		/// Scroll-to-tab direction: mPartyId is set before the toggle, so PartyTab then sees no
		/// change and does not repaint or play the sound again.
		/// </summary>
		public void AddFuncUpdatePartyTab()
		{
			FormationParty.mPartyId = this.mScrollParty.NodeCount;
			this.mPartyTab[FormationParty.mPartyId].GetComponent<Toggle>().isOn = true;
			this.SetPartyInfo(FormationParty.mJsonStatus[(FormationParty.mPartyId + 1).ToString()]);
		}

		/// <summary>
		/// Copies texts, visibility, sprites and gauge fills from a slot view to the detail panel;
		/// the loops use the detail arrays' lengths, so the member's arrays must be at least as
		/// long.
		/// </summary>
		public void DetailStatusCopy(FormationStatus detail, FormationStatus member)
		{
			detail.mCharaName.text = member.mCharaName.text;
			detail.mSwordTypeNameText.text = member.mSwordTypeNameText.text;
			detail.mLv.text = member.mLv.text;
			detail.mHpText.text = member.mHpText.text;
			detail.Dageki.text = member.Dageki.text;
			detail.Tousotu.text = member.Tousotu.text;
			detail.Kidou.text = member.Kidou.text;
			detail.Syoryoku.text = member.Syoryoku.text;
			detail.Hani.text = member.Hani.text;
			detail.Hisatu.text = member.Hisatu.text;
			detail.Teisatu.text = member.Teisatu.text;
			detail.Inpei.text = member.Inpei.text;
			detail.Seizon.text = member.Seizon.text;
			detail.Hei.text = member.Hei.text;
			detail.UmaName.text = member.UmaName.text;
			detail.OmamoriName.text = member.OmamoriName.text;
			for (int i = 0; i < detail.HeiBack.Length; i++)
			{
				detail.HeiBack[i].transform.parent.gameObject.SetActive(member.HeiBack[i].transform.parent.gameObject.activeSelf);
				detail.HeiBack[i].sprite = member.HeiBack[i].sprite;
				detail.HeiName[i].text = member.HeiName[i].text;
			}
			for (int j = 0; j < detail.mRarity.Length; j++)
			{
				detail.mRarity[j].gameObject.SetActive(member.mRarity[j].gameObject.activeSelf);
			}
			detail.mHpGauge.GetComponent<Image>().fillAmount = member.mHpGauge.GetComponent<Image>().fillAmount;
			detail.mHpGauge.GetComponent<Image>().sprite = member.mHpGauge.GetComponent<Image>().sprite;
			detail.mExpGauge.GetComponent<Image>().fillAmount = member.mExpGauge.GetComponent<Image>().fillAmount;
		}

		private FormationStatus GetStatus(GameObject obj)
		{
			return obj.GetComponent<FormationStatus>();
		}

		/// <summary>
		/// Node 1 is the centre page, which SetPartyInfo fills with the current party.
		/// </summary>
		public FormationStatus GetSwordObj(int no)
		{
			return this.mPartyObj[int.Parse(this.mScrollParty.NodeList[1].transform.tag), no];
		}

		/// <summary>
		/// These players also serve as back-key callbacks registered above.
		/// </summary>
		public void PlaySeSelect()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.mSelectSe);
		}

		public void PlaySeCancel()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.mCancelSe);
		}

		public void PlaySePager()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.mPagerSe);
		}

		public void PlaySePartyChange()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.mPartyChangeSe);
		}
	}
}
