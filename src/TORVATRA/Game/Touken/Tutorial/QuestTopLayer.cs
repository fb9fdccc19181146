/*
 * Holds three highlight back layers for the quest top screen. QuestTopManager reads the
 * party-select and start-select layers from it.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Tutorial
{
    public class QuestTopLayer : TORVATRAMonoBehaviour
    {
        public GameObject PartySelectBackLayer;
        public GameObject StartSelectBackLayer;
        public GameObject QuestSelectBackLayer;
    }
}
