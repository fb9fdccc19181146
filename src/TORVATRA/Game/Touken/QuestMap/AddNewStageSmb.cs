/*
 * On entry, hides the map's back layer object and then calls setMovieInsOff, both on the
 * QuestMapScript that shares the animator's GameObject.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class AddNewStageSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public AddNewStageSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			animator.gameObject.GetComponent<QuestMapScript>().BackLayerObj.SetActive(false);
			animator.gameObject.GetComponent<QuestMapScript>().setMovieInsOff();
		}
	}
}
