/*
 * Runs the opening home-screen tutorial. NextCheck advances NextCounter through three dialogue
 * lines, and at step 4 it hides the navi and starts its exit animation. EndAction polls the
 * animator until that exit state has played once, then shows SelectBackLayerObj and deactivates
 * this object. A toggle listener registered in Start opens GlobalMenuObj and removes the highlight
 * layer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TutorialHome_1Script : MonoBehaviour {

    public GameObject TextObj;

    public GameObject InText;

    public GameObject SelectBackLayerObj;

    public GameObject GlobalMenuObj;

    public Text NaviText;

    public Animator TutorialNaviAnim;

    public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");

    public TypeScript TypeScriptObj;

    public Button NextBtnObj;

    public int NextCounter;

    [SerializeField]
    private Toggle GlobalMenuOpenBtn;

    // Use this for initialization
    void Start () {

        // The listener is added in Start, so GlobalMenuOpenBtn must be assigned in the inspector
        // before the scene starts.
        GlobalMenuOpenBtn.onValueChanged.AddListener(GlobalMenuOpen);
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
            TypeScriptObj.Intext = "案内人を勤めさせて頂きますので以後お見知り置きを";
        }

        if (NextCounter == 2)
        {
            TypeScriptObj.Intext = "早速ですが悪行軍が暴れているとの情報があります。";
        }

        if (NextCounter == 3)
        {
            TypeScriptObj.Intext = "目録から出陣して沈静化を図りましょう";
        }

        if(NextCounter == 4)
        {
            TextObj.SetActive(false);
            InText.SetActive(false);
            NextBtnObj.interactable = false;
            TutorialNaviAnim.SetBool("NaviOutFlg", true);

            EndCoroutineCheck();
        }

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
        // Each poll that is not yet finished waits a frame and starts a fresh coroutine by name
        // through EndCoroutineCheck. Polling ends once layer 0 is in the exit state with
        // normalizedTime above 1.0.
        if(TutorialAnim.nameHash == TutorialStateName)
        {
            if(TutorialAnim.normalizedTime > 1.0f)
            {

                SelectBackLayerObj.SetActive(true);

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

    /// <summary>
    /// The toggle's new value is ignored, so switching it on or off both open the menu and hide the
    /// highlight.
    /// </summary>
    private void GlobalMenuOpen(bool active)
    {
        GlobalMenuObj.SetActive(true);

        SelectBackLayerObj.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
