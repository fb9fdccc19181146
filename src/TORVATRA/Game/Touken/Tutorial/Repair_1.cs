/*
 * Runs the repair tutorial as a chain of highlight layers and navi panels. Start binds toggle
 * listeners from TutorialManager's TutorialRepairObject and from the header menu, then
 * CheckProgress resumes using the isTutorial2 and isTutorial3 flags. Each handler hides the
 * current back layer and shows the next one: repair box, sword select, start, Navi[1]; then help,
 * use-help, Navi[2]; then the global menu button and the forge entry. The public Focus methods
 * close a navi and raise the next layer.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Home;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Tutorial
{
    public class Repair_1 : TORVATRAMonoBehaviour
    {
        public GameObject MenuSelectBackLayerObj;
        public GameObject BoxSelectBackLayerObj;
        public GameObject ToukenSelectBackLayerObj;
        public GameObject StartSelectBackLayerObj;
        public GameObject HelpSelectBackLayerObj;
        public GameObject UseHelpSelectBackLayerObj;
        public GameObject GlobalMenuForgeObj;
        public Animator TutorialNaviAnim;
        public int CheckNaviFlg = 0;
        public int NextCounter;

        /// <summary>
        /// Navi panels by step: index 0 is the intro, 1 appears after repair starts, and 2 after
        /// help is used. The array needs at least three entries.
        /// </summary>
        public GameObject[] Navi;
        /// <summary>
        /// Assigned in ButtonSetting. CheckProgress and the global-menu methods use it, so
        /// ButtonSetting must run first.
        /// </summary>
        private GameObject globalMenuActionBtn;

        public Toggle swordNode;
        public Toggle repairSelectBtn;
        public Toggle repairStartBtn;
        public Toggle helpBtn;
        public Toggle useHelpBtn;

        public AudioClip clickSe;

        /// <summary>
        /// Animator.StringToHash of the full path of the Tutorial_Navi_Out state in the base layer,
        /// in the form Animator state info reports.
        /// </summary>
        public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");


        void Start()
        {
            // Order matters here: CheckProgress may focus globalMenuActionBtn, which ButtonSetting
            // assigns.
            ButtonSetting();
            CheckProgress();
        }

        private void CheckProgress()
        {
            // isTutorial3 takes priority over isTutorial2. When it is set, no navi is shown and
            // the player resumes at the global menu step.
            if (SingletonMonoBehaviour<TutorialManager>.Instance.isTutorial3)
            {
                Navi[0].gameObject.SetActive(false);
                MenuSelectBackLayerObj.SetActive(true);

                TutorialManager.FocusObject(globalMenuActionBtn, 11);
            }
            else
            {
                // isTutorial2 on its own resumes at the help step through Navi[1]. With neither
                // flag set, Navi[0] starts the tutorial from the beginning.
                if (SingletonMonoBehaviour<TutorialManager>.Instance.isTutorial2)
                {
                    Navi[0].gameObject.SetActive(false);
                    Navi[1].gameObject.SetActive(true);
                }
                else
                {
                    Navi[0].gameObject.SetActive(true);
                }
            }
        }

        public void ButtonSetting()
        {
            // The inspector-facing toggle fields are overwritten with the ones
            // TutorialRepairObject holds. Its selectBtn is stored as repairSelectBtn.
            TutorialRepairObject tutorialVariableObject = SingletonMonoBehaviour<TutorialManager>.Instance.GetComponent<TutorialRepairObject>();

            swordNode = tutorialVariableObject.swordNode;
            repairSelectBtn = tutorialVariableObject.selectBtn;
            repairStartBtn = tutorialVariableObject.repairStartBtn;
            helpBtn = tutorialVariableObject.helpBtn;
            useHelpBtn = tutorialVariableObject.useHelpBtn;

            // RepairStatusBackCheck makes this toggle non-interactable again after its first value
            // change.
            repairStartBtn.interactable = true;

            // AddListener keeps earlier listeners, so calling ButtonSetting twice would run each
            // handler twice per change.
            swordNode.onValueChanged.AddListener(RepairBoxSelectCheck);
            repairSelectBtn.onValueChanged.AddListener(ToukenSelectCheck);
            repairStartBtn.onValueChanged.AddListener(RepairStatusBackCheck);
            helpBtn.onValueChanged.AddListener(HelpPopUpCheck);
            useHelpBtn.onValueChanged.AddListener(UseHelpCheck);

            GameObject managerObj = SingletonMonoBehaviour<TutorialManager>.Instance.managerObject;
            HeaderButton headerMenuBtn = managerObj.GetComponent<HeaderContentsManager>().headerButton;
            globalMenuActionBtn = headerMenuBtn.GetComponent<HeaderButton>().ToggleButton;
            globalMenuActionBtn.GetComponent<Toggle>().onValueChanged.AddListener(OnGlobalMenuActionBtn);
        }

        public void FocusRepairBox()
        {
            Navi[0].SetActive(false);

            BoxSelectBackLayerObj.SetActive(true);
        }

        /// <summary>
        /// The bool is ignored, so switching the toggle off also advances the step.
        /// </summary>
        public void RepairBoxSelectCheck(bool active)
        {
            BoxSelectBackLayerObj.SetActive(false);
            ToukenSelectBackLayerObj.SetActive(true);
        }

        public void ToukenSelectCheck(bool active)
        {
            ToukenSelectBackLayerObj.SetActive(false);
            StartSelectBackLayerObj.SetActive(true);
        }

        /// <summary>
        /// Ends the repair-start part by bringing up Navi[1], which FocusHelpButton later hides.
        /// </summary>
        public void RepairStatusBackCheck(bool active)
        {
            Navi[1].gameObject.SetActive(true);
            StartSelectBackLayerObj.SetActive(false);

            repairStartBtn.interactable = false;
        }

        public void FocusHelpButton()
        {
            HelpSelectBackLayerObj.SetActive(true);

            Navi[1].SetActive(false);
        }

        public void HelpPopUpCheck(bool active)
        {
            UseHelpSelectBackLayerObj.SetActive(true);
            HelpSelectBackLayerObj.SetActive(false);
        }

        public void UseHelpCheck(bool active)
        {
            Navi[2].gameObject.SetActive(true);
            UseHelpSelectBackLayerObj.SetActive(false);
        }

        public void FocusGlobalMenuActionButton()
        {
            MenuSelectBackLayerObj.SetActive(true);
            TutorialManager.FocusObject(globalMenuActionBtn, 11);
            
            Navi[2].SetActive(false);
        }

        public void OnGlobalMenuActionBtn(bool active)
        {
            MenuSelectBackLayerObj.SetActive(false);

            GameObject managerObj = SingletonMonoBehaviour<TutorialManager>.Instance.managerObject;
            GameObject globalMenuObj = managerObj.GetComponent<HeaderContentsManager>().globalMenu.gameObject;
            // menuBts must hold at least four entries, and the fourth is the button highlighted
            // for the forge step.
            GameObject forgeMenuBtn = globalMenuObj.GetComponent<GlobalMenuContentScript>().menuBts[3].gameObject;

            TutorialManager.ChangeOrder(globalMenuActionBtn, 5);
            TutorialManager.FocusObject(forgeMenuBtn, 11);
            
            GlobalMenuForgeObj.SetActive(true);
        }

        /// <summary>
        /// For example, an active object under an inactive parent has activeSelf true but
        /// activeInHierarchy false, so it counts as inactive here.
        /// </summary>
        public bool IsNullOrInactive(GameObject self)
        {
            return self == null || !self.activeInHierarchy || !self.activeSelf;
        }

        public void PlayClickSe()
        {
            var sound = SingletonMonoBehaviour<SoundManager>.Instance;
            sound.PlaySE(clickSe);
        }
    }
}
