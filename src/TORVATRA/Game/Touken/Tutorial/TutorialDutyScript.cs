/*
 * Runs a narrated tutorial one step at a time. Each NextCheck call raises NextCounter and then
 * either types a new line through TypeScriptObj or hides the navigator and plays its exit
 * animation. EndAction checks the navigator animator every frame until the exit state has
 * finished. It then uses CheckNaviFlg to move the navigator and calls NextCheck itself, so some
 * steps advance without a button press. The last step sends tutorial progress to the server, and
 * Update then waits for two scene-change animation passes before destroying TutorialPrefab.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Tutorial
{
    public class TutorialDutyScript : TORVATRAMonoBehaviour
    {

        public GameObject TextObj;
        public GameObject InText;

        public GameObject NaviBackLayerObj;
        public GameObject SceneChangeObj;
        public GameObject FirstSelectBackLayerObj;
        public GameObject ToukenSelectBackLayerObj;
        public GameObject StartSelectBackLayerContentObj;

        public RectTransform ToukenSelectPartnerObj;
        public RectTransform NaviPosRect;
        public RectTransform NaviTextContentRect;
        public RectTransform NaviTextScaleRect;
        public RectTransform NaviNextArrowPosRect;
        public RectTransform NaviTextRect;

        public Text NaviText;
        public Animator TutorialNaviAnim;
        public Animator SceneChangeAnim;

        public GameObject SceneChangeAnimObj;

        /// <summary>
        /// EndAction compares this hash of the full state path with nameHash. If the state is
        /// renamed or moved to another layer, the hash never matches and EndAction keeps polling.
        /// </summary>
        public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");

        public TypeScript TypeScriptObj;
        public Button NextBtnObj;

        /// <summary>
        /// Chooses which navigator position EndAction applies once the navigator has left. It is 0
        /// before step 9, 1 after step 9 and 2 after step 12.
        /// </summary>
        public int CheckNaviFlg = 0;

        /// <summary>
        /// Index of the current step. NextCheck raises it before matching, so the first call runs
        /// step 1. Values above 16 match no step, so a later call only plays the sound.
        /// </summary>
        public int NextCounter = 0;

        public GameObject TutorialPrefab;

        private PlayerData playerData;

        /// <summary>
        /// When false, the next NextCheck call plays no sound. Steps 7, 9 and 12 clear it because
        /// the call that follows each of them comes from EndAction, not from the player.
        /// </summary>
        private bool SEFlg = true;

        /// <summary>
        /// Ending stage read by Update: 0 while the tutorial runs, 1 once the server reply is
        /// stored, 2 after the closing fade has been restarted.
        /// </summary>
        private int DestroyFlg = 0;
        public AudioClip SE;

        void OnEnable()
        {
            //PlayerData設定
            playerData = Touken.Common.SingletonMonoBehaviour<Touken.Common.ConfManager>.Instance.PlayerData;
        }



        //================
        //以下ボタンの次回処理
        //================


        public void NextCheck()
        {
            // The flag is read before it is reset below, so the previous step decides. For
            // example, step 7 clears it, and the automatic call that runs step 8 plays no sound.
            if(SEFlg)
            {
                SoundManager.Instance.PlaySE(SE);
            }

            TypeScriptObj.OnDisable();
            SEFlg = true;
            NextCounter++;

            if (NextCounter == 1)
            {
                TypeScriptObj.Intext = "内番画面では\n2人1組でペアを組んでもらい\n24時間の当番をこなして頂きます";
            }

            if (NextCounter == 2)
            {
                TypeScriptObj.Intext = "えっ！\n24時間！？";
            }

            if (NextCounter == 3)
            {
                TypeScriptObj.Intext = "と思ったかもしれませんが\n内番中でも行動に制限は御座いません";
            }

            if (NextCounter == 4)
            {
                TypeScriptObj.Intext = "内番中でも出陣・遠征・演練は\n行う事ができますのでご安心を";
            }

            if (NextCounter == 5)
            {
                TypeScriptObj.Intext = "そうですね...\n学校の日直のようなものだと\n考えて頂ければと思います";
            }

            if (NextCounter == 6)
            {
                TypeScriptObj.Intext = "それでは早速\n説明にまいりましょう";
            }

            if (NextCounter == 7)
            {
                // Step 7 leaves the button disabled. Progress resumes only when EndAction sees the
                // exit finish and, with CheckNaviFlg still 0, calls NextCheck to run step 8.
                SEFlg = false;
                TextObj.SetActive(false);
                NextBtnObj.interactable = false;

                TutorialNaviAnim.SetBool("NaviOutFlg", true);

                EndCoroutineCheck();
            }

            if (NextCounter == 8)
            {
                NaviFadeInFunction();
                TypeScriptObj.Intext = "各内番の選択ボタンを\nタップして頂き";
            }

            if (NextCounter == 9)
            {
                SEFlg = false;
                // Raised before the fade-out so that EndAction, once the exit finishes, moves the
                // navigator to (-50, 785) and runs step 10.
                CheckNaviFlg++;

                FirstSelectBackLayerObj.SetActive(false);
                ToukenSelectBackLayerObj.SetActive(true);

                NaviFadeOutFunction();
            }

            if (NextCounter == 10)
            {
                NaviFadeInFunction();
                TypeScriptObj.Intext = "内番を行いたい刀剣を\n選択してください";
            }

            if (NextCounter == 11)
            {
                TypeScriptObj.Intext = "ペアは同じ部隊である必要はなく\n遠征や手入中の刀剣も選択できます";
            }

            if (NextCounter == 12)
            {
                // CheckNaviFlg becomes 2, so EndAction moves the navigator to (424, 836) and
                // mirrors its text box before running step 13.
                SEFlg = false;
                CheckNaviFlg++;

                ToukenSelectBackLayerObj.SetActive(false);
                StartSelectBackLayerContentObj.SetActive(true);

                NaviFadeOutFunction();
            }

            if (NextCounter == 13)
            {
                // EndAction has already called NaviTextRotateFunction by this point, so these
                // values replace the content position (-97, -41) and arrow position (-347, 41.54)
                // that it set.
                NaviTextContentRect.anchoredPosition = new Vector2(-138f, 38f);
                NaviTextScaleRect.anchoredPosition = new Vector2(283f, 83f);
                NaviNextArrowPosRect.anchoredPosition = new Vector2(-427f,41f);

                NaviFadeInFunction();
                TypeScriptObj.Intext = "内番開始ボタンをタップすれば\n内番が開始されます";
            }

            if (NextCounter == 14)
            {
                TypeScriptObj.Intext = "最後になりましたが\n内番は全員を設定しなくても\n開始できます";
            }

            if (NextCounter == 15)
            {
                TypeScriptObj.Intext = "無理に全員を設定する必要はないので\n計画的に活用してくださいませ";
            }

            if (NextCounter == 16)
            {
                TextObj.SetActive(false);
                NextBtnObj.interactable = false;

                // Clears both navigator flags and the scene-change flag before the server call.
                // Update sets SceneFadeFlg back to true once the scene-change state has played
                // through.
                TutorialNaviAnim.SetBool("NaviOutFlg", false);
                TutorialNaviAnim.SetBool("NaviFadeFlg", false);

                SceneChangeAnim.SetBool("SceneFadeFlg", false);

                // Runs as a coroutine so the request is awaited across frames; the button was
                // disabled just above.
                StartCoroutine(tutorialUpdate());

            }

        }

        /// <summary>
        /// Hides the text, disables the button, clears both navigator flags and starts EndAction
        /// polling. Callers must set CheckNaviFlg first, because EndAction reads it only after the
        /// exit state has finished.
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
        /// Shows the text, enables the button and sets the fade flags on both animators. It starts
        /// no polling, so the next step waits for a button press.
        /// </summary>
        public void NaviFadeInFunction()
        {
            TextObj.SetActive(true);
            NextBtnObj.interactable = true;

            SceneChangeAnim.SetBool("SceneFadeFlg", true);
            TutorialNaviAnim.SetBool("NaviFadeFlg", true);
        }


        /// <summary>
        /// Setting the x scale to -1 mirrors the text content and scale rects horizontally, and the
        /// method also moves them and the arrow. Nothing in this class restores the scale, so later
        /// steps keep the mirrored layout.
        /// </summary>
        public void NaviTextRotateFunction()
        {
            NaviTextContentRect.anchoredPosition = new Vector2(-97, -41f);
            NaviTextRect.anchoredPosition = new Vector2(-267f, 70f);
            NaviTextContentRect.localScale = new Vector3(-1f, 1f, 1f);
            NaviTextScaleRect.localScale = new Vector3(-1f, 1f, 1f);

            NaviNextArrowPosRect.anchoredPosition = new Vector2(-347f, 41.54f);
        }


        //==========
        //コルーチン
        //==========
        public void EndCoroutineCheck()
        {
            // Starts the coroutine by its method name, so renaming EndAction breaks this call
            // without a compile error.
            StartCoroutine("EndAction");
        }

        public IEnumerator EndAction()
        {
            var TutorialAnim = TutorialNaviAnim.GetCurrentAnimatorStateInfo(0);

            if (TutorialAnim.nameHash == TutorialStateName)
            {
                // A normalizedTime above 1 means the state has played past its first full cycle.
                if (TutorialAnim.normalizedTime > 1f)
                {
                    // These are separate ifs, not else-ifs. They act as a single choice only
                    // because the steps they run (8, 10, 13) leave CheckNaviFlg unchanged.
                    if (CheckNaviFlg == 0)
                    {
                        // The scene-change animator is switched on only here, at the first
                        // navigator exit.
                        SceneChangeAnim.enabled = true;

                        NaviPosRect.anchoredPosition = new Vector2(139f, 938f);

                        NextCheck();
                    }
                    if (CheckNaviFlg == 1)
                    {
                        NaviPosRect.anchoredPosition = new Vector2(-50, 785f);

                        NextCheck();
                    }
                    if (CheckNaviFlg == 2)
                    {
                        NaviPosRect.anchoredPosition = new Vector2(424, 836f);

                        NaviTextRotateFunction();

                        NextCheck();
                    }


                    yield break;
                }
                else
                {
                    // When the state has not finished, waits one frame and starts a fresh
                    // EndAction rather than looping. Each frame, a new coroutine takes over from
                    // the old one.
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

        IEnumerator tutorialUpdate()
        {
            Dictionary<string, string> tutorialParam = new Dictionary<string, string>();
            // The only request parameter is the TUTORIAL_WORK value as a string.
            tutorialParam.Add("tutorial", Tutorial.TUTORIAL_WORK.ToString());

            ToukenAppServerRequest tutorialReq = new ToukenAppServerRequest(this);
            yield return StartCoroutine(tutorialReq.api("/tutorial/update", tutorialParam, false));

            var tutorialJson = tutorialReq.getReceiveJsonData();
            // Stores the value returned by the server in the player data held by ConfManager.
            // DestroyFlg is set only after this, so the closing fade starts only once the reply
            // has been read.
            Touken.Common.SingletonMonoBehaviour<Touken.Common.ConfManager>.Instance.PlayerData.tutorial = JsonUtil.toInt(tutorialJson["tutorial"]);

            DestroyFlg = 1;
        }

        void Update()
        {
            // Read every frame, but used only while DestroyFlg is 1 or 2.
            var SceneChangePos = SceneChangeAnim.GetCurrentAnimatorStateInfo(0);

            if (DestroyFlg == 1)
            {
                // Once the scene-change state has played through, sets SceneFadeFlg, hides the
                // start-selection layer and moves to stage 2.
                if (SceneChangePos.normalizedTime > 1f)
                {
                    SceneChangeAnim.SetBool("SceneFadeFlg", true);
                    StartSelectBackLayerContentObj.SetActive(false);
                    DestroyFlg = 2;
                }
            }
            else if (DestroyFlg == 2)
            {
                // Waits for the state to finish again after the flag was set, then removes the
                // whole tutorial prefab.
                if(SceneChangePos.normalizedTime > 1f)
                {
                    Destroy(TutorialPrefab);
                }
            }
        }
    }
}
