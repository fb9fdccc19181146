/*
 * Runs a composition tutorial one step at a time. Each NextCheck call raises NextCounter and then
 * either types a line through TypeScriptObj or swaps highlight layers and fades the navigator out.
 * EndAction polls the navigator animator until its exit state has played through, moves the
 * navigator according to CheckNaviFlg and calls NextCheck again, so every fade-out step is
 * followed automatically by a fade-in step. Unlike the duty tutorial, it plays no sound, sends no
 * request and destroys nothing. Step 13 only hides the navigator.
 */
using UnityEngine;
using System.Collections;
using TORVATRA.Game.Touken;
using System.Collections.Generic;
using LitJson;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Conf;
using UnityEngine.UI;

public class TutorialCompositionScript : MonoBehaviour {

    public GameObject TextObj;
    public GameObject InText;

    public GameObject NaviBackLayerObj;
    public GameObject SceneChangeObj;
    public GameObject FirstSelectBackLayerObj;
    public GameObject CompBoxSelectBackLayerObj;
    public GameObject PartnerSelectBackLayerObj;
    public GameObject CompForecastBackLayerObj;
    public GameObject StartSelectBackLayerContentObj;

    public RectTransform ToukenSelectObj;
    public RectTransform NaviPosRect;
    public RectTransform ToukenSelectPartnerObj;
    public RectTransform NaviTextContentRect;
    public RectTransform NaviTextScaleRect;
    public RectTransform NaviNextArrowPosRect;

    public Text NaviText;
    public Animator TutorialNaviAnim;
    public Animator SceneChangeAnim;

    /// <summary>
    /// Compared with nameHash in EndAction. The path must match the animator state exactly, or
    /// polling never ends.
    /// </summary>
    public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");

    public TypeScript TypeScriptObj;
    public Button NextBtnObj;

    /// <summary>
    /// Position index for EndAction. It is raised at steps 3, 5, 7 and 10, so its values 0 to 4
    /// each map to one branch there.
    /// </summary>
    public int CheckNaviFlg = 0;

    /// <summary>
    /// Step index. The first call runs step 1, and values above 13 match no step.
    /// </summary>
    public int NextCounter = 0;

    // Use this for initialization
    void Start() {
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
            // Hides the navigator and plays its exit through NaviOutFlg. With CheckNaviFlg at 0,
            // EndAction enables the scene-change animator and runs step 2 without moving the
            // navigator.
            TextObj.SetActive(false);
            NextBtnObj.interactable = false;

            TutorialNaviAnim.SetBool("NaviOutFlg", true);

            EndCoroutineCheck();
        }

        if (NextCounter == 2)
        {
            NaviFadeInFunction();
            TypeScriptObj.Intext = "選択ボタンをタップし";
        }

        if (NextCounter == 3)
        {
            // Raising CheckNaviFlg before the fade-out makes EndAction move the navigator to (234,
            // 929) and run step 4.
            CheckNaviFlg++;

            FirstSelectBackLayerObj.SetActive(false);
            CompBoxSelectBackLayerObj.SetActive(true);

            NaviFadeOutFunction();

            ToukenSelectObj.anchoredPosition = new Vector2(32, -41.5f);
        }

        if (NextCounter == 4)
        {
            NaviFadeInFunction();
            TypeScriptObj.Intext = "素材に使用する刀剣を選択します";
        }

        if (NextCounter == 5)
        {
            // With CheckNaviFlg at 2, EndAction moves the navigator to (123, 782) and mirrors its
            // text box before step 6.
            CheckNaviFlg++;

            CompBoxSelectBackLayerObj.SetActive(false);
            PartnerSelectBackLayerObj.SetActive(true);

            NaviFadeOutFunction();

            ToukenSelectPartnerObj.anchoredPosition = new Vector2(185f, -51.5f);
        }

        if (NextCounter == 6)
        {
            NaviFadeInFunction();
            TypeScriptObj.Intext = "素材に選ぶ刀剣によって強化される能力が異なりますので注意してくださいね";
        }

        if (NextCounter == 7)
        {
            // With CheckNaviFlg at 3, EndAction moves the navigator to (262, 847) and runs step 8.
            CheckNaviFlg++;

            CompForecastBackLayerObj.SetActive(true);
            PartnerSelectBackLayerObj.SetActive(false);

            NaviFadeOutFunction();

            // Shifts the partner highlight from x 185, set at step 5, to x 1085, keeping y at
            // -51.5.
            ToukenSelectPartnerObj.anchoredPosition = new Vector2(1085, -51.5f);
        }

        if (NextCounter == 8)
        {
            NaviFadeInFunction();
            TypeScriptObj.Intext = "こちらに強化した場合の予測能力が表示されます";
        }

        if (NextCounter == 9)
        {
            TypeScriptObj.Intext = "ただしこの能力通りになるとは限らないので注意してくださいね";
        }

        if (NextCounter == 10)
        {
            // With CheckNaviFlg at 4, EndAction moves the navigator to (444, 833) and runs step
            // 11. This is the last automatic advance.
            CheckNaviFlg++;

            StartSelectBackLayerContentObj.SetActive(true);
            CompForecastBackLayerObj.SetActive(false);

            NaviFadeOutFunction();
        }

        if (NextCounter == 11)
        {
            NaviFadeInFunction();
            TypeScriptObj.Intext = "最後に錬結開始をタップすると錬結が開始されます";
        }


        if (NextCounter == 12)
        {
            // The navigator is already shown from step 11, so this call only sets the same visible
            // state again before the new line.
            NaviFadeInFunction();
            TypeScriptObj.Intext = "素材に使用した刀剣は戻ってきませんので注意してください";
        }

        if (NextCounter == 13)
        {
            // Hides the text, disables the button and clears both navigator flags without starting
            // EndAction, so nothing advances after this.
            TextObj.SetActive(false);
            NextBtnObj.interactable = false;

            TutorialNaviAnim.SetBool("NaviOutFlg", false);
            TutorialNaviAnim.SetBool("NaviFadeFlg", false);
        }
    }

    /// <summary>
    /// Hides the text and button, clears the navigator flags and polls with EndAction. Callers
    /// raise CheckNaviFlg before calling it.
    /// </summary>
    public void NaviFadeOutFunction()
    {
        TextObj.SetActive(false);
        NextBtnObj.interactable = false;

        TutorialNaviAnim.SetBool("NaviOutFlg", false);
        TutorialNaviAnim.SetBool("NaviFadeFlg", false);

        EndCoroutineCheck();
    }

    /// <summary>
    /// Shows the text, enables the button and sets the fade flags on both animators. It starts no
    /// polling, so the next step waits for a press.
    /// </summary>
    public void NaviFadeInFunction()
    {
        TextObj.SetActive(true);
        NextBtnObj.interactable = true;

        SceneChangeAnim.SetBool("SceneFadeFlg", true);
        TutorialNaviAnim.SetBool("NaviFadeFlg", true);
    }


    /// <summary>
    /// Mirrors the text content and scale rects by setting their x scale to -1, and moves the
    /// content and the arrow. No later step restores the scale, so steps 6 onward stay mirrored.
    /// </summary>
    public void NaviTextRotateFunction()
    {
        NaviTextContentRect.anchoredPosition = new Vector2(-54.6f, -67f);
        NaviTextContentRect.localScale = new Vector3(-1f, 1f, 1f);
        NaviTextScaleRect.localScale = new Vector3(-1f, 1f, 1f);

        NaviNextArrowPosRect.anchoredPosition = new Vector2(-300f, 41.54f);
    }

    //==========
    //コルーチン
    //==========
    public void EndCoroutineCheck()
    {
        // The coroutine is found by method name at run time.
        StartCoroutine("EndAction");
    }

    public IEnumerator EndAction()
    {
        var TutorialAnim = TutorialNaviAnim.GetCurrentAnimatorStateInfo(0);

        if (TutorialAnim.nameHash == TutorialStateName)
        {
            if (TutorialAnim.normalizedTime > 1f)
            {
                // These are separate ifs. The steps they run (2, 4, 6, 8, 11) leave CheckNaviFlg
                // unchanged, so only one branch runs.
                if (CheckNaviFlg == 0)
                {
                    SceneChangeAnim.enabled = true;

                    NextCheck();
                }
                if(CheckNaviFlg == 1)
                {
                    NaviPosRect.anchoredPosition = new Vector2(234, 929);

                    NextCheck();
                }
                if(CheckNaviFlg == 2)
                {
                    NaviPosRect.anchoredPosition = new Vector2(123, 782);

                    NaviTextRotateFunction();

                    NextCheck();
                }
                if (CheckNaviFlg == 3)
                {
                    NaviPosRect.anchoredPosition = new Vector2(262, 847);

                    NextCheck();
                }
                if (CheckNaviFlg == 4)
                {
                    NaviPosRect.anchoredPosition = new Vector2(444, 833);

                    NextCheck();
                }

                yield break;
            }
            else
            {
                // When the state has not finished, waits a frame and starts a new EndAction. Each
                // frame, a fresh coroutine takes over.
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
