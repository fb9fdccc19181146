/*
 * When the state is entered, asks the QuestMapScript on the animator's GameObject to create the
 * item-get popup.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class GetItemPopupSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public GetItemPopupSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			animator.gameObject.GetComponent<QuestMapScript>().CreateGetItemPopup();
		}
	}
}
