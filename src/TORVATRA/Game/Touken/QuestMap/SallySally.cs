/*
 * Holds integer history and scene arrays on a component, and wraps one in an API response type.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.QuestMap
{
    public class SallySally : TORVATRAMonoBehaviour
    {
        public int[] history;
        public int[] scene;

    }

    public class SallySallyAPI : APIParent
    {
        public SallySally SallyData;
    }
}
