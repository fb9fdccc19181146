/*
 * Shows one sword's card in the formation screen and loads its face sprite from an asset bundle on
 * demand. InitSetSwordImage uses the static mAssets cache when the sword's prefab is already
 * there. Otherwise it hides the face and sets mRNo to 1, so the next Update starts
 * SetSwordImageAssetBundle. That coroutine stores the loaded prefab in mAssets and applies it if
 * the sword id is still current. The static mBundleList is shared by all instances, so their loads
 * run one after another. BundleListAdd and CachedObject manage a separate per-instance pool keyed
 * by bundle path.
 */
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Formation
{
	public class FormationStatus : TORVATRAMonoBehaviour
	{
		private delegate void VOID_FUNC();

		public GameObject mScriptObj;

		public Toggle mSelectBtn;

		public GameObject mPartyStatus01;

		public GameObject mPartyStatus02;

		public GameObject mUltimateSymbol;

		public Image mCharaFace;

		public Image mDamageState;

		public Image mSwordTypeBack;

		public Image mSwordTypeName;

		public Image mCharaBack;

		public GameObject mRankUp;

		public GameObject mSymbol;

		public GameObject mSakuraAnime;

		public GameObject mFatigue;

		public GameObject mFatigueIcon;

		public Text mCharaName;

		public Text mSwordTypeNameText;

		public Text mLv;

		public RectTransform mHpGauge;

		public Text mHpText;

		public RectTransform mExpGauge;

		public Image[] mRarity;

		public Text Dageki;

		public Text Tousotu;

		public Text Kidou;

		public Text Syoryoku;

		public Text Hani;

		public Text Hisatu;

		public Text Teisatu;

		public Text Inpei;

		public Text Seizon;

		public Text Hei;

		public Image[] HeiBack;

		public Text[] HeiName;

		public Text UmaName;

		public Text OmamoriName;

		public Image mPartyNum;

		public GameObject mPartyNumObj;

		public GameObject mRecoveryObj;

		/// <summary>
		/// Id of the sword this card should show; a load that finishes for a different id leaves
		/// the face unchanged.
		/// </summary>
		public int mSwordId = 0;

		/// <summary>
		/// Update state index, set by InitSetSwordImage, UpdateLoad and OnDisable.
		/// </summary>
		public int mRNo = 0;

		private bool mDmgFLg = false;

		private bool mBrkflg = false;

		private bool mBattleflg = false;

		public GameObject grayOut;

		private Dictionary<string, Object> _Pool = new Dictionary<string, Object>();

		/// <summary>
		/// Shared by all instances; it is non-empty while some instance is loading, which makes
		/// other loads wait.
		/// </summary>
		private static List<string> mBundleList = new List<string>();

		/// <summary>
		/// Set for the whole of a load, including the time spent waiting for other instances.
		/// </summary>
		private bool mLoadPending = false;

		/// <summary>
		/// True only while this instance's path is in mBundleList.
		/// </summary>
		private bool mOwnsBundle = false;

		/// <summary>
		/// Loaded icon prefabs by sword id, shared by all instances and never cleared in this
		/// class.
		/// </summary>
		public static Dictionary<int, Object> mAssets = new Dictionary<int, Object>();

		public Dictionary<string, Object> Pool => _Pool;

		private void Update()
		{
			// Indexed by mRNo, so only 0 and 1 are valid; state 1 lasts one frame because
			// UpdateLoad resets it to 0.
			VOID_FUNC[] funcs = new VOID_FUNC[2] { UpdateStay, UpdateLoad };
			funcs[mRNo]();
		}

		private void UpdateStay()
		{
		}

		private void OnDisable()
		{
			// If the card is disabled mid-load, the shared list is cleared so waiting instances
			// are not stuck, and mRNo is set to 1 so the load starts again on the first Update
			// after re-enabling.
			if (mOwnsBundle)
			{
				mBundleList.Clear();
				mOwnsBundle = false;
			}
			if (mLoadPending)
			{
				mLoadPending = false;
				mRNo = 1;
			}
		}

		private void UpdateLoad()
		{
			StartCoroutine(SetSwordImageAssetBundle(mSwordId, mDmgFLg, mBrkflg, mBattleflg));
			mRNo = 0;
		}

		public void InitSetSwordImage(int sword_id, bool dmg_flg = false, bool brk_flg = false, bool battle_flg = false)
		{
			mDmgFLg = dmg_flg;
			mBrkflg = brk_flg;
			mBattleflg = battle_flg;
			// A key that is present with a null value is treated like a missing one and reloaded.
			if (mAssets.ContainsKey(sword_id) && mAssets[sword_id] != null)
			{
				mSwordId = sword_id;
				// The cached prefab is instantiated only to read its sprites, and the copy is
				// destroyed afterwards.
				GameObject swordObj = Object.Instantiate(mAssets[sword_id]) as GameObject;
				mCharaFace.enabled = true;
				mCharaFace.sprite = swordObj.GetComponent<SwordInfoAssetBundle>().mNormal;
				// Sprite precedence is normal first, then injury when dmg_flg is set unless
				// CheckExamVersion returns true, and battle_flg overrides both.
				if (dmg_flg)
				{
					mCharaFace.sprite = swordObj.GetComponent<SwordInfoAssetBundle>().mInjury;
					if (SwordInfoSprite.CheckExamVersion())
					{
						mCharaFace.sprite = swordObj.GetComponent<SwordInfoAssetBundle>().mNormal;
					}
				}
				if (battle_flg)
				{
					mCharaFace.sprite = swordObj.GetComponent<SwordInfoAssetBundle>().mBattle;
				}
				Object.Destroy(swordObj);
				mRNo = 0;
			}
			else
			{
				mCharaFace.enabled = false;
				mSwordId = sword_id;
				mRNo = 1;
			}
		}

		public GameObject mAssetReturn(int sword_id)
		{
			// Throws if sword_id was never loaded, and returns null if the stored Object is not a
			// GameObject.
			return mAssets[sword_id] as GameObject;
		}

		public IEnumerator SetSwordImageAssetBundle(int sword_id, bool dmg_flg = false, bool brk_flg = false, bool battle_flg = false)
		{
			// Only one bundle load runs at a time across all instances, because mBundleList is
			// static and cleared once the load returns.
			mLoadPending = true;
			while (mBundleList.Count > 0)
			{
				yield return null;
			}
			// Ids are zero-padded to six digits, so 12 gives
			// Touken/Prefabs/Characters/Icons/000012.prefab.
			string swordIconPath = "Touken/Prefabs/Characters/Icons/" + sword_id.ToString("d6") + ".prefab";
			mBundleList.Add(swordIconPath);
			mOwnsBundle = true;
			Dictionary<string, Object> Assets = new Dictionary<string, Object>();
			// ProgressCheck is started without being awaited, so it runs alongside the load.
			StartCoroutine(SceneManager.Instance.ProgressCheck(false));
			yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(mBundleList, Assets));
			mBundleList.Clear();
			mOwnsBundle = false;
			mLoadPending = false;
			// The prefab is cached before the id check, so a load that has become stale still
			// fills mAssets for later calls.
			mAssets[sword_id] = Assets[swordIconPath];
			// mSwordId changes when InitSetSwordImage is called again during the load, and in that
			// case this result is not shown.
			if (sword_id != mSwordId)
			{
				yield break;
			}
			GameObject prefab = mAssets[sword_id] as GameObject;
			mCharaFace.enabled = true;
			mCharaFace.sprite = prefab.GetComponent<SwordInfoAssetBundle>().mNormal;
			if (dmg_flg)
			{
				mCharaFace.sprite = prefab.GetComponent<SwordInfoAssetBundle>().mInjury;
				if (SwordInfoSprite.CheckExamVersion())
				{
					mCharaFace.sprite = prefab.GetComponent<SwordInfoAssetBundle>().mNormal;
				}
			}
			if (battle_flg)
			{
				mCharaFace.sprite = prefab.GetComponent<SwordInfoAssetBundle>().mBattle;
			}
		}

		public List<string> BundleListAdd(List<string> bundleList)
		{
			List<string> missing = new List<string>();
			// Returns the paths not yet pooled, in input order; duplicates in the input are kept,
			// and neither the pool nor the input is changed.
			foreach (string item in bundleList)
			{
				if (!Pool.ContainsKey(item))
				{
					missing.Add(item);
				}
			}
			return missing;
		}

		public Object CachedObject(Dictionary<string, Object> Assets, string path)
		{
			Object result = new Object();
			// A path found in Assets takes priority and is copied into the pool; otherwise a
			// pooled entry is returned; if neither holds the path, the Object created above is
			// returned.
			if (Assets.ContainsKey(path))
			{
				result = Assets[path];
				// An entry the pool already holds for this path is overwritten.
				Pool[path] = Assets[path];
			}
			else if (Pool.ContainsKey(path))
			{
				result = Pool[path];
			}
			return result;
		}
	}
}
