/*
 * Drives the tutorial for quest map 6-1 in steps. FirstProcess shows the adventure text box and
 * hides its next button. TutorialRelease6_1 replaces the fox navi's first line, sets JumpOutFlag
 * and stores "Open6_1ADV" as its FuncName. Open6_1ADV loads the story text into the text window,
 * sets "DestroyADVText" as that window's FuncName and hides the navi. DestroyADVText sets the map
 * animator's FinishTutorial bool and destroys the text box.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Quest;
using UnityEngine;

namespace TORVATRA.Game.Touken.Tutorial
{
    public class QuestMap6_1 : TORVATRAMonoBehaviour
    {
        public GameObject ADVTextBox;
        public GameObject NextBtn;
        public GameObject TutorialNavi;
        public GameObject QuestMap;

        public void FirstProcess()
        {
            ADVTextBox.SetActive(true);
            NextBtn.SetActive(false);
        }

        public void TutorialRelease6_1()
        {
            FoxNavi foxNaviManager = TutorialNavi.GetComponent<FoxNavi>();
            foxNaviManager.JumpOutFlag = true;
            foxNaviManager.FuncName = "Open6_1ADV";
            foxNaviManager.NextBtnObj.gameObject.SetActive(true);
            foxNaviManager.NextBtnObj.interactable = true;

            // Only index 0 is overwritten, so FoxText must already hold at least one entry.
            // ResetText is called after the change.
            foxNaviManager.FoxText[0] = "命令です\n歴史を変える敵を倒せ\n以上です";
            foxNaviManager.ResetText();
        }
        
        /// <summary>
        /// アドベンチャー(ノベルゲーム)を開く
        /// </summary>
        public void Open6_1ADV()
        {
            TutorialTextWindowScript textBox = ADVTextBox.GetComponent<TutorialTextWindowScript>();
            textBox.DestroyFlag = true;
            textBox.TypeScriptObj.enabled = true;
            textBox.TypeScriptObj.Intext = "池田屋の裏は長州藩の藩邸であり、新撰組は裏庭を抑える形で襲撃を行ったが、歴史修正主義者は池田屋に近接する三条大橋とその通りに兵力を伏せて襲撃を阻止しようとしていた。";
            textBox.TypeScriptObj.enabled = true;
            textBox.NextBtnObj.interactable = true;
            textBox.TypeScriptObj.NextArrowObj.SetActive(true);

            textBox.FuncName = "DestroyADVText";
            // If the box is active, switching it off and on again runs its OnDisable and OnEnable
            // handlers after all the fields above have been set.
            textBox.gameObject.SetActive(false);
            textBox.gameObject.SetActive(true);

            TutorialNavi.SetActive(false);
        }

        public void DestroyADVText()
        {
            QuestMap.GetComponent<Animator>().SetBool("FinishTutorial", true);
            
            // Unity destroys the object at the end of the frame. After that ADVTextBox is a
            // destroyed reference, so FirstProcess and Open6_1ADV cannot run again.
            Destroy(ADVTextBox);
        }
    }
}
