/*
 * Holds inspector references to a sword's Animator and display objects, plus MessageStartFlag,
 * which starts true and is set to false by MessageStart.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.ADV
{
    public class AdvSwordParam : TORVATRAMonoBehaviour
    {
        public Animator ThisAnim;

        public GameObject CharacterContent;

        public GameObject FactionContent;

        public GameObject FactionBg;

        public GameObject RarityBackContent;

        public GameObject RankIconContent;

        public GameObject RankSpriteContent;

        /// <summary>
        /// Nothing shown here sets it back to true.
        /// </summary>
        public bool MessageStartFlag = true;

        public void MessageStart()
        {
            MessageStartFlag = false;
        }

    }
}
