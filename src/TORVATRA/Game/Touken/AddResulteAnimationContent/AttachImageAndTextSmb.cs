/*
 * Shows one reward item per entry into its state, using the animator's TapCount as a zero-based
 * index into the quest map's parallel getItemId, getItemType and getItemNum lists. An in-range
 * index sets the item label and image and fires FinishAttach. TapCount 0 also swaps in the clear
 * text sprites. Once TapCount reaches the item count, it hides both text objects and sets
 * FinishReward on the quest map animator instead.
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
	public class AttachImageAndTextSmb : TORVATRAStateMachineBehaviour
	{
		private AddResulteAnimationContentParameter Param;


		public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new AddResulteAnimationContentParameter (animator);

			//ゲームオブジェクトの取得
			KyotoFinalResult rootData = animator.GetComponent<KyotoFinalResult>();
			//参照ボタンを押してうけとったアイテムの情報を取得し最終結果時に報酬獲得の情報を設定する
			GameObject refrenceQuestMap = rootData.QuestMapObj;
			QuestMapScript refrenceQuestMapData = refrenceQuestMap.GetComponent <QuestMapScript>();

			// Example: with three reward items, TapCount values 0 to 2 show items and 3 ends the
			// sequence.
			int tapCount = animator.GetInteger("TapCount");
			//アイテムが今回の戦闘でもらうアイテムの個数を超えた場合は終了させる。
			if (tapCount >= refrenceQuestMapData.getItemId.Count)
			{
				rootData.TextObject.gameObject.SetActive(false);
				rootData.OverTextObject.gameObject.SetActive(false);
				Animator refrenceQuestMapanimator = refrenceQuestMapData.GetComponent<Animator>();
				refrenceQuestMapanimator.SetBool("FinishReward", true);

				return;
			}

			// getItemType and getItemNum are read at the same index, so they must be at least as
			// long as getItemId.
			int getItemId = refrenceQuestMapData.getItemId[tapCount];
			int getItemType = refrenceQuestMapData.getItemType[tapCount];

			string itemName = ItemImageMasterTable.getData(getItemId, getItemType).Item_name;
			SetItemInfo(rootData, itemName, refrenceQuestMapData.getItemNum[tapCount]);

			//最終数が０個の場合ははじめましてになるので、文言を別の物にする
			if (animator.GetInteger("TapCount") == 0)
			{
				rootData.TextObject.sprite = rootData.ClearText;
				rootData.OverTextObject.sprite = rootData.OverClearText;
			}

			//アイテム画像を差し替え
			rootData.ImageObject.sprite = rootData.QuestMapObj.GetComponent<CommonItemManager>().getPresentItemSprite(getItemId, getItemType);
			//攻略空艦画面のラストを再生
			animator.SetTrigger("FinishAttach");
		}
	
		private void SetItemInfo(KyotoFinalResult Root,string name, int num)
		{
			// The label is the name, a multiplication sign, the count and then this fixed suffix;
			// for example, name Sword with num 3 gives Sword×3 followed by the suffix.
			string itemName = "が贈られました";
			string itemVary =
				name + "×" + num;
			
			Root.ItemText.text = itemVary + itemName;
		}
	}
}
