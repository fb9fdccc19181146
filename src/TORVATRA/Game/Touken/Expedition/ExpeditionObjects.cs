/*
 * Holds the scene references of the expedition screen and the small routines that switch them
 * between states: area toggles, the arrows of the era thumbnail strip, the quest start button, the
 * party select panel and its pair of select and return buttons. ExpenditionManager and
 * ExpeditionPigeon are fetched with GetComponent from this same GameObject, so all three
 * components must be attached together. conquestData is shared with callers, and
 * SetConquestStartedDisable clears one party's slot and its started flag together. Several methods
 * take a bool and show one element while hiding its counterpart.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using UnityEngine.SceneManagement;

using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.ViewHelper;
using TORVATRA.Game.Touken.Master;
using LitJson;
using TORVATRA.Game.Touken.Tutorial;

namespace TORVATRA.Game.Touken.Expedition
{
    public class ExpeditionObjects : TORVATRAMonoBehaviour
    {
        public GameObject WorkTime;
        public GameObject[] ConquestTimes;
        public GameObject ReturnContent;
        public GameObject ReturnTitleContent;
        public GameObject ReturnTimeContent;
        public GameObject PartySelectContent;
        public GameObject PartySelectBtn;
        public GameObject PartyReturnBtn;
        public GameObject PartySelectScroll;
        public GameObject ForceingReturnPopup;
        public GameObject QuestStartBtn;
        public GameObject PartyScroll;
        public GameObject PartyScrollThumnail;

        public ConquestData conquestData;
        public GameObject ScrollStartImage;
        public GameObject ScrollEndImage;

        public ConquestFinishedData finishedData;
        public ConquestCanceledData CanceledData;
        public TutorialExpeditionManager tutorialManager;

        public List<GameObject> AreaBtn;

        //グラフィックスタッフ
        public ScrollRect EraThumScroll;
        /// <summary>
        /// Its anchoredPosition.x is what ChangeEraArrowActive reads; a value of 0 or more marks
        /// the strip's start.
        /// </summary>
        public RectTransform EraThumScrollWidht;
        public GameObject[] EraThumListObj;

        public Toggle EraScrollPrevBtn;
        public Toggle EraScrollNextBtn;
        public Image EraScrollPrevArrow;
        public Image EraScrollNextArrow;
        public GameObject QuestTextObj;

        public GameObject questExplainText;
        // 各時代のチェックボタン
        public List<GameObject> eraCheckBtn;
        // 各時代の各地域のボタン
        public List<GameObject> areaCheckBtn;

        public List<GameObject> eraList;
        public List<GameObject> areaList;
        public List<GameObject> eraBackground;

        public List<GameObject> offLvContent;
        public List<GameObject> hpMeter;
        public List<GameObject> hpNum;
        public List<GameObject> expMeter;
        public List<GameObject> swordLv;

        public List<GameObject> swordNameText;
        public List<GameObject> swordAttrText;

        public List<GameObject> charaFace;
        public List<GameObject> thumStatus;

        public List<GameObject> fixIcon;
        public List<GameObject> areaName;

        public List<GameObject> araeSelectBtn;

        public List<GameObject> thumPos;
        public List<GameObject> scrollThumContent;
        public List<GameObject> dropItemObj;
        public List<GameObject> itemBgContents;

        /// <summary>
        /// Opaque white for a usable era arrow; each read builds a new Color32, and
        /// ChangeEraArrowActive always pairs it with the matching Toggle.interactable.
        /// </summary>
        private Color32 ACTIVE_COLOR { get { return new Color32(0xFF, 0xFF, 0xFF, 0xFF); }}
        private Color32 NON_ACTIVE_COLOR { get { return new Color32(0x5F, 0x5F, 0x5F, 0xFF); }}

        public List<GameObject> PartyObjs;

        public GameObject[] ExpenditionAreaObjs;
        public Text QuestDetailText;

        public GameObject[] QuestDifficultObjs;

        public GameObject PartySelectTabContent;
        public Text PartyStatusText;
        public ExpeditionPartyStatusManager ParamContent;

        /// <summary>
        /// The caption is looked up by a flat field id built from four areas per era: EraId 3 with
        /// fieldId 2 gives (3 - 1) * 4 + 2 = 10. ExpeditionPigeon.UsePigeon builds the same id from
        /// the selected era and area.
        /// </summary>
        public void GetCaption(int EraId, int fieldId)
        {
            Text tx = questExplainText.GetComponent<Text>();
            tx.text = ConquestFieldMasterTable.getData(EraId, ((EraId - 1) * 4) + fieldId).Caption;
        }

        /// <summary>
        /// Turns on each area toggle whose area object name ends in the character 1 and turns the
        /// others off. araeSelectBtn is indexed by the same i, so it needs at least as many entries
        /// as areaList.
        /// </summary>
        public void InitEraToggle()
        {
            int startNum = 1;
            for (int i = 0; i < areaList.Count; i++)
            {
                Toggle tggl = araeSelectBtn[i].GetComponent<Toggle>();
                if (areaList[i].name.Substring(areaList[i].name.Length - 1, 1) == "1")
                {
                    tggl.isOn = true;
                }
                else
                {
                    tggl.isOn = false;
                }
            }
        }

        /// <summary>
        /// partyID is 1-based: party 1 clears conquest slot 0 and conquest1Started. Only 1 to 4
        /// have a started flag; for other values the switch does nothing and only the array slot is
        /// touched.
        /// </summary>
        public void SetConquestStartedDisable(int partyID)
        {
            conquestData.conquest[partyID - 1] = null;
            switch (partyID)
            {
                case 1:
                    conquestData.conquest1Started = false;
                    break;
                case 2:
                    conquestData.conquest2Started = false;
                    break;
                case 3:
                    conquestData.conquest3Started = false;
                    break;
                case 4:
                    conquestData.conquest4Started = false;
                    break;
            }
        }

        public void ChangeActiveQuestStartBtn(bool Active)
        {
            // The animator's Disabled parameter is the inverse of Active, while interactable
            // follows Active directly, so the look and the input stay in step.
            QuestStartBtn.GetComponent<Animator>().SetBool("Disabled", !Active);
            QuestStartBtn.GetComponent<Toggle>().interactable = Active;
        }

        /// <summary>
        /// Replaces itemBgContents with a new list and adds one background instance per non-null
        /// dropItemObj entry. Null slots are skipped, so positions in the two lists line up only
        /// when none are null. Assets must hold the prefab under that exact key, or the indexer
        /// throws.
        /// </summary>
        public void InitDropItemBg(Dictionary<string, Object> Assets)
        {
            itemBgContents = new List<GameObject>();
            for(int i = 0; i < dropItemObj.Count ; i++)
            {
                if (dropItemObj[i] != null)
                {
                    GameObject itemBg = Instantiate(Assets["Touken/Prefabs/Effects/QuestTop/ItemBgContent.prefab"]) as GameObject;
                    // Passing false keeps the prefab's local position and scale under the new
                    // parent rather than its world placement.
                    itemBg.transform.SetParent(dropItemObj[i].transform, false);
                    itemBgContents.Add(itemBg);
                }
            }
        }

        public void changeActiveScrollImage(bool Active)
        {
            ScrollStartImage.SetActive(Active);
            ScrollEndImage.SetActive(!Active);
        }

        /// <summary>
        /// At x 0 or more, previous is disabled, and next is disabled too when there are fewer than
        /// 5 thumbnails; otherwise next is left as it was. When x is below EraScrollPosition, e.g.
        /// -900 against -800, next is disabled and previous is left unchanged. Any position in
        /// between enables both.
        /// </summary>
        public void ChangeEraArrowActive(float EraScrollPosition)
        {
            Vector2 tp = EraThumScrollWidht.anchoredPosition;
            if (tp.x >= 0)
            {
                EraScrollPrevArrow.color = NON_ACTIVE_COLOR;
                EraScrollPrevBtn.interactable = false;

                if (EraThumListObj.Length < 5)
                {
                    EraScrollNextArrow.color = NON_ACTIVE_COLOR;
                    EraScrollNextBtn.interactable = false;
                }
            }
            else if (EraThumScrollWidht.anchoredPosition.x < EraScrollPosition)
            {
                EraScrollNextArrow.color = NON_ACTIVE_COLOR;
                EraScrollNextBtn.interactable = false;
            }
            else
            {
                EraScrollPrevArrow.color = ACTIVE_COLOR;
                EraScrollNextArrow.color = ACTIVE_COLOR;
                EraScrollPrevBtn.interactable = true;
                EraScrollNextBtn.interactable = true;
            }
        }

        /// <summary>
        /// Flips the given flag, shows or hides the panel, and returns the new state for the caller
        /// to keep. Only opening registers closePartySelect on the back key. The scroll is reset to
        /// node 0 with a maximum of max_party - 2, so 4 parties give 2.
        /// </summary>
        public bool SetActivePartySelect(bool showPartySelectFlag)
        {
            showPartySelectFlag = !showPartySelectFlag;
            PartySelectContent.SetActive(showPartySelectFlag);

            if (PartySelectContent.activeSelf)
            {
                SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack(GetComponent<ExpenditionManager>().closePartySelect));
            }
            PartySelectScroll.GetComponent<CustomScroll>().NodeCount = 0;
            PartySelectScroll.GetComponent<CustomScroll>().NodeMaxCount = ConfManager.Instance.PlayerData.max_party - 2;
            PartySelectScroll.GetComponent<CustomScroll>().Active = showPartySelectFlag;

            return showPartySelectFlag;
        }

        public void changeActivePartySelectOrReturnBtn(bool Active)
        {
            // The select and return buttons are always opposite, and the complete button is usable
            // exactly when the return button is.
            PartySelectBtn.SetActive(Active);
            PartyReturnBtn.SetActive(!Active);
            PartySelectBtn.GetComponent<Toggle>().interactable = Active;
            PartyReturnBtn.GetComponent<Toggle>().interactable = !Active;
            GetComponent<ExpeditionPigeon>().mCompleteBtn.GetComponent<Toggle>().interactable = !Active;
            // インスペクタで編集してしまうと元に戻せなくなるため、念のためここでわたしておく
            GetComponent<ExpeditionPigeon>().mCompleteBtn.GetComponent<TabEvent>().interactable = !Active;
        }
    }
}
