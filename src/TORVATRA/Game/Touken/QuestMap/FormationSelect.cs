/*
 * Handles one formation button in a row of sibling buttons. Taps count only while the PreBattle
 * animator's layer 0 is in the FormationSelect state. The first tap marks this button and clears
 * the other siblings' marks. It then sends the formation id to the animator and shows its caption.
 * A second tap on a marked button starts the battle through the "Battle" bool. It also makes every
 * sibling's toggles non-interactable.
 */
using System;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.PreBattle;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace TORVATRA.Game.Touken.QuestMap
{
    public class FormationSelect : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
    {

        public PreBattle.PreBattle pre;

        //選択中を示すボタン
        public GameObject SelectButton;

        //参照するペアレント（兄弟全員のスクリプトを引っ張れる)
        public GameObject FormationParent;

        //アクティブにするオブジェクト
        public GameObject ToggleButton;


        //フォーメーションのタイプ情報を出力（０～５まで）
        public enum SELECT_FORMATION_ID
        {
            /// <summary>
            /// Enum values index FormationID, so GYORIN maps to id 1 and HOU to 3.
            /// </summary>
            GYORIN = 0,//魚鱗
            KAKUYOKU,  //鶴翼
            HOU,       //方院
            OUTAI,     //鴨帯
            GANKOU,    //雁行
            GYAKKOU,   //逆行
        };

        //判定をとる数値
        public SELECT_FORMATION_ID SelectFormationId;

        //フォーメーションのＩＤ
        private static int[] FormationID = new int[]{
            1,
            2,
            3,
            4,
            5,
            6
        };
        private void resetButtonActive()
        {
            foreach (Transform childObj in FormationParent.transform)
            {
                // Compares by name, so a sibling that shares this object's name keeps its mark.
                if (childObj.gameObject.name != this.gameObject.name)
                {
                    childObj.GetComponent<FormationSelect>().SelectButton.SetActive(false);
                }
            }
        }
        //連打防止//　ButtonInteract off 
        public void AllBtnInterctOff()
        {
            SelectButton.GetComponent<Toggle>().interactable              = false;
            this.ToggleButton.GetComponent<Toggle>().interactable         = false;

        }
        public void SelectFormation()
        {

            //現在のアニメーションの確認：
            //ターゲットのアニメーターの現在の状態に関する情報を受け取る 
            Animator stateInfo = pre.GetComponent<Animator>();

            // Taps made outside the FormationSelect animator state do nothing.
            if (stateInfo.GetCurrentAnimatorStateInfo(0).shortNameHash != Animator.StringToHash("FormationSelect"))
            {
                return;
            }



            if (this.ToggleButton.GetComponent<Toggle>().isOn && stateInfo.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("FormationSelect"))
            {
                this.resetButtonActive();
                // An active SelectButton means this formation was already chosen, so this tap
                // confirms it.
                if (!this.SelectButton.activeSelf)//切り分け1　==フォメ未表示なら
                {
                    this.SelectButton.SetActive(true);
                    var Name = FormationMasterTable.getData(FormationID[(int)SelectFormationId]).Caption;

                    //preBattle->Controller の FormationId(int)のデータ更新＋名前の書き出し
                    pre.GetComponent<Animator>().SetInteger("FormationId", FormationID[(int)SelectFormationId]);
                    pre.DebugBattleText.GetComponent<Text>().text = Name;
                    // The caption is also written to the PreBattle found three parents up.
                    this.gameObject.transform.parent.parent.parent.gameObject.GetComponent<PreBattle.PreBattle>().DebugBattleText.GetComponent<Text>().text = Name;
                }
                else if(this.SelectButton.activeSelf) //切り分け２　==フォメ一度決定していたら
                {
                    pre.PlaySE();

                    this.transform.parent.parent.parent.gameObject.GetComponent<Animator>().SetBool("Battle",true);


                    //ふぉーめーしょんボタンをおした後はボタンを押せなくするように・・・
                    foreach (Transform childObj in this.gameObject.transform.parent)
                    {
                        // Every child of the parent must have a FormationSelect, or this call
                        // fails.
                        childObj.gameObject.GetComponent<FormationSelect>().AllBtnInterctOff();
                    }

                }
            }

        }


    }
}
