/*
 * Exposes the linked piece event content object to other scripts.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
    public class PieceIconContentScript : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
    {
        public GameObject PieceEventContent;
    }
}
