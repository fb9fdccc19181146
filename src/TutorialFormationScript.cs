/*
 * Drives the formation tutorial as a counter of steps. Each NextCheck call advances NextCounter
 * and either sets the next dialogue line, shows the navi again, or hides it and waits for its exit
 * animation. When that animation ends, EndAction shows a highlight layer and deactivates this
 * object, so the highlighted UI takes the player's taps. The tap methods swap layers, and the fix
 * taps reactivate the object and call NextCheck. EqChangeFlg routes the shared box step to the
 * unit or the equipment branch.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TutorialFormationScript : MonoBehaviour {

    public GameObject TextObj;

    public GameObject InText;

    public GameObject ChangeBoxSelectBackLayerObj;

    public GameObject ToukenSelectBackLayerObj;

    public GameObject ChangeFixSelectBackLayerObj;

    public GameObject ChangeSelectBackLayerObj;

    public GameObject EqChangeSelectBackLayerObj;

    public GameObject EqBoxSelectBackLayerObj;

    public GameObject EqDetailSelectBackLayerObj;

    public Text NaviText;

    public Animator TutorialNaviAnim;

    /// <summary>
    /// This field is serialized, so a value saved in the scene or prefab replaces this initializer.
    /// It must equal the hash of layer 0's exit state, or EndAction never finishes.
    /// </summary>
    public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");

    public TypeScript TypeScriptObj;

    public Button NextBtnObj;

    public bool EqChangeFlg;

    /// <summary>
    /// When this is zero, EndAction reopens the box highlight; step 8 raises it so the final exit
    /// shows no layer.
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
        // Steps match by equality, so a call past 8 changes nothing. For example, the equipment
        // fix tap takes the counter from 5 to 6 and reopens the navi.
        NextCounter++;

        if (NextCounter == 1)
        {
            TypeScriptObj.Intext = "まずは先程作成した刀剣を部隊に配置してみましょう";
        }

        if (NextCounter == 2)
        {
            NaviOutFunction();
        }

        if (NextCounter == 3)
        {
            NaviInFunction();
            TypeScriptObj.Intext = "これで刀剣の部隊配置は完了です";
        }

        if (NextCounter == 4)
        {
            TypeScriptObj.Intext = "続いて配置した刀剣に兵士を装備してみましょう";
        }

        if (NextCounter == 5)
        {
            // This is set before the exit, so when EndAction reopens ChangeBoxSelectBackLayerObj,
            // ToukenSelectBoxCheck takes the equipment branch.
            EqChangeFlg = true;
            NaviOutFunction();
        }

        if (NextCounter == 6)
        {
            NaviInFunction();
            TypeScriptObj.Intext = "これで部隊配置は完了になり説明は全て終了です";
        }

        if (NextCounter == 7)
        {
            TypeScriptObj.Intext = "ゲームの流れをまとめてみましょう";
        }

        if (NextCounter == 8)
        {
            CheckNaviFlg++;
            NaviOutFunction();
        }

    }


    public void NaviOutFunction()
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



    public void ToukenSelectBoxCheck()
    {
        ChangeBoxSelectBackLayerObj.SetActive(false);

        if (EqChangeFlg)
        {
            EqChangeSelectBackLayerObj.SetActive(true);
        }
        else
        {
            ChangeSelectBackLayerObj.SetActive(true);
        }
        
    }

    //POP背景レイヤー消す
    public void ToukenPopChangeSelectCheck()
    {
        if (EqChangeFlg)
        {
            EqChangeSelectBackLayerObj.SetActive(false);
        }
        else
        {
            ChangeSelectBackLayerObj.SetActive(false);
        }
    }


    //刀剣選択ウィンドウ
    public void ToukenSelectFocusCheck()
    {
        ToukenSelectBackLayerObj.SetActive(true);
    }


    //確認画面表示
    public void ConfirmationPopCheck()
    {
        ToukenSelectBackLayerObj.SetActive(false);
        ChangeFixSelectBackLayerObj.SetActive(true);
    }


    //決定ボタン
    public void ToukenSelectFixCheck()
    {
        ChangeFixSelectBackLayerObj.SetActive(false);
        // EndAction left the object inactive, so it is turned on before NextCheck reopens the
        // navi.
        this.gameObject.SetActive(true);

        NextCheck();
    }


    public void PopEqSelectCheck()
    {
        EqChangeSelectBackLayerObj.SetActive(false);
        EqBoxSelectBackLayerObj.SetActive(true);
    }


    public void EqBoxLayerOutCheck()
    {
        EqBoxSelectBackLayerObj.SetActive(false);
    }


    public void EqDetailSelectCheck()
    {
        EqDetailSelectBackLayerObj.SetActive(true);
    }
        



    public void EqSelectFixCheck()
    {
        EqDetailSelectBackLayerObj.SetActive(false);
        this.gameObject.SetActive(true);
        NextCheck();
    }



    //ナビを閉じる際の終了処理
    //この処理終了後に次の処理に行う
    public void EndCoroutineCheck()
    {
        // The coroutine is started by its name, so renaming EndAction breaks this without a
        // compile error.
        StartCoroutine("EndAction");
    }


    public IEnumerator EndAction()
    {
        AnimatorStateInfo TutorialAnim = TutorialNaviAnim.GetCurrentAnimatorStateInfo(0);
        // Each poll either finishes or waits a frame and starts a fresh coroutine. This repeats
        // until layer 0 is in the exit state with normalizedTime above 1.0, meaning one full play.
        if(TutorialAnim.nameHash == TutorialStateName)
        {
            if(TutorialAnim.normalizedTime > 1.0f)
            {
                if(CheckNaviFlg == 0)
                {
                    ChangeBoxSelectBackLayerObj.SetActive(true);
                }
                // Deactivating the object also stops its coroutines.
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
