/*
 * Drives the soldier-production tutorial. NextCheck advances NextCounter through dialogue, hides
 * the navi at steps 4 and 9, and reopens it at step 5. Each hide waits in EndAction for the exit
 * animation, then shows a highlight layer chosen by CheckNaviFlg and deactivates this object. The
 * production taps call ProduceStartCheck and then ProduceFixCheck, which reactivates the object
 * and resumes the steps. The final exit leads to the global menu layers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TutorialProduceScript : MonoBehaviour {

    public GameObject TextObj;
    public GameObject InText;

    public GameObject StartSelectBackLayerObj;

    public GameObject GlobalMenuSelectBackLayer;

    public GameObject GlobalMenuProduceBackLayer;

    public Text NaviText;

    public Animator TutorialNaviAnim;

    /// <summary>
    /// This field is serialized, so a scene or prefab value overrides this default. It must equal
    /// the hash of layer 0's exit state for EndAction to finish.
    /// </summary>
    public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");

    public TypeScript TypeScriptObj;

    public Button NextBtnObj;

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
            TypeScriptObj.Intext = "先程の鍛刀画面と似ているので注意してくださいね";
        }
        if (NextCounter == 2)
        {
            TypeScriptObj.Intext = "兵士の作成も鍛刀同様に資源と依頼札を消費し";
        }
        if (NextCounter == 3)
        {
            TypeScriptObj.Intext = "資源量によって作成できる兵士が異なります";
        }
        if (NextCounter == 4)
        {
            NaviOutFuntion();
        }
        if (NextCounter == 5)
        {
            NaviInFunction();
            TypeScriptObj.Intext = "無事に兵士を作成できたみたいですね";
        }
        if (NextCounter == 6)
        {
            TypeScriptObj.Intext = "刀装は時間経過は存在せず一瞬で兵士を作成する事ができます";
        }
        if (NextCounter == 7)
        {
            TypeScriptObj.Intext = "次は作成した刀剣と兵士を部隊に配置してみましょう";
        }
        if (NextCounter == 8)
        {
            TypeScriptObj.Intext = "部隊は【結成】画面から変更することができます";
        }
        if (NextCounter == 9)
        {
            // Raised before hiding, so EndAction shows GlobalMenuSelectBackLayer instead of the
            // start layer.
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


    public void ProduceStartCheck()
    {
        StartSelectBackLayerObj.SetActive(false);
    }


    public void ProduceFixCheck()
    {
        // EndAction left the object inactive, so it is reactivated before NextCheck moves the
        // counter from 4 to 5 and shows the navi again.
        this.gameObject.SetActive(true);
        NextCheck();
    }

    public void GlobalMenuOpenCheck()
    {
        GlobalMenuSelectBackLayer.SetActive(false);
        GlobalMenuProduceBackLayer.SetActive(true);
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
            // A normalizedTime above 1.0 means the exit state has played through at least once;
            // before that, the coroutine waits a frame and restarts by name.
            if (TutorialAnim.normalizedTime > 1.0f)
            {
                if(CheckNaviFlg == 0)
                {
                    StartSelectBackLayerObj.SetActive(true);
                }
                if(CheckNaviFlg == 1)
                {
                    GlobalMenuSelectBackLayer.SetActive(true);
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
