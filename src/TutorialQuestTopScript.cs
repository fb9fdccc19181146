/*
 * Runs the quest-top tutorial. After two dialogue steps, step 3 hides the navi, and EndAction
 * waits for its exit animation. It then shows PartySelectBackLayerObj and deactivates this object.
 * PartySelectCheck and StartSelectLayerCheck then hide the party highlight and show the start
 * highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TutorialQuestTopScript : MonoBehaviour {

    public GameObject TextObj;
    public GameObject InText;

    public GameObject PartySelectBackLayerObj;

    public GameObject StartSelectBackLayerObj;

    public Text NaviText;

    public Animator TutorialNaviAnim;

    public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");

    public TypeScript TypeScriptObj;

    public Button NextBtnObj;

    public int NextCounter;

    // Use this for initialization
    void Start () {
	
	}


    public void NextCheck()
    {
        TypeScriptObj.OnDisable();
        // Each call moves one step; because steps match by equality, calls after step 3 do
        // nothing.
        NextCounter++;

        if (NextCounter == 1)
        {
            TypeScriptObj.Intext = "合戦場の最奧部にいる敵部隊を倒せば新しい合戦場が解放されます";
        }
        if (NextCounter == 2)
        {
            TypeScriptObj.Intext = "まずは最初の合戦場を選択して出陣してみましょう";
        }
        if (NextCounter == 3)
        {

            TextObj.SetActive(false);
            InText.SetActive(false);
            NextBtnObj.interactable = false;
            TutorialNaviAnim.SetBool("NaviOutFlg", true);
            EndCoroutineCheck();
        }
    }


    public void PartySelectCheck()
    {
        PartySelectBackLayerObj.SetActive(false);
    }

    public void StartSelectLayerCheck()
    {
        StartSelectBackLayerObj.SetActive(true);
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
        // Until layer 0 is in the exit state with normalizedTime above 1.0, the coroutine yields a
        // frame and restarts itself through EndCoroutineCheck.
        if (TutorialAnim.nameHash == TutorialStateName)
        {
            if (TutorialAnim.normalizedTime > 1.0f)
            {
                PartySelectBackLayerObj.SetActive(true);

                // Deactivating the object stops its coroutines, which ends this polling chain.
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
