/*
 * Steps a tutorial guide through the FoxText lines, handing each line to TypeScriptObj with "#n"
 * turned into a line break. Each NextCheck advances NextCounter. Past the last line it hides the
 * text, disables the Next button and leaves by fade-out, jump-out or immediate exit. CleanUp
 * finishes by sending FuncName to FuncObj, either at once or from EndAction once the out or
 * fade-in animation has played through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TORVATRA.Game.Touken.Home;


namespace TORVATRA.Game.Touken.Common
{
    public class FoxNavi : TORVATRAMonoBehaviour
    {
        public GameObject TextObj;
        public GameObject InText;
        public GameObject SelectBackLayerObj;
        public GameObject GlobalMenuObj;
        public Text NaviText;
        public Animator TutorialNaviAnim;
        public TypeScript TypeScriptObj;
        public Button NextBtnObj;
        public int NextCounter;
        //読んでる文を管理しているカウンター数
        public int CommentCounter;

        public GameObject FuncObj;
        public string FuncName;

        /// <summary>
        /// These full-path state hashes are compared with nameHash in EndAction, so they must match
        /// the Animator's layer and state names exactly.
        /// </summary>
        public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");
        public int TutorialStateName2 = Animator.StringToHash("Base Layer.Tutorial_Navi_FadeIn");

        public List<string> FoxText = new List<string>();
        public bool FadeOutFlag = true;
        public bool JumpOutFlag = false;

        public AudioClip SE;
        
        void Start()
        {
            if (FoxText.Count != 0)
            {
                TypeScriptObj.Intext = FoxText[0].Replace("#n", "\n");
            }
        }

        public void NextCheck()
        {
            TypeScriptObj.OnDisable();
            NextCounter++;

            CommentCounter++;

            if (NextCounter < FoxText.Count)
            {
               
                    TypeScriptObj.Indexes.Clear();
                    TypeScriptObj.Intext = FoxText[NextCounter].Replace("#n", "\n");
                
            }
            else
            {
                TextObj.SetActive(false);
                InText.SetActive(false);
                NextBtnObj.interactable = false;

                // Fade-out leaves CleanUp to EndAction. The other two branches call CleanUp here,
                // and EndAction may call it again if the animator reaches one of the watched
                // states.
                if (FadeOutFlag)
                {
                    //フラグがオンならフェードアウト
                    TutorialNaviAnim.SetBool("NaviOutFlg", true);
                    NextCounter = 0;
                }
                else if (JumpOutFlag)
                {
                    TutorialNaviAnim.SetBool("NaviJumpOut", true);
                    CleanUp();
                    NextCounter = 0;
                }
                else
                {
                    //フラグがオフならそのまま削除
                    CleanUp();
                    NextCounter = 0;
                }

                EndCoroutineCheck();

            }
            SoundManager.Instance.PlaySE(SE);
        }

        /// <summary>
        /// Same as NextCheck but never starts EndAction, so on the fade-out branch nothing here
        /// calls CleanUp.
        /// </summary>
        public void NextCheckStage6_1()
        {
            TypeScriptObj.OnDisable();
            NextCounter++;
            

            CommentCounter++;

            if (NextCounter < FoxText.Count)
            {
                TypeScriptObj.Indexes.Clear();
                TypeScriptObj.Intext = FoxText[NextCounter].Replace("#n", "\n");
            }
            else
            {
                TextObj.SetActive(false);
                InText.SetActive(false);
                NextBtnObj.interactable = false;

                if (FadeOutFlag)
                {
                    //フラグがオンならフェードアウト
                    TutorialNaviAnim.SetBool("NaviOutFlg", true);
                    NextCounter = 0;
                }
                else if (JumpOutFlag)
                {
                    TutorialNaviAnim.SetBool("NaviJumpOut", true);
                    CleanUp();
                    NextCounter = 0;
                }
                else
                {
                    //フラグがオフならそのまま削除
                    CleanUp();
                    NextCounter = 0;
                }
            }
            SoundManager.Instance.PlaySE(SE);
        }

        public void EndCoroutineCheck()
        {
            StartCoroutine("EndAction");
        }

        public void CleanUp()
        {

            if (FuncObj != null)
            {
                // SendMessage with default options requires a receiver, so FuncObj needs a method
                // named FuncName or Unity logs an error.
                FuncObj.SendMessage(FuncName);
               
            }
        }

        public IEnumerator EndAction()
        {

            while (true)
            {
                AnimatorStateInfo TutorialAnim = TutorialNaviAnim.GetCurrentAnimatorStateInfo(0);

                // Polls once per frame. In a watched state, a normalizedTime above 1 means the
                // state has played past its full length. Until then each pass yields twice, so
                // each check waits two frames.
                if (TutorialAnim.nameHash == TutorialStateName || TutorialAnim.nameHash == TutorialStateName2)
                {

                    if (TutorialAnim.normalizedTime > 1.0f)
                    {
                        CleanUp();
                        yield break;
                    }
                    yield return null;
                }
                yield return null;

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

        /// <summary>
        /// Restores the text and the Next button without touching NextCounter, so reading resumes
        /// at the same line.
        /// </summary>
        public void NaviInFunction()
        {

            TextObj.SetActive(true);
            InText.SetActive(true);
            NextBtnObj.interactable = true;

        }

        public void ResetText()
        {
            TypeScriptObj.Intext = FoxText[0].Replace("#n", "\n");
            TextObj.SetActive(true);
        }

    }

}
