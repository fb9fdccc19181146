using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Home;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Tutorial
{
    /// <summary>
    /// Holds references for the forge tutorial.
    /// </summary>
    public class ProduceTutorialManager : TORVATRAMonoBehaviour
    {
        /// <summary>
        /// Gameobject for create input for basic resources.
        /// (Forging Start Button)
        /// </summary>
        public GameObject createStartBtn;
        /// <summary>
        /// Confirmation checkbox for reflecting the result of forging when the window closes.
        /// </summary>
        public GameObject confirmCreatedTgl;
    }
}
