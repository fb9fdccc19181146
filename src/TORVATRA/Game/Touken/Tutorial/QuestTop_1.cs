/*
 * setActiveBack moves the tutorial from its dark intro overlay to the party-select step: it hides
 * the black layer and the next button, then shows the party-select back layer.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Tutorial
{
	public class QuestTop_1 : TORVATRAMonoBehaviour
	{
        public GameObject backBlackLayer;
        public GameObject nextBtn;
        public GameObject partySelectBackLayer;

        public void setActiveBack()
        {
            backBlackLayer.SetActive(false);
            nextBtn.SetActive(false);
            partySelectBackLayer.SetActive(true);
        }
    }
}
