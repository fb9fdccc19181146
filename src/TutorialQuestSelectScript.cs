/*
 * Shows a one-line quest-select tutorial. NextCheck sets the dialogue at step 1, and at step 2
 * hides the navi and starts its exit animation; every call plays a sound effect. EndAction then
 * polls each frame until the exit state has played once, shows SelectBackLayerObj and deactivates
 * this object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TORVATRA.Game.Touken.Common;


public class TutorialQuestSelectScript : MonoBehaviour
{

    public GameObject TextObj;
    public GameObject InText;

    public GameObject SelectBackLayerObj;

    public Text NaviText;


    public Animator TutorialNaviAnim;

    public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");

    public TypeScript TypeScriptObj;

    public Button NextBtnObj;

    public int NextCounter;

    public AudioClip SE;

    // Use this for initialization
    void Start()
    {

    }

    public void NextCheck()
    {
        TypeScriptObj.OnDisable();
        NextCounter++;

        if (NextCounter == 1)
        {
            TypeScriptObj.Intext = "出陣ボタンをタップして\n合戦場選択画面に進みましょう";
        }
        if (NextCounter == 2)
        {
            TextObj.SetActive(false);
            InText.SetActive(false);
            NextBtnObj.interactable = false;
            TutorialNaviAnim.SetBool("NaviOutFlg", true);

            EndCoroutineCheck();
        }
        // This also plays on calls past step 2, which otherwise change nothing.
        SoundManager.Instance.PlaySE(SE);
    }
    //ナビを閉じる際の終了処理
    //この処理終了後に次の処理に行う
    public void EndCoroutineCheck()
    {
        // The coroutine is started by its name, so renaming EndAction breaks the wait without a
        // compile error.
        StartCoroutine("EndAction");
    }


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

    // Update is called once per frame
    void Update()
    {

    }
}
