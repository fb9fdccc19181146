/*
 * Creates a QuestMapParameter over the animator on each entry into its state and does nothing
 * else.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class MapGetMaterialSmb : TORVATRAStateMachineBehaviour
	{
		private QuestMapParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestMapParameter(animator);
		}
	}
}
