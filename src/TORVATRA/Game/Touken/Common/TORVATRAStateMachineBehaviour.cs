using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
    // StateMachineBehavior
	public class TORVATRAStateMachineBehaviour : StateMachineBehaviour
	{
	}
} // end of namespace
