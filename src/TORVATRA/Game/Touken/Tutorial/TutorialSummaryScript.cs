/*
 * Runs the tutorial summary sequence. Start loads the BGM and the selection sound through
 * AssetBundleManager and plays the BGM. It then posts the summary tutorial status to the server
 * and fades in. After that, each NextCheck call advances NextCounter through steps 1 to 11,
 * changing the typed text and starting Animator flags. Steps 3, 5 and 7 lock the next button while
 * an animation plays. Update watches for each animation to finish and calls NextCheck itself. Step
 * 11 sets the final flag, turns the back key on and fades out.
 */
namespace TORVATRA.Game.Touken.Tutorial
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine.UI;
    using ICSharpCode.SharpZipLib.Zip;
    using TORVATRA.Game.Touken.Common;
    using TORVATRA.Game.Touken.Util;
    using LitJson;
    using System;

    public class TutorialSummaryScript : Touken.Common.TORVATRAMonoBehaviour
    {
        public GameObject TextObj;
        public GameObject Text2Obj;
        public GameObject InText;
        public GameObject FixBlackLayer;
        public TypeScript TypeScriptObj;
        public TypeScript TypeScriptObj2;
        public Button NextBtnObj;
        /// <summary>
        /// Counts NextCheck calls and selects the step to run. It starts at 0 unless set in the
        /// inspector.
        /// </summary>
        public int NextCounter;
        public Animator SummaryAnimatorObj;
        /// <summary>
        /// These are hashes of full state paths, compared in Update with layer 0's nameHash to tell
        /// when each step animation is playing.
        /// </summary>
        public int SecondStateName = Animator.StringToHash("Base Layer.Tutorial_Summary_Step2");
        public int SardStateName = Animator.StringToHash("Base Layer.Tutorial_Summary_Step3");
        public int ForceStateName = Animator.StringToHash("Base Layer.Tutorial_Summary_Step4");

        public AudioClip swr_bgm_002;
        public AudioClip selectionSe;

        // Use this for initialization
        void Start()
        {
            StartCoroutine(this.BundleLoad());
        }

        /// <summary>
        /// Closes the current typewriter, then increments NextCounter and runs the step for the new
        /// value. Values above 11 do nothing.
        /// </summary>
        public void NextCheck()
        {
            // Step 6 turned on Text2Obj, so at counter 6 the open typewriter is TypeScriptObj2.
            if (NextCounter == 6)
            {
                TypeScriptObj2.OnDisable();
            }
            else
            {
                TypeScriptObj.OnDisable();
            }
            NextCounter++;

            if (NextCounter == 1)
            {
                // Steps 4, 6 and 8, which Update triggers, play no selection sound.
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
                // Intext must be set before the typewriter is enabled again, because
                // TypeScript.OnEnable copies Intext into TextList.
                TypeScriptObj.Intext = "2.【刀装】で兵士を作成する";
            }
            else if (NextCounter == 2)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
                TypeScriptObj.Intext = "3.【結成】で部隊に配属する";
            }
            else if (NextCounter == 3)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
                TextObj.SetActive(false);
                InText.SetActive(false);
                SummaryAnimatorObj.SetBool("Step2Flg", true);
                // The button stays locked during the Step2 animation. Update calls NextCheck when
                // it ends, which reaches step 4.
                NextBtnObj.interactable = false;
            }
            else if (NextCounter == 4)
            {
                TypeScriptObj.Intext = "4.【出陣】で合戦場の敵を討伐する";
                TextObj.SetActive(true);
                InText.SetActive(true);
            }
            else if (NextCounter == 5)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
                TextObj.SetActive(false);
                InText.SetActive(false);
                SummaryAnimatorObj.SetBool("Step3Flg", true);
                NextBtnObj.interactable = false;
            }
            else if (NextCounter == 6)
            {
                Text2Obj.SetActive(true);
            }
            else if (NextCounter == 7)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
                Text2Obj.SetActive(false);
                SummaryAnimatorObj.SetBool("Step4Flg", true);
                NextBtnObj.interactable = false;
            }
            else if (NextCounter == 8)
            {
                TypeScriptObj.Intext = "以上の流れになります";
                TextObj.SetActive(true);
                InText.SetActive(true);
            }
            else if (NextCounter == 9)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
                TypeScriptObj.Intext = "操作や遊び方がわからない時は\nゲーム内の目録にある【瓦版】から\nいつでも確認できます";
            }
            else if (NextCounter == 10)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
                TypeScriptObj.Intext = "それでは頑張ってまいりましょう！";
            }
            else if (NextCounter == 11)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
                SummaryAnimatorObj.SetBool("Step5Flg", true);
                TextObj.SetActive(false);
                InText.SetActive(false);
                NextBtnObj.interactable = false;
                // Final step: the back key is turned on again, EnableUIView is called with "Home"
                // and false, and the scene fades out using "FadeFlag".
                SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.IsEnable = true;
                SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("Home", false);
                SingletonMonoBehaviour<SceneManager>.Instance.FadeOut(null, "FadeFlag");
            }
        }
        /// <summary>
        /// Loads both clips into Assets, keyed by their paths. ProgressCheck is started but not
        /// awaited, while LoadAssets is awaited before the clips are read.
        /// </summary>
        private IEnumerator BundleLoad()
        {
            List<string> BundleList = new List<string>();

            string bgmPath = AssetPathUtil.GetBGMPath(2);
            string sePath = AssetPathUtil.GetSEPath(3, true);
            BundleList.Add(bgmPath);
            BundleList.Add(sePath);

            var Assets = new Dictionary<string, UnityEngine.Object>();

            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

            // The Dictionary indexer throws if LoadAssets added no entry for a path. The "as" cast
            // gives null for an asset that is not an AudioClip.
            swr_bgm_002 = Assets[bgmPath] as AudioClip;
            selectionSe = Assets[sePath] as AudioClip;

            SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(swr_bgm_002);

            //チュートリアルステータスの更新
            StartCoroutine(this.tutorialUpdate());
        }

        /// <summary>
        /// Sends TUTORIAL_SUMMARY as "tutorial" to /tutorial/update. It then stores the server's
        /// returned tutorial number in PlayerData and fades in, one frame later than the request is
        /// built.
        /// </summary>
        private IEnumerator tutorialUpdate()
        {
            Dictionary<string, string> tutorialParam = new Dictionary<string, string>();
            tutorialParam.Add("tutorial", Tutorial.TUTORIAL_SUMMARY.ToString());

            ToukenAppServerRequest tutorialReq = new ToukenAppServerRequest(this);
            yield return new WaitForEndOfFrame();
            yield return StartCoroutine(tutorialReq.api("/tutorial/update", tutorialParam,false));
            
            JsonData tutorialJson = tutorialReq.getReceiveJsonData();
            SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial = JsonUtil.toInt(tutorialJson["tutorial"]);
            SingletonMonoBehaviour<SceneManager>.Instance.FadeIn(null, "FadeFlag");
        }

        /// <summary>
        /// Polls only at counters 3, 5 and 7. A normalizedTime above 1 means the step state has
        /// played through once. For example, when Step2 passes 1.0, NextCheck moves the counter
        /// from 3 to 4, so this check fires only once per step.
        /// </summary>
        void Update()
        {
            if (NextCounter == 3)
            {
                AnimatorStateInfo animInfo = SummaryAnimatorObj.GetCurrentAnimatorStateInfo(0);

                if (animInfo.nameHash == SecondStateName && animInfo.normalizedTime > 1.0f)
                {
                    NextCheck();
                }
            }

            if (NextCounter == 5)
            {
                AnimatorStateInfo animInfo = SummaryAnimatorObj.GetCurrentAnimatorStateInfo(0);

                if (animInfo.nameHash == SardStateName && animInfo.normalizedTime > 1.0f)
                {
                    NextCheck();
                }
            }

            if (NextCounter == 7)
            {
                AnimatorStateInfo animInfo = SummaryAnimatorObj.GetCurrentAnimatorStateInfo(0);

                if (animInfo.nameHash == ForceStateName && animInfo.normalizedTime > 1.0f)
                {
                    NextCheck();
                }
            }
        }
    }
}
