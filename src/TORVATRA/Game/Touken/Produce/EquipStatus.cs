/*
 * Holds references to one equipment slot's UI: a normal set and a Gray set of image, name and
 * seven stat texts, plus four resource texts, ids, buttons and containers. It has no behaviour of
 * its own. EquipSelectList reaches it through GetComponent and treats an inactive first child of
 * its transform as an empty slot.
 */
using UnityEngine;
using UnityEngine.UI;

using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Produce
{
	public class EquipStatus : TORVATRAMonoBehaviour
    {
        public Image BackGroundImage;

        public Image SoldierImage;
        public Text SoldierNameText;

        public Text Soldier;
        public Text Attack;
        public Text Def;
        public Text Mobile;
        public Text Back;
        public Text Scout;
        public Text Hide;

        public Image GrayBackGroundImage;

        public Image GraySoldierImage;
        public Text GraySoldierNameText;
        

        public Text GraySoldier;
        public Text GrayAttack;
        public Text GrayDef;
        public Text GrayMobile;
        public Text GrayBack;
        public Text GrayScout;
        public Text GrayHide;

        public Text Charcoal;
        public Text Stone;
        public Text File;
        public Text Coolant;

        /// <summary>
        /// These ids are ints here, while EquipSelectList keeps serials as strings.
        /// </summary>
        public int Equip_ID;
        public int Serial_ID;

        public GameObject SelectButton;
        public GameObject CancelButton;

        public GameObject EqContent;

        public GameObject DisMoveContent;
        public GameObject GrayDisDetailList;

        public int EqPosNum;
    }	
}
