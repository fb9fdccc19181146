/*
 * Guides the player through the quest top screen while the battle tutorial is unfinished.
 * initialize checks the player's tutorial bit flags and takes the party-select and start-select
 * layers from the CheckTutorial instance's QuestTopLayer. It then wires two toggles: entering the
 * map shows the second layer, turns off the scroll view and hides the first layer, and entering
 * the party hides the second layer.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Quest;

namespace TORVATRA.Game.Touken.Tutorial
{
    public class QuestTopManager : TORVATRAMonoBehaviour
    {
        public CheckTutorial checkTutorial;
        public GameObject firstLayer;
        public GameObject secondLayer;
        public Toggle mapEnterToggle;
        public Toggle partyEnterToggle;

        private void initialize()
        {
            uint status = (uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial;
            // For example, a status of 3 lacks the 4 bit, so isCompelte returns false and the
            // listeners are attached. Once bit 4 is set, nothing here is wired.
            if (!Tutorial.isCompelte(status, Tutorial.TUTORIAL_BATTLE))
            {
                checkTutorial = GetComponent<CheckTutorial>();
                firstLayer = checkTutorial.instance.GetComponent<QuestTopLayer>().PartySelectBackLayer;
                secondLayer = checkTutorial.instance.GetComponent<QuestTopLayer>().StartSelectBackLayer;

                // The bool argument is ignored, so both handlers act on every value change,
                // whether the toggle turns on or off.
                mapEnterToggle.onValueChanged.AddListener(SetActiveStatus1);
                partyEnterToggle.onValueChanged.AddListener(SetActiveStatus2);
            }
        }

        public void SetActiveStatus1(bool b)
        {
            secondLayer.SetActive(true);
            SingletonMonoBehaviour<QuestTopScriptManager>.Instance.ScrollScript.Active = false;
            firstLayer.SetActive(false);
        }

        public void SetActiveStatus2(bool b)
        {
            secondLayer.SetActive(false);
        }
    }
}
