/*
 * Holds a reference to the quest map object, which is set in the inspector.
 */
using System;
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TORVATRA.Game.Touken.QuestMap
{
    public class AfterBattleMovieScript : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
    {
        public GameObject QuestMapObj;
    }
}
