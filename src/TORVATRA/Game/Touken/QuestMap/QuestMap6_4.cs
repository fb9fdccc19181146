/*
 * Ends the fox navigator's part on a quest map. LeaveFox sets the "NaviJumpOut" bool on the navi
 * content's animator and fires the "FinishFox" trigger on the map's animator, and those animators'
 * state machines play out the rest.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
    public class QuestMap6_4 : TORVATRAMonoBehaviour
    {
	    /// <summary>
	    /// Navi contents
	    /// </summary>
		public GameObject NaviAnimContent;

	    /// <summary>
	    /// Map Object
	    /// </summary>
	    public GameObject QuestMapObj;

	    public FoxNavi NaviObj;

	    /// <summary>
	    /// Leave Navi
	    /// </summary>
	    public void LeaveFox()
	    {
		    // Unlike the trigger below, an Animator bool stays true after it is read, so the
		    // jump-out state keeps applying until something sets the bool back to false.
		    NaviAnimContent.GetComponent<Animator>().SetBool("NaviJumpOut", true);
		    QuestMapObj.GetComponent<Animator>().SetTrigger("FinishFox");
	    } 
    }
}
