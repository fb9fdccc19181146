/*
 * Two pre-battle state behaviours. One only wraps the animator on entry. The other reads the
 * quest, practice and tutorial flags on entry to decide whether and how a battle starts through
 * the PreBattle component.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.PreBattle.AnimatorParameter;
using TORVATRA.Game.Touken.QuestMap;
using UnityEngine;

namespace TORVATRA.Game.Touken.PreBattle
{
	public class EnemySearchSmb : TORVATRAStateMachineBehaviour
	{
		PreBattleParameter Param;

		public EnemySearchSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new PreBattleParameter(animator);
		}
	}

	public class FinishPreBattleSmb : TORVATRAStateMachineBehaviour
	{
		PreBattleParameter Param;

		public FinishPreBattleSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new PreBattleParameter(animator);
			// Expects a PreBattle component on the animator's own GameObject.
			var id = animator.gameObject.GetComponent<PreBattle>();
			// Flags are checked in the order quest, practice, tutorial, and only the first set one
			// applies. With none set, or only tutorial, no battle starts.
			if (Param.QuestFlag) {
				id.StartBattle();
				id.ScriptObj.GetComponent<QuestMapScript>().UnloadAssets();
				// In the quest branch, isPractice is cleared after StartBattle and after the quest
				// map assets are unloaded.
				id.BattleScriptObj.GetComponent<Battle.BattleScript>().BattleConf.
					isPractice =
					false;
			} else if (Param.PracticeFlag) {
				// In the practice branch, isPractice is set before StartBattle, and UnloadAssets
				// is not called.
				id.BattleScriptObj.GetComponent<Battle.BattleScript>().BattleConf.isPractice =
					true;
				id.StartBattle();
			} else if (Param.TutorialFlag) {}
		}
	}
}
