/*
 * Runs a forge tutorial in which the navigator alternates between talking and stepping aside while
 * the player acts. NextCheck raises NextCounter and types a line. At steps 6, 11, 16 and 20 it
 * hides the navigator instead, and EndAction waits for the exit animation, shows the highlight
 * layer chosen by CheckNaviFlg and deactivates this GameObject. The public check methods clear
 * highlight layers; three of them reactivate the object and call NextCheck, so the talk resumes at
 * steps 7, 12 and 17.
 */
using UnityEngine;
using System.Collections;
using TORVATRA.Game.Touken;
using System.Collections.Generic;
using LitJson;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Conf;
using UnityEngine.UI;

public class TutorialForgeScript : MonoBehaviour {

    public GameObject TextObj;
    public GameObject InText;

    public GameObject BoxSelectBackLayerObj;
    public GameObject StartSelectBackLayerObj;
    public GameObject HelpSelectBackLayerObj;
    public GameObject UseHelpSelectBackLayerobj;
    public GameObject GlobalMenuSelectBackLayer;
    public GameObject GlobalMenuProduceBackLayer;

    public Text NaviText;
    public Animator TutorialNaviAnim;

    public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");

    public TypeScript TypeScriptObj;
    public Button NextBtnObj;

    /// <summary>
    /// Chooses the highlight EndAction shows: 0 is box select, 1 the start button, 2 help and 3 the
    /// global menu. It is raised at steps 11, 16 and 20.
    /// </summary>
    public int CheckNaviFlg = 0;

    /// <summary>
    /// Step index. The first call runs step 1.
    /// </summary>
    public int NextCounter = 0;

    // Use this for initialization
    void Start () {
    }

    //================
    //以下ボタンの次回処理
    //================
    public void NextCheck()
    {
        TypeScriptObj.OnDisable();
        NextCounter++;

        if (NextCounter == 1)
        {
            TypeScriptObj.Intext = "鍛刀は各資源と依頼札を消費し時間が経過することで作成できます";
        }

        if (NextCounter == 2)
        {
            TypeScriptObj.Intext = "消費する資源によって作成できる刀剣が異なるので様々な組み合わせをお試しください";
        }

        if (NextCounter == 3)
        {
            TypeScriptObj.Intext = "また同時に作成できる刀剣は通常2体最大4体までとなります";
        }

        if (NextCounter == 4)
        {
            TypeScriptObj.Intext = "作成中の刀剣が複数いる時は注意してくださいね";
        }

        if (NextCounter == 5)
        {
            TypeScriptObj.Intext = "それでは早速鍛刀を行ってみましょう";
        }

        if (NextCounter == 6)
        {
            // First step-aside. CheckNaviFlg is still 0, so EndAction shows the box-selection
            // highlight, and SelectBoxCheck later resumes the tutorial.
            NaviOutFunction();
        }
        
        if(NextCounter == 7) //ここから説明降りーん
        {
            NaviInFunction();
        }

        if (NextCounter == 8)
        {
            TypeScriptObj.Intext = "こちらは消費する資源を決定する画面になります";
        }

        if (NextCounter == 9)
        {
            TypeScriptObj.Intext = "各資源の数字を上下フリックして資源量を調整できます";
        }

        if (NextCounter == 10)
        {
            TypeScriptObj.Intext = "今回はこの状態のまま作成してみましょう";
        }

        if (NextCounter == 11)
        {
            // Raised before NaviOutFunction so that EndAction shows the start-button highlight.
            // ForgeStatusBackCheck resumes the tutorial at step 12.
            CheckNaviFlg++;

            NaviOutFunction();

        }

        if(NextCounter == 12)//ここから開始からの説明
        {
            NaviInFunction();
            TypeScriptObj.Intext = "刀剣の作成が開始されましたね";
        }

        if (NextCounter == 13)
        {
            TypeScriptObj.Intext = "本来なら残り時間が経過しないといけませんがな、な、なんと！";
        }

        if (NextCounter == 14)
        {
            TypeScriptObj.Intext = "手伝い札を使用すると残り時間0で作成が完了します！";
        }

        if (NextCounter == 15)
        {
            TypeScriptObj.Intext = "今回は特別に私が手伝い札を用意しましたので使ってみてください";
        }

        if (NextCounter == 16)
        {
            // With CheckNaviFlg at 2, EndAction shows the help highlight, and ForgeCompleteCheck
            // resumes the tutorial at step 17.
            CheckNaviFlg++;

            NaviOutFunction();
        }

        if (NextCounter == 17)//ここから兵士解説
        {
            NaviInFunction();
            TypeScriptObj.Intext = "刀剣の作成が完了しましたね";
        }

        if (NextCounter == 18)
        {
            TypeScriptObj.Intext = "続いて刀剣に装備させる兵士を作成しましょう";
        }

        if (NextCounter == 19)
        {
            TypeScriptObj.Intext = "兵士は【刀装】で作成することができますので刀装画面に移動しましょう";
        }

        if (NextCounter == 20)
        {
            // With CheckNaviFlg at 3, EndAction shows the global-menu highlight. No method in this
            // class calls NextCheck after this.
            CheckNaviFlg++;

            NaviOutFunction();
        }

    }

    /// <summary>
    /// Hides both text objects and the button, sets NaviOutFlg and polls with EndAction.
    /// </summary>
    public void NaviOutFunction()
    {
        TextObj.SetActive(false);
        InText.SetActive(false);
        NextBtnObj.interactable = false;

        TutorialNaviAnim.SetBool("NaviOutFlg", true);

        EndCoroutineCheck();
    }

    /// <summary>
    /// Restores only visibility and the button. NaviOutFlg stays true.
    /// </summary>
    public void NaviInFunction()
    {
        TextObj.SetActive(true);
        InText.SetActive(true);
        NextBtnObj.interactable = true;
    }

    /// <summary>
    /// EndAction deactivated this object, so it is reactivated before NextCheck. This makes the
    /// navigator visible and lets later coroutines start, since Unity will not start a coroutine on
    /// an inactive object.
    /// </summary>
    public void SelectBoxCheck()
    {
        BoxSelectBackLayerObj.SetActive(false);

        this.gameObject.SetActive(true);

        NextCheck();
    }

    /// <summary>
    /// Only clears the highlight. The step advances later, through ForgeStatusBackCheck.
    /// </summary>
    public void ForgeStartBtnCheck()
    {
        StartSelectBackLayerObj.SetActive(false);
    }

    public void ForgeStatusBackCheck()
    {
        this.gameObject.SetActive(true);

        NextCheck();
    }

    /// <summary>
    /// Swaps the help highlight for the use-help highlight without advancing the steps.
    /// </summary>
    public void HelpPopCheck()
    {
        HelpSelectBackLayerObj.SetActive(false);
        UseHelpSelectBackLayerobj.SetActive(true);
    }

    public void UseHelpCheck()
    {
        UseHelpSelectBackLayerobj.SetActive(false);
    }

    public void ForgeCompleteCheck()
    {
        this.gameObject.SetActive(true);

        NextCheck();
    }

    /// <summary>
    /// Swaps the menu highlight for the produce highlight without advancing the steps.
    /// </summary>
    public void GlobalMenuOpenCheck()
    {
        GlobalMenuSelectBackLayer.SetActive(false);
        GlobalMenuProduceBackLayer.SetActive(true);
    }


    //==========
    //コルーチン
    //==========
    public void EndCoroutineCheck()
    {
        // Started by name, so the method must keep the name EndAction.
        StartCoroutine("EndAction");
    }

    public IEnumerator EndAction()
    {
        var TutorialAnim = TutorialNaviAnim.GetCurrentAnimatorStateInfo(0);

        if (TutorialAnim.nameHash == TutorialStateName)
        {
            if (TutorialAnim.normalizedTime > 1f)
            {
                if (CheckNaviFlg == 0)
                {
                    BoxSelectBackLayerObj.SetActive(true);
                }
                if (CheckNaviFlg == 1)
                {
                    StartSelectBackLayerObj.SetActive(true);
                }
                if (CheckNaviFlg == 2)
                {
                    HelpSelectBackLayerObj.SetActive(true);
                }
                if(CheckNaviFlg == 3)
                {
                    GlobalMenuSelectBackLayer.SetActive(true);
                }

                // Deactivating the GameObject also stops its coroutines, so this run ends here.
                // The tutorial continues only when a check method reactivates the object.
                this.gameObject.SetActive(false);

                yield break;
            }
            else
            {
                // When the state has not finished, waits one frame and starts a fresh EndAction.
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
