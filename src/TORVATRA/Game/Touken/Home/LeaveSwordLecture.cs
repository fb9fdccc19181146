/*
 * Holds the navi and menu back layer for the sword-leave lecture. Both public methods do the same
 * thing: they show the menu back layer and hide the navi, whether the battle or the repair entry
 * is chosen.
 */
using TORVATRA.Game.Touken.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Home
{
    public class LeaveSwordLecture : MonoBehaviour
    {
        public GameObject navi;
        public GameObject menuSelectBackLayer;
        public List<string> FoxText = new List<string>();

        public void SetActiveStatusBattle()
        {
            menuSelectBackLayer.SetActive(true);
            navi.SetActive(false);
        }

        public void SetActiveStatusRepair()
        {
            menuSelectBackLayer.SetActive(true);
            navi.SetActive(false);
        }
    }
}
