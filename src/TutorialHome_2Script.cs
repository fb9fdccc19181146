/*
 * Runs a two-step home-screen tutorial. NextCheck sets one dialogue line, then at step 2 hides the
 * navi and starts its exit animation. EndAction waits for that animation to finish, shows
 * SelectBackLayerObj and deactivates this object. The toggle listener added in Start only opens
 * GlobalMenuObj.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TutorialHome_2Script : MonoBehaviour {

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
    void Start()
    {
        GlobalMenuOpenBtn.onValueChanged.AddListener(GlobalMenuOpen);
    }

    //共通処理
    //テキストにセリフを記入
    //ナビ表示
    //fade処理の開始
    public void NextCheck()
    {
        TypeScriptObj.OnDisable();
        // Steps match by equality, so calls after step 2 do nothing, and this class never resets
        // the counter.
        NextCounter++;

        if (NextCounter == 1)
        {
            TypeScriptObj.Intext = "早速目録から手入を行ってみましょう";
        }

        if (NextCounter == 2)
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


    /// <summary>
    /// Polls once per frame by restarting itself through EndCoroutineCheck, until layer 0 is in the
    /// exit state with normalizedTime above 1.0.
    /// </summary>
    public IEnumerator EndAction()
    {
        AnimatorStateInfo TutorialAnim = TutorialNaviAnim.GetCurrentAnimatorStateInfo(0);
        if (TutorialAnim.nameHash == TutorialStateName)
        {
            if (TutorialAnim.normalizedTime > 1.0f)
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
    /// Unlike TutorialHome_1Script's handler, this one leaves SelectBackLayerObj active; it also
    /// ignores the toggle's value.
    /// </summary>
    private void GlobalMenuOpen(bool active)
    {
        GlobalMenuObj.SetActive(true);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
