/*
 * On entering the last fade-out state, follows the KyotoFinalResult on the animator's GameObject
 * to its QuestMapObj and that object's QuestMapScript, then signals the quest map's Animator. If a
 * movie was played, it fires the IsMovie trigger; otherwise it sets FinishReward to true, so each
 * entry sends exactly one of the two.
 */
using UnityEngine;
using TORVATRA.Game.Touken.AddResulteAnimationContent.AnimatorParameter;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Quest;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Battle;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;
using TORVATRA.Game.Touken.Master;
using UnityEngine.UI;
using TORVATRA.Game.Touken.QuestMap;


namespace TORVATRA.Game.Touken.AddResulteAnimationContent
{
	public class AddResulteLastFadeOutAnimSmb : TORVATRAStateMachineBehaviour
	{
		private AddResulteAnimationContentParameter Param;


		public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new AddResulteAnimationContentParameter (animator);

			//ゲームオブジェクトの取得
			GameObject Root = animator.gameObject;
			KyotoFinalResult mon = Root.GetComponent<KyotoFinalResult>();
			//参照ボタンを押してうけとったアイテムの情報を取得し最終結果時に報酬獲得の情報を設定する
			GameObject refrenceQuestMap = mon.QuestMapObj;
			QuestMapScript refrenceQuestMapData = refrenceQuestMap.GetComponent <QuestMapScript>();

			//ムービーが再生された際はアニメーターの変数の調整を行う
			if (refrenceQuestMapData.isMovie)
			{
				// The Animator is taken from the same GameObject as QuestMapScript, and its
				// controller is expected to define the IsMovie trigger and the FinishReward bool.
				Animator refrenceQuestMapanimator = refrenceQuestMapData.GetComponent<Animator>();
				refrenceQuestMapanimator.SetTrigger("IsMovie");
			}
			else
			{
				Animator refrenceQuestMapanimator = refrenceQuestMapData.GetComponent<Animator>();
				refrenceQuestMapanimator.SetBool("FinishReward", true);
			}
		}
	}
}
