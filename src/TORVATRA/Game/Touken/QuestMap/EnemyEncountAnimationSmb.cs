/*
 * On entry, branches on the animator's IconEffect value: either plays a voice through
 * QuestMapScript or fires PlayingVoice directly. The exit override is empty.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class EnemyEncountAnimationSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public EnemyEncountAnimationSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			// With IconEffect 3, the voice plays and its playback is then checked; any other
			// value, such as 0 or 1, fires PlayingVoice at once with no voice.
			if (Param.IconEffect == 3) {
				animator.gameObject.GetComponent<QuestMapScript>().PlayBossVoice();
				animator.gameObject.GetComponent<QuestMapScript>().callAudioIsPlaying();
			} else {
				animator.SetTrigger("PlayingVoice");
			}
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{}
	}
}
