/*
 * Drives the repair tutorial in three rounds. NextCheck advances NextCounter, hides the navi at
 * steps 4, 8 and 12, and reopens it at steps 5 and 9. After each hide, EndAction waits for the
 * exit animation and shows the highlight layer chosen by CheckNaviFlg: the repair box, then the
 * help button, then the menu. The tap methods move the highlight along each round.
 * ReairStatusBackCheck and UseHelpCheck reactivate this object and call NextCheck to resume the
 * dialogue.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TutorialRepairScript : MonoBehaviour {

    public GameObject TextObj;

    public GameObject InText;

    public GameObject MenuSelectBackLayerObj;

    public GameObject BoxSelectBackLayerObj;

    public GameObject ToukenSelectBackLayerObj;

    public GameObject StartSelectBackLayerObj;

    public GameObject HelpSelectBackLayerObj; 

    public GameObject UseHelpSelectBackLayerObj;

    public GameObject GlobalMenuForgeObj;

    public Text NaviText;


    public Animator TutorialNaviAnim;

    public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");

    public TypeScript TypeScriptObj;

    public Button NextBtnObj;

    /// <summary>
    /// Values 0, 1 and 2 select the layer EndAction shows; steps 8 and 12 each raise it by one.
    /// </summary>
    public int CheckNaviFlg;

    public int NextCounter;

    // Use this for initialization
    void Start () {
	
	}


    //共通処理
    //テキストにセリフを記入
    //ナビ表示
    //fade処理の開始
    public void NextCheck()
    {
        TypeScriptObj.OnDisable();
        NextCounter++;

        if (NextCounter == 1)
        {
            TypeScriptObj.Intext = "手入は資源消費と時間経過が必要となります";
        }
        if (NextCounter == 2)
        {
            TypeScriptObj.Intext = "また同時に手入できる刀剣は通常2体最大4体までとなります";
        }
        if (NextCounter == 3)
        {
            TypeScriptObj.Intext = "傷付いている刀剣が複数人いる時は注意してくださいね";
        }
        if(NextCounter == 4)
        {
            NaviOutFuntion();
        }
        if (NextCounter == 5)
        {
            NaviInFunction();
            TypeScriptObj.Intext = "資源を消費して手入を開始しました";
        }
        if (NextCounter == 6)
        {
            TypeScriptObj.Intext = "本来なら残り時間が経過しないといけませんが";
        }
        if (NextCounter == 7)
        {
            TypeScriptObj.Intext = "手伝い札を使用すると残り時間0で手入が完了します";
        }
        if (NextCounter == 8)
        {
            // Raised before hiding, so the second exit shows HelpSelectBackLayerObj; step 12
            // raises it again to 2 for the menu layer.
            CheckNaviFlg++;
            NaviOutFuntion();
        }
        if (NextCounter == 9)
        {
            NaviInFunction();
            TypeScriptObj.Intext = "手入が完了し刀剣が元気になりましたね";
        }
        if (NextCounter == 10)
        {
            TypeScriptObj.Intext = "次は合戦場で勝利できるように部隊を強化しましょう";
        }
        if (NextCounter == 11)
        {
            TypeScriptObj.Intext = "刀剣は【鍛刀】で新たに作成することができます";
        }
        if(NextCounter == 12)
        {
            CheckNaviFlg++;
            NaviOutFuntion();
        }
    }

    public void NaviOutFuntion()
    {
        TextObj.SetActive(false);
        InText.SetActive(false);
        NextBtnObj.interactable = false;
        TutorialNaviAnim.SetBool("NaviOutFlg", true);

        EndCoroutineCheck();
    }

    public void NaviInFunction()
    {
        TextObj.SetActive(true);
        InText.SetActive(true);
        NextBtnObj.interactable = true;
    }


    public void RepairBoxSelectCheck()
    {
        BoxSelectBackLayerObj.SetActive(false);
        ToukenSelectBackLayerObj.SetActive(true);
    }


    /// <summary>
    /// Round one runs RepairBoxSelectCheck, then this method, then ReairStatusBackCheck; each hides
    /// the previous highlight and shows the next.
    /// </summary>
    public void ToukenSelectCheck()
    {
        StartSelectBackLayerObj.SetActive(true);
        ToukenSelectBackLayerObj.SetActive(false);
    }

    public void ReairStatusBackCheck()
    {
        // EndAction left the object inactive, so it is turned on before NextCheck takes the
        // counter from 4 to 5 and reopens the navi.
        this.gameObject.SetActive(true);
        StartSelectBackLayerObj.SetActive(false);
        NextCheck();
    }


    public void HelpPopUpCheck()
    {
        UseHelpSelectBackLayerObj.SetActive(true);
        HelpSelectBackLayerObj.SetActive(false);
    }


    public void UseHelpCheck()
    {
        // Round two follows the same pattern: the counter goes from 8 to 9 and the navi returns.
        this.gameObject.SetActive(true);
        UseHelpSelectBackLayerObj.SetActive(false);
        NextCheck();
    }


    /// <summary>
    /// Ends round three by swapping the menu highlight for GlobalMenuForgeObj; nothing here calls
    /// NextCheck afterwards.
    /// </summary>
    public void GlobalMenuOpenCheck()
    {
        MenuSelectBackLayerObj.SetActive(false);
        GlobalMenuForgeObj.SetActive(true);
    }

    //ナビを閉じる際の終了処理
    //この処理終了後に次の処理に行う
    public void EndCoroutineCheck()
    {
        StartCoroutine("EndAction");
    }


    public IEnumerator EndAction()
    {
        AnimatorStateInfo TutorialAnim = TutorialNaviAnim.GetCurrentAnimatorStateInfo(0);
        if (TutorialAnim.nameHash == TutorialStateName)
        {
            // This runs once layer 0 has played the exit state through; otherwise the coroutine
            // waits a frame and restarts by name.
            if (TutorialAnim.normalizedTime > 1.0f)
            {
                if(CheckNaviFlg == 0)
                {
                    BoxSelectBackLayerObj.SetActive(true);
                }
                if(CheckNaviFlg == 1)
                {
                    HelpSelectBackLayerObj.SetActive(true);
                }
                if(CheckNaviFlg == 2)
                {
                    MenuSelectBackLayerObj.SetActive(true);
                }
                
                this.gameObject.SetActive(false);
                yield break;
            }
            else
            {
                yield return null;

                EndCoroutineCheck();
            }
        }
        else
        {
            yield return null;

            EndCoroutineCheck();
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
