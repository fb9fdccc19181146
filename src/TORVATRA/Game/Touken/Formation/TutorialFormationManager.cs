/*
 * Moves the formation tutorial forward by swapping highlight layers: each handler hides the layer
 * of the step just done and shows the next one. Start takes the live buttons from the
 * TutorialManager, hooks a handler to each, and shows the first or second navigation object
 * depending on isTutorial2. The sword part runs ToukenPopIn, ConfirmationPop and ToukenSelectFix.
 * ToukenSelectFix sets EqChangeFlg, so the next ToukenPopIn opens the equipment part, which runs
 * EqSelectIn, EqBoxSelect and EqDetailFix.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Tutorial;

namespace TORVATRA.Game.Touken.Formation
{
    public class TutorialFormationManager : TORVATRAMonoBehaviour
    {
        public GameObject[] FoxNavi;
        public Toggle selectItemBtn01;
        public Toggle selectSwordBtn01;
        public Toggle decisionBtn01;
        public Toggle selectItemBtn02;
        public Toggle equipmentBtn02;
        public Toggle selectEquipmentBtn02;
        public Button selectEquipmentBtn03;
        public Toggle equipmentBoxBtn02;
        public Toggle equipmentBoxBtnSlot02;
        public GameObject ChangeBoxSelectBackLayerObj;
        public GameObject ToukenSelectBackLayerObj;
        public GameObject ChangeFixSelectBackLayerObj;
        public GameObject ChangeSelectBackLayerObj;
        public GameObject EqChangeSelectBackLayerObj;
        public GameObject EqBoxSelectBackLayerObj;
        public GameObject EqDetailSelectBackLayerObj;

        public bool EqChangeFlg;

        void OnEnable()
        {
        }
        void Start()
        {

            // The nine button fields are replaced with the references held by
            // FormationObjectReference on the TutorialManager, overwriting any inspector values.
            FormationObjectReference forObjRef = SingletonMonoBehaviour<TutorialManager>.Instance.GetComponent<FormationObjectReference>();

            selectItemBtn01 = forObjRef.selectItemBtn01;
            selectSwordBtn01 = forObjRef.selectSwordBtn01;
            decisionBtn01 = forObjRef.decisionBtn01;
            selectItemBtn02 = forObjRef.selectItemBtn02;
            equipmentBtn02 = forObjRef.equipmentBtn02;
            selectEquipmentBtn02 = forObjRef.selectEquipmentBtn02;
            selectEquipmentBtn03 = forObjRef.selectEquipmentBtn03;
            equipmentBoxBtn02 = forObjRef.changeBtn02;
            equipmentBoxBtnSlot02 = forObjRef.changeBtnSlot02;

            // The handlers ignore the bool they receive, so switching a toggle either on or off
            // advances the step.
            selectItemBtn01.onValueChanged.AddListener(ToukenPopIn);
            selectSwordBtn01.onValueChanged.AddListener(ConfirmationPop);
            decisionBtn01.onValueChanged.AddListener(ToukenSelectFix);
            selectItemBtn02.onValueChanged.AddListener(ToukenPopIn);
            equipmentBtn02.onValueChanged.AddListener(EqSelectIn);
            selectEquipmentBtn02.onValueChanged.AddListener(EqBoxSelect);
            // Button.onClick carries no value, so the lambda passes true to reuse EqBoxSelect.
            selectEquipmentBtn03.onClick.AddListener(() => EqBoxSelect(true));
            equipmentBoxBtn02.onValueChanged.AddListener(EqDetailFix);
            equipmentBoxBtnSlot02.onValueChanged.AddListener(EqDetailFix);

            // In the second tutorial the sword-swap part is skipped: EqChangeFlg sends the next
            // ToukenPopIn to the equipment layer, and the second navigation object is shown.
            if (SingletonMonoBehaviour<TutorialManager>.Instance.isTutorial2)
            {
                EqChangeFlg = true;
                FoxNavi[1].gameObject.SetActive(true);
            }
            else
            {
                FoxNavi[0].gameObject.SetActive(true);
            }
        }

        //刀剣選択ボタン ポップイン
        public void ToukenPopIn(bool active)
        {
            ChangeBoxSelectBackLayerObj.SetActive(false);
            // EqChangeFlg picks the branch: false leads to sword selection, and true, set by
            // ToukenSelectFix or the second tutorial, leads to equipment.
            if (EqChangeFlg)
            {
                EqChangeSelectBackLayerObj.SetActive(true);
            }
            else
            {
                ToukenSelectBackLayerObj.SetActive(true);
            }
        }

        //刀剣交換決定ポップアップ
        public void ConfirmationPop(bool active)
        {
            ToukenSelectBackLayerObj.SetActive(false);
            ChangeFixSelectBackLayerObj.SetActive(true);
        }

        //刀剣交換決定ポップ後の画面固定
        public void ToukenSelectFix(bool active)
        {
            ChangeFixSelectBackLayerObj.SetActive(false);
            FoxNavi[1].gameObject.SetActive(true);
            EqChangeFlg = true;
        }

        public void EqSelectIn(bool active)
        {
            EqChangeSelectBackLayerObj.SetActive(false);
            EqBoxSelectBackLayerObj.SetActive(true);
        }

        //装備箱選択ポップイン
        public void EqBoxSelect(bool active)
        {
            EqBoxSelectBackLayerObj.SetActive(false);
            EqDetailSelectBackLayerObj.SetActive(true);

        }

        //猫提案の促し
        public void EqDetailFix(bool active)
        {
            EqDetailSelectBackLayerObj.SetActive(false);
            // FoxNavi needs at least three entries; index 2 is shown when the equipment step ends.
            FoxNavi[2].gameObject.SetActive(true);
        }
    }
}
