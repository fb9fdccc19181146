/*
 * On leaving an animator state, resets the navi object's Direction parameter to 0, deactivates all
 * its direct children and sets inActiveFlag on the ShortCut component of ScriptObj.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Home
{
	public class CommonBehavior : Common.TORVATRAStateMachineBehaviour
	{
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo,int layerIndex)
		{
			GameObject navi = GameObject.Find("navi").gameObject;
			navi.GetComponent<Animator>().SetInteger("Direction", 0);
			foreach (Transform child in navi.transform)
			{
				child.gameObject.SetActive(false);
			}
			GameObject.Find("ScriptObj").GetComponent<ShortCut>().inActiveFlag = true;
		}
	}
}
