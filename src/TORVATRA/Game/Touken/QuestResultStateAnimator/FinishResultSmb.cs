/*
 * Decides how the result screen ends when its state is entered. If there is no next square and the
 * quest is not practice, it rewires questResult's toggle so any change calls destroySelf with the
 * toggle's new value. Otherwise it stops sound through SoundManager.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
	public class FinishResultSmb : TORVATRAStateMachineBehaviour
	{
		private QuestResultStateAnimatorParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestResultStateAnimatorParameter(animator);
			QuestResult.QuestResult questResult = animator.gameObject.GetComponent<QuestResultScriptManager>().questResult;
			if (!questResult.hasNextSquare && !animator.gameObject.GetComponent<QuestResultScriptManager>().isPractice)
			{
				// Listeners are cleared first so repeated entries do not stack up several
				// destroySelf calls on a single toggle change.
				questResult.mToggleObj.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
				questResult.mToggleObj.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
				{
					animator.gameObject.GetComponent<QuestResultScriptManager>().destroySelf(value);
				});
			}
			else
			{
				SingletonMonoBehaviour<SoundManager>.Instance.StopSound(null);
			}
		}
	}
}
