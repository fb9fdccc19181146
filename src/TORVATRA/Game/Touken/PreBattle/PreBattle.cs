/*
 * Drives the pre-battle formation screen. The formation toggles start disabled, and SetAdvantage
 * marks one formation background as advantageous and another as disadvantaged, then swaps the
 * formation text sprite. StartBattle hands the formation chosen in this object's Animator to
 * BattleScript.InitBattle. EndBattle closes the screen by destroying this object, first setting
 * ScriptObj's Animator to idle when the quest flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using LitJson;
using TORVATRA.Game.Touken.ViewHelper;

namespace TORVATRA.Game.Touken.PreBattle
{
    public class PreBattle : TORVATRAMonoBehaviour
    {
        // スクリプトオブジェクト
        public GameObject ScriptObj         = null;
        // 戦闘中に発生する様々な効果を制御する Class へのリンクを格納
        public GameObject SelectFormationContent = null;
        public GameObject SearchLightObject = null;
        public GameObject BattleScriptObj   = null;
        public GameObject BattleResultScriptObj   = null;

        // 陣立て選択リスト 0～ 5 = 1-1 /鶴旗/ 2-1 /雁行/ 3-1 /魚鱗/ 4-1 /長蛇/ 5-1 /方円/ 6-1 /鋒矢
        int debugBattleJsonNum   = 1;
        public string debugJsonText     = string.Empty;
        public GameObject[] FormationListBackGround;

        // テスト用オブジェクト
        public GameObject FormationText         = null;
        public GameObject SearchEnemyContentParent = null;
        public GameObject DebugBattleText = null;

        public GameObject EnemyFormationText = null;

        /// <summary>
        /// Row i describes formation id i + 1: column 0 is the background index to mark
        /// advantageous and column 1 the one to mark disadvantaged. Example: id 1 reads row {5, 1},
        /// so background 5 gets the advantageous frame and background 1 the disadvantaged one.
        /// Indexes go up to 5, so six backgrounds are needed.
        /// </summary>
        int[,] FormationInfo = new int[6, 2]
        {
            { 5, 1 },
            { 0, 3 },
            { 3, 4 },
            { 1, 2 },
            { 2, 5 },
            { 4, 0 }

        };    

        [SerializeField]
        Sprite[] FormationSprites = null;
        public AudioClip SelectionSE;

        //タブ選択した時に以下が呼ばれる
        public void StartBattle ()
        {
            var scriptObj = BattleScriptObj.GetComponent<BattleScript>();
            //Debug用：デバックに渡したバトルJSONデータを渡す
            if (debugJsonText != string.Empty)
            {
                scriptObj.BattleConf.battleJsonString = debugJsonText;
            }

            // The formation id comes from this object's Animator parameter FormationId. The
            // coroutine runs on this component, so destroying this object stops it.
            var formationID = gameObject.GetComponent<Animator>().GetInteger("FormationId");
            StartCoroutine(scriptObj.InitBattle(formationID));
        }

        // 戦闘終了 このセッションで生成したオブジェクトを削除する
        public void EndBattle()
        {
            // Only the quest flag triggers extra work; the practice and tutorial flags fall
            // through to the same teardown.
            if(GetComponent<Animator>().GetBool("QuestFlag") == true)
            {
                ScriptObj.GetComponent<Animator>().SetBool("Idle", true);
            }
            else if(GetComponent<Animator>().GetBool("PracticeFlag") == true)
            {
            }
            else if(GetComponent<Animator>().GetBool("TutorialFlag") == true)
            {
            }

            this.gameObject.GetComponent<Animator>().enabled = false;
            Destroy(this.gameObject);
        }

        void Start()
        {
            // The toggles stay disabled until EnableFormationTab is called.
            DisableFormationTab();
        }

        public void CallDebugBattleTextSwitch()
        {
            StartCoroutine(DebugBattleTextSwitch());
        }

        /// <summary>
        /// Waits for the end of the frame and does nothing else.
        /// </summary>
        public IEnumerator DebugBattleTextSwitch()
        {
            bool debugFlag = false;

            yield return new WaitForEndOfFrame();
        }
        public void DisableFormationTab()
        {
            for(int i=0; i< FormationListBackGround.Length; ++i)
            {
                // The Toggle sits on each background's parent, not on the background itself.
                FormationListBackGround[i].transform.parent.GetComponent<Toggle>().enabled = false;
            }
        }
        public void EnableFormationTab()
        {
            for (int i = 0; i < FormationListBackGround.Length; ++i)
            {
                FormationListBackGround[i].transform.parent.GetComponent<Toggle>().enabled = true;
            }
        }

        public void SetAdvantage(int formation_id)
        {
            for(int i = 0; i < FormationListBackGround.Length; ++i)
            {
                // Only the entry matching formation_id acts, and ids outside 1 to the background
                // count change nothing. The sprite comes from FormationSprites at the same
                // zero-based index.
                if(formation_id == i + 1)
                {
                    SetFormationBackGround(FormationListBackGround[FormationInfo[i, 0]], true);                    
                    SetFormationBackGround(FormationListBackGround[FormationInfo[i, 1]], false);            
                    FormationText.GetComponent<Image>().sprite = FormationSprites[i];
                }
            }
        }

        /// <summary>
        /// Only activates direct children named AdvantageousFrame or DisadvantageFrame. Nothing
        /// here deactivates them, so frames from an earlier call stay visible.
        /// </summary>
        public void SetFormationBackGround(GameObject Parent, bool advantage)
        {
            foreach (Transform child in Parent.transform)
            {
                if(advantage)
                {
                    if(child.name == "AdvantageousFrame")
                    {
                        child.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if(child.name == "DisadvantageFrame")
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }
        }

        public void PlaySE()
        {
			SoundManager.Instance.PlaySE(SelectionSE);
        }
    }
}
