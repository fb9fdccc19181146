/*
 * Switches to the quest top, expedition or practice UI view chosen by mNextSceneId when its button
 * is pushed.
 */
using UnityEngine;
using System.Collections;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Quest;

namespace TORVATRA.Game.Touken.QuestSelect
{
	public class QuestSelectBtnPush : TORVATRAMonoBehaviour
	{
		public enum QUEST_SELECT_SCENE_ID
		{
			TOP_					= 0,
			STAGE_					= TOP_,
			EXPEDIT_				= 1,
			EXERCIS_				= 2,
			MAX_NUM_				= 3,
			INVALID_				= -1
		}
	
		/// <summary>
		/// Indexed by enum value, so the entry order must match TOP_, EXPEDIT_ and EXERCIS_; STAGE_
		/// shares index 0.
		/// </summary>
		private static string[] mSceneNameTbl = 
		{
			"QuestTop",
			"Expedition",
			"Practice",
		};

		public QUEST_SELECT_SCENE_ID mNextSceneId;

		// 選択ボタン
		public void Push()
		{
			// Rejects INVALID_, MAX_NUM_ and any other value outside the table before indexing.
			if( 0 <= mNextSceneId && mNextSceneId < QUEST_SELECT_SCENE_ID.MAX_NUM_ )
			{
				SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView(mSceneNameTbl[ (int)mNextSceneId ], false);
			}
		}
		
		// シーンチェンジ
		private IEnumerator SceneChange()
		{
			yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeOutStart(null, "FadeFlag"));
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView(mSceneNameTbl[ (int)mNextSceneId ], false);
		}

	}
}
