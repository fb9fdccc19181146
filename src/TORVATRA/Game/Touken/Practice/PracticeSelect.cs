/*
 * Runs the practice opponent-selection screen as a small state machine: Update calls the handler
 * indexed by mRNo, enabling selects the data step, and each step hands over to the next. The data
 * step fetches the practice list, gathers distinct sword IDs from the player's parties and the
 * opponent summaries, and downloads their icons. It then fills the opponent cards and party tabs
 * and loads the audio, header and tutorial bundles before fading in. ApplyBtn later sends the
 * chosen opponent to the offer endpoint through Apply and fills the detail view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.Master;

namespace TORVATRA.Game.Touken.Practice
{
	public class PracticeSelect : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
	{
		/// <summary>
		/// Indices into the handler array built in Update; their values must follow the order
		/// UpdateStay, UpdateData, UpdateFadein.
		/// </summary>
		private const int UPDATE_RNO_STAY_ = 0;
		private const int UPDATE_RNO_DATA_ = 1;
		private const int UPDATE_RNO_FADEIN_ = 2;

		public AudioClip mSelectSe;
		public AudioClip mCancelSe;
		public AudioClip mPagerSe;

		public PracticeData mPracticeData;

		public Conf.SwordInfoSprite mSwordInfo;

		public GameObject[] mSelectOpp;

		/// <summary>
		/// Static, so the chosen opponent index is shared by every instance; ApplyBtn sets it, and
		/// Apply reads it both before and after its yields.
		/// </summary>
		public static int mSelectId;

		public PracticeBattleBefore mBattleBefore;

		int mRNo;

		void OnEnable()
		{
			mRNo = UPDATE_RNO_DATA_;
		}

		void Update()
		{
			UPDATE_FUNC[] lpUpdateFunc = {
				UpdateStay,
				UpdateData,
				UpdateFadein
			};
			lpUpdateFunc[mRNo]();
		}

		delegate void UPDATE_FUNC();

		void UpdateStay()
		{
		}

		void UpdateData()
		{
			StartCoroutine( SetData() );
			// Leaving the data step at once stops SetData from starting again on the next frame;
			// SetData itself moves mRNo on to fade-in when it finishes.
			mRNo = UPDATE_RNO_STAY_;
		}

		IEnumerator SetData()
		{
			mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;

			ToukenAppServerRequest req = new ToukenAppServerRequest( this );
			yield return StartCoroutine( req.api( "/practice", null, true ) );
			
			LitJson.JsonData json = req.getReceiveJsonData();
			string json_text = ForgeData.ConvJsonText( req.getReceiveJsonText() );
			LitJson.JsonData json_test = json;
			TORVATRA.Game.Touken.API.Practice.cPractice practice = LitJson.JsonMapper.ToObject<TORVATRA.Game.Touken.API.Practice.cPractice>( json_test.ToJson() );
			mPracticeData.Practice = practice;
			

			//自分のパーティの剣ID集合を作成する
			List<int> sword_id_list = new List<int>();
			// Four parties keyed "1" to "4" have six slots each. A filled slot's serial_id is
			// looked up in json["sword"] for its sword_id, which is added only once, so two slots
			// holding sword_id 3 add it a single time.
			for( int i = 0; i<4; i++)
			{
				LitJson.JsonData json_party = json["party"][ (i+1).ToString() ]["slot"];
				
				for(int j = 0; j<6 ; j++)
				{
					if(json_party[ (j+1).ToString() ]["serial_id"] != null)
					{
						if(!sword_id_list.Contains(int.Parse( json["sword"][json_party[(j+1).ToString()]["serial_id"].ToString()]["sword_id"].ToString() )))
						{
							sword_id_list.Add(int.Parse( json["sword"][json_party[(j+1).ToString()]["serial_id"].ToString()]["sword_id"].ToString() ));
						}
					}
				}
			}
			//相手のパーティの剣ID集合を作成する
			for(int i = 0; i<mPracticeData.Practice.summary.Count; i++)
			{
				// Opponent summaries are read by the keys "1" to Count, so those keys must run
				// consecutively from 1.
				if(!sword_id_list.Contains(  int.Parse( mPracticeData.Practice.summary[(i+1).ToString()].sword_id)  ))
				{
					sword_id_list.Add(  int.Parse( mPracticeData.Practice.summary[(i+1).ToString()].sword_id)  );
				}
			}
			//剣のアイコンをダウンロードする
			yield return StartCoroutine( TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.SwordIconDownloadManager>.Instance.DownloadSwordIcon( sword_id_list ,  true ) );
			
			SetDispOppStatus( json );

			// Status "0" disables a tab and shows its mTabNot overlay; any other status enables
			// the tab and sets mPartyMax to its 1-based number. So parties 1 and 2 open, with 3
			// and 4 at "0", give 2. With no open party, mPartyMax keeps its earlier value.
			for( int i = 0; i < mPracticeData.Practice.party.Count;i++)
			{
				if( mPracticeData.Practice.party[(i+1).ToString()].status == 0.ToString() )
				{
					GetComponent<PracticeParty>().mTabNot[i].SetActive(true);
					GetComponent<PracticeParty>().mTab[i].interactable = false;
				}
				else
				{
					GetComponent<PracticeParty>().mTabNot[i].SetActive(false);
					GetComponent<PracticeParty>().mTab[i].interactable = true;

					PracticeParty.mPartyMax = i + 1;//可変対応
				}
			}

			GetComponent<PracticeParty>().mScrollParty.NodeCount = 0;
			// NodeMaxCount is zero-based: mPartyMax 2 gives 1.
			GetComponent<PracticeParty>().mScrollParty.NodeMaxCount = PracticeParty.mPartyMax - 1;//可変対応
			
			yield return StartCoroutine( this.BundleLoad() );
			
			mRNo = UPDATE_RNO_FADEIN_;
		}

		IEnumerator BundleLoad()
		{
			List< string > BundleList = new List<string>();

			// Each path is also the key LoadAssets uses in Assets, so the later lookups must
			// rebuild identical strings.
			string bgmPath = AssetPathUtil.GetBGMPath(4);
			string sePath1 = AssetPathUtil.GetSEPath(3, true);
			
			
			List<string> HeaderPathList = GetComponent<HeaderContentsManager>().HeaderBundlePath();
			foreach(string Path in HeaderPathList)
			{
				BundleList.Add(Path);
			}
			
			uint currentTutorial = (uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial;
			string tutorialCanvasObjPath = AssetPathUtil.GetTutorialPrefabPath("TutorialNaviPracticeCanvas");
			// The tutorial canvas is loaded only while the practice tutorial is incomplete, and
			// the same test on the same currentTutorial guards its lookup below.
			if( !Tutorial.Tutorial.isCompelte( currentTutorial , Tutorial.Tutorial.TUTORIAL_PRACTICE ) )
			{
				BundleList.Add(tutorialCanvasObjPath);
			}
			
			BundleList.Add(bgmPath);
			BundleList.Add(sePath1);
			
			
			BundleList.Add( AssetPathUtil.GetSEPath(2, true) );
			BundleList.Add( AssetPathUtil.GetSEPath(4, true) );
			
			
			Dictionary< string , Object > Assets = new Dictionary<string, Object> ();
			
			// Not yielded, so the progress check runs alongside the bundle load.
			StartCoroutine(TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
			yield return StartCoroutine( SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets( BundleList , Assets ) );
			
			AudioClip BGM = Assets[bgmPath] as AudioClip;
			TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(BGM);
			
			
			TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogoFlag = false;
			
			
			if( !Tutorial.Tutorial.isCompelte( currentTutorial , Tutorial.Tutorial.TUTORIAL_PRACTICE ) )
			{
				SingletonMonoBehaviour<TutorialManager>.Instance.canvasObject = Assets[tutorialCanvasObjPath] as GameObject;
			}
			
			
			// SE 2 becomes the cancel sound, SE 3 the select sound and SE 4 the pager sound; the
			// SE 3 clip also goes to the battle-before view and both header buttons.
			mCancelSe = Assets[ AssetPathUtil.GetSEPath(2, true) ] as AudioClip;
			mSelectSe = Assets[ AssetPathUtil.GetSEPath(3, true) ] as AudioClip;
			mPagerSe = Assets[ AssetPathUtil.GetSEPath(4, true) ] as AudioClip;
			
			mBattleBefore.mSelectSe = mSelectSe;
			
			
			HeaderContentsManager header = GetComponent<HeaderContentsManager>();
			
			header.Initialize(Assets);
			
			header.headerButton.SE = Assets[sePath1] as AudioClip;
			
			header.globalMenu.SE = Assets[sePath1] as AudioClip;
		}

		void UpdateFadein()
		{
			// Reached only after BundleLoad has set the tutorial canvas; FadeIn then returns to
			// the stay step, so this runs once.
			SingletonMonoBehaviour<TutorialManager>.Instance.Initialize();
			
			FadeIn();
		}

		void FadeIn()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogoFlag = false;
			SingletonMonoBehaviour<SceneManager>.Instance.FadeIn( null, "FadeFlag" );
			
			mRNo = UPDATE_RNO_STAY_;
		}

		public void ApplyBtn()
		{
			for( int i = 0; i < mSelectOpp.Length; i++ )
			{
				if(mSelectOpp[i].GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus>().mSelectBtn.isOn)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(mSelectSe);

					mSelectId = i;
					// StartCoroutine runs Apply up to its first yield at once, so the enemy_id it
					// sends is read while mSelectId still equals i.
					StartCoroutine( Apply() );

					mSelectOpp[mSelectId].GetComponent<PracticeOppSelectScript>().EnemyDetailObj.SetActive(true);

					mSelectOpp[mSelectId].GetComponent<PracticeOppSelectScript>().PracticeScriptObj.EnemySlideToggle.enabled= false;
					mSelectOpp[i].GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus>().mSelectBtn.isOn = false;
				}
			}


		}

		IEnumerator Apply()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogoFlag = true;
			Dictionary< string , string > param = new Dictionary<string, string>();
			param.Add ( "enemy_id" , mPracticeData.Practice.summary[ (mSelectId+1).ToString() ].enemy_id );

			ToukenAppServerRequest req = new ToukenAppServerRequest( this );
			yield return StartCoroutine( req.api( "/practice/offer" , param , false ) );

			string json_text = ForgeData.ConvJsonText( req.getReceiveJsonText() );
			LitJson.JsonData json_test = LitJson.JsonMapper.ToObject( json_text );
			TORVATRA.Game.Touken.API.Practice.cOffer offer = LitJson.JsonMapper.ToObject<TORVATRA.Game.Touken.API.Practice.cOffer>( json_test.ToJson() );
			mPracticeData.Offer = offer;

			//相手パーティが所持している剣のID集合を作る。
			List<int> sword_id_list = new List<int>();
			// Only enemy party "1" is scanned; each filled slot's serial_id maps through
			// enemy_sword to a sword_id, which is kept once.
			for( int j  = 0;j<6;j++)
			{
				if(mPracticeData.Offer.enemy_party[ "1" ].slot[ (j+1).ToString() ].serial_id != null)
				{
					if( !sword_id_list.Contains( int.Parse( mPracticeData.Offer.enemy_sword[mPracticeData.Offer.enemy_party[ "1" ].slot[ (j+1).ToString() ].serial_id].sword_id )) )
					{
						sword_id_list.Add( int.Parse( mPracticeData.Offer.enemy_sword[mPracticeData.Offer.enemy_party[ "1" ].slot[ (j+1).ToString() ].serial_id].sword_id ));
					}
				}
			}
			//剣アイコンをダウンロードする。
			yield return StartCoroutine( TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.SwordIconDownloadManager>.Instance.DownloadSwordIcon( sword_id_list ,  false) );
			
			GetComponent<PracticeInfo>().Initialize();
			GetComponent<PracticeInfo>().SetDispOppSword();
			
			SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogoFlag = false;

			// Back-key callbacks are registered only once the detail view is filled: the
			// PracticeScript close of the enemy panel, reached through PracticeParty.mPracticeObj,
			// and then the cancel sound.
			mSelectOpp[mSelectId].GetComponent<PracticeOppSelectScript>().OppSelectCheck();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack( GetComponent<PracticeParty>().mPracticeObj.GetComponent<PracticeScript>().OppSelectOutCheck  );
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack( PlaySeCancel );
		}

		void SetDispOppStatus(LitJson.JsonData json)
		{
			for( int i = 0; i < mSelectOpp.Length;i++)
			{
				int sword_id =  int.Parse( mPracticeData.Practice.summary[ (i+1).ToString() ].sword_id );			

				// The card gets a cSword built from master data, with level "1", hp_max equal to
				// the master Hp and fatigue "50". It is turned into JsonData through JSON text and
				// passed to SetSwordInfo with -1 and null.
				TORVATRA.Game.Touken.API.Practice.cSword Sword = new TORVATRA.Game.Touken.API.Practice.cSword();
				Sword.sword_id = mPracticeData.Practice.summary[ (i+1).ToString() ].sword_id;
				Sword.level = "1";
				Sword.hp = SwordMasterTable.getData(sword_id).Hp.ToString();
				Sword.hp_max = Sword.hp;
				Sword.fatigue = 50.ToString();
				Sword.rarity = SwordMasterTable.getData(sword_id).Rarity.ToString();
				Sword.symbol = SwordMasterTable.getData(sword_id).Symbol.ToString();
				LitJson.JsonData lpData = LitJson.JsonMapper.ToObject( LitJson.JsonMapper.ToJson(Sword) );

				mSwordInfo.SetSwordInfo( mSelectOpp[i] , -1 , lpData , null , false);


				mSelectOpp[i].GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus>().mCharaName.text = mPracticeData.Practice.summary[ (i+1).ToString() ].name;
				mSelectOpp[i].GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus>().mLv.text = mPracticeData.Practice.summary[ (i+1).ToString() ].level;
				mSelectOpp[i].GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus>().mSwordTypeNameText.text = mPracticeData.Practice.summary[ (i+1).ToString() ].introduction;


				// Only the marker whose 1-based number equals rank is shown: rank "2" shows
				// mResult[1], and rank "0" shows none.
				for( int j = 0; j < mSelectOpp[i].GetComponent<PracticeOppSelectScript>().mResult.Length;j++)
				{
					mSelectOpp[i].GetComponent<PracticeOppSelectScript>().mResult[j].SetActive( (j+1).ToString() == mPracticeData.Practice.summary[ (i+1).ToString() ].rank );
				}
				
				// The select toggle appears only for opponents with rank "0".
				mSelectOpp[i].GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus>().mSelectBtn.gameObject.SetActive( mPracticeData.Practice.summary[ (i+1).ToString() ].rank == 0.ToString() );
			}
		}

		/// <summary>
		/// The clips are assigned by BundleLoad; PlaySeCancel is also registered as a back-key
		/// callback.
		/// </summary>
		public void PlaySeSelect()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(mSelectSe);
		}

		public void PlaySeCancel()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(mCancelSe);
		}

		public void PlaySePager()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(mPagerSe);
		}
	}
}
