/*
 * Chooses the tutorial flow on the home screen from bit flags in the player's tutorial value.
 * CheckTutorial returns false once the summary is complete; otherwise it shows mTutorialPos.
 * PlayTutorial moves to the scene of the first incomplete step. CheckTutorialInHome instantiates
 * the first pending in-home prompt and disables other home controls. The other two methods read
 * mConfPlayer, which CheckTutorial assigns.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Home;

namespace TORVATRA.Game.Touken.Tutorial {
	public class HomeTutorial : TORVATRAMonoBehaviour {

		public PlayerData mConfPlayer;
		public GameObject mTutorialPos;
		public GameObject mQuestSelectTutorial;
		public GameObject mRepairTutorial;
		public bool mTutorialFlg = false;
		public GameObject mInstanceTutorial;
		public bool MoveFlag = false;

		/// <summary>
		/// Pairs a tutorial flag with the scene to open while that flag is still incomplete.
		/// </summary>
		private struct TUTORIAL_MOVE{
			public uint flg;
			public string scene;
			public TUTORIAL_MOVE(uint flg, string scene){
				this.flg = flg;
				this.scene = scene;
			}
		}

		/// <summary>
		/// チュートリアル最終のsceneにいるかどうかをチェックする
		/// </summary>
		public bool CheckTutorial(){
			mConfPlayer = ConfManager.Instance.PlayerData;
			uint  TutorialFlag = (uint)mConfPlayer.tutorial;
			if(Tutorial.isCompelte(TutorialFlag, Tutorial.TUTORIAL_SUMMARY))
			{
				return false;
			}
			mTutorialPos.SetActive(true);
			mTutorialFlg = true;
			return mTutorialFlg;
		}

		public void PlayTutorial(){
			uint flg = (uint)mConfPlayer.tutorial;
			// The back key is disabled before the early return, so it stays off even when repair
			// start is incomplete.
			SceneManager.Instance.BackKeyControl.IsEnable = false;
			if(!Tutorial.isCompelte(flg, Tutorial.TUTORIAL_REPAIR_START)){
				return;
			}
			// Order matters, because the first incomplete flag wins. Example: forge start and
			// equip forge are complete but party is not, so the target is "Produce". If every flag
			// is complete, no scene change happens.
			TUTORIAL_MOVE[] tutorial_move = {
			 	new TUTORIAL_MOVE( Tutorial.TUTORIAL_FORGE_START , "Repair" )
				, new TUTORIAL_MOVE( Tutorial.TUTORIAL_EQUIP_FORGE , "Forge" )
				, new TUTORIAL_MOVE( Tutorial.TUTORIAL_PARTY , "Produce" )
				, new TUTORIAL_MOVE( Tutorial.TUTORIAL_EQUIP , "Formation" )
				, new TUTORIAL_MOVE( Tutorial.TUTORIAL_SUMMARY , "TutorialSummary" )
			 };
			for( int i = 0; i < tutorial_move.Length; i++ ){
				if( !Tutorial.isCompelte( flg, tutorial_move[i].flg ) ){
					MoveSceneTo( tutorial_move[i].scene );
					return;
				}
			}
		}

		private void MoveSceneTo( string nextSceneName ){
			MoveFlag = true;
			SceneManager.Instance.MainFlag = true;
			SceneManager.Instance.EnableUIView(nextSceneName, false);
		}

		/// <summary>
		/// ホーム画面に文字列で表示
		/// </summary>
		public bool CheckTutorialInHome(){
			// Parallel arrays: the prefab at index i is shown while flag i is incomplete. Battle
			// is checked before repair start, and at most one prompt is instantiated.
			GameObject[] TutorialPos = {mQuestSelectTutorial,mRepairTutorial};
			uint[] TutorialFlag = {Tutorial.TUTORIAL_BATTLE,Tutorial.TUTORIAL_REPAIR_START};
			//各チュートリアル完了していなかったら、表示
			for( int i = 0 ; i < TutorialPos.Length ; i++){
				if( !Tutorial.isCompelte((uint)mConfPlayer.tutorial, TutorialFlag[i])){
					mInstanceTutorial = GameObject.Instantiate(TutorialPos[i]) as GameObject;
					mInstanceTutorial.transform.SetParent(mTutorialPos.transform,false);
					// ShortCut, HomePartyStatus and HeaderContentsManager must sit on this same
					// GameObject.
					GetComponent<ShortCut>().enabled = false;
					GetComponent<HomePartyStatus>().enabled = false;
					GetComponent<HeaderContentsManager>().setHeaderButton(true);
					SceneManager.Instance.BackKeyControl.IsEnable = false;
					return true;
				}
			}
			return false;
		}



	}
}
