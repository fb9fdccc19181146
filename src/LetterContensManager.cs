/*
 * Prepares a letter screen and a fox guide popup. textFlowStart passes the animator, completion
 * parameter and text to the LetterController on the same object and starts it. It then reveals the
 * title, text and next button and turns the back key off through the scene manager. InfoFoxStart
 * creates a fox guide from the prefab and gives it the messages and the state name to move to.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class LetterContensManager : TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<LetterContensManager>{
  public GameObject InfoFoxPre;
  public GameObject InfoFoxIns;
  public GameObject Bg;
  public GameObject TitleLine;
  public GameObject TextLine;
  public GameObject NextBtn;
  public Animator State;
  public string CompleteState;
  public string InputText;

  public int swordID;

  /// <summary>
  /// textFlowを開始する
  /// </summary>
  public void textFlowStart(){
    // Requires a LetterController on this object; its fields must be filled before initialize,
    // which reads InputText.
    LetterController letterController = GetComponent<LetterController>();
    letterController.State = this.State;
    letterController.CompleteState = this.CompleteState;
    letterController.InputText = this.InputText;
    letterController.initialize();

    TitleLine.SetActive(true);
    TextLine.SetActive(true);
    NextBtn.SetActive(true);
    
    // With IsEnable false, DoBackKeyAction returns after its tutorial check, so a back press
    // leaves the letter in place.
    SceneManager.Instance.BackKeyControl.IsEnable = false;
  }

  /// <summary>
  /// メッセージを設定してInfoFoxを生成する
  /// </summary>
  /// <param name="text">表示するメッセージのリスト</param>
  /// <param name="nextState">遷移先のステート</param>
  public void InfoFoxStart(List<string> text, string nextState){
    InfoFoxIns = Instantiate(InfoFoxPre);
    InfoFoxIns.GetComponent<TORVATRA.Game.Touken.Tutorial.InfoFox>().FoxNavi.GetComponent<TORVATRA.Game.Touken.Common.FoxNavi>().FoxText.Clear();
    InfoFoxIns.GetComponent<TORVATRA.Game.Touken.Tutorial.InfoFox>().FoxNavi.GetComponent<TORVATRA.Game.Touken.Common.FoxNavi>().FadeOutFlag = false;
    InfoFoxIns.GetComponent<TORVATRA.Game.Touken.Tutorial.InfoFox>().FoxNavi.GetComponent<TORVATRA.Game.Touken.Common.FoxNavi>().JumpOutFlag = true;
    // The fox receives this object's Animator together with nextState.
    InfoFoxIns.GetComponent<TORVATRA.Game.Touken.Tutorial.InfoFox>().animator = GetComponent<Animator>();
    InfoFoxIns.GetComponent<TORVATRA.Game.Touken.Tutorial.InfoFox>().nextState = nextState;
    // The old list is cleared above and then replaced by the caller's list; FoxNavi is activated
    // only after all fields are set.
    InfoFoxIns.GetComponent<TORVATRA.Game.Touken.Tutorial.InfoFox>().FoxNavi.GetComponent<TORVATRA.Game.Touken.Common.FoxNavi>().FoxText = text;
    InfoFoxIns.GetComponent<TORVATRA.Game.Touken.Tutorial.InfoFox>().FoxNavi.SetActive(true);
  }


}
