/*
 * On enable, checks each name in sceneNames against the player's tutorial progress, using a
 * name-to-constant table built in Awake. For each step not yet complete, it spawns a copy of
 * foxNavi under this object and sets isTutorial. If funcName is set, it also sends that message to
 * this object. With isManualInitialize set, OnEnable skips this check, and Initialize must be
 * called instead. Initialize relies on conf, which OnEnable assigns before that skip.
 */
using System.Collections.Generic;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Conf;
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Tutorial
{
    /**
    * @file CheckTutorial.cs
    * @brief チュートリアル画面で共通的に使用するスクリプトです
    */
    public class CheckTutorial : TORVATRAMonoBehaviour
    {
        public PlayerData conf;
        public GameObject foxNavi;
        public GameObject instance;
        public List<string> sceneNames;
        private Dictionary<string, uint> tutorialScene;

        /**
         * チュートリアル中かどうかを判定するフラグ
         * FALSE ：チュートリアル中ではない
         * TRUE  ：チュートリアル中
         */
        public bool isTutorial = false;

        //!< 格納する関数名
        public string funcName;

        //!< 手動で初期化するかどうか
        public bool isManualInitialize = false;

        /**
        * @brief 初期化処理
        */
        void Awake()
        {

            // Maps the strings used in sceneNames to Tutorial constants; a name missing from this
            // table makes the lookup in OnEnable or Initialize throw KeyNotFoundException.
            tutorialScene = new Dictionary<string, uint>();
            tutorialScene.Add("TUTORIAL_NAME", Tutorial.TUTORIAL_NAME);
            tutorialScene.Add("TUTORIAL_FAVORITE_SWORD", Tutorial.TUTORIAL_FAVORITE_SWORD);
            tutorialScene.Add("TUTORIAL_BATTLE", Tutorial.TUTORIAL_BATTLE);
            tutorialScene.Add("TUTORIAL_REPAIR_START", Tutorial.TUTORIAL_REPAIR_START);
            tutorialScene.Add("TUTORIAL_REPAIR_END", Tutorial.TUTORIAL_REPAIR_END);
            tutorialScene.Add("TUTORIAL_FORGE_START", Tutorial.TUTORIAL_FORGE_START);
            tutorialScene.Add("TUTORIAL_FORGE_END", Tutorial.TUTORIAL_FORGE_END);
            tutorialScene.Add("TUTORIAL_EQUIP_FORGE", Tutorial.TUTORIAL_EQUIP_FORGE);
            tutorialScene.Add("TUTORIAL_PARTY", Tutorial.TUTORIAL_PARTY);
            tutorialScene.Add("TUTORIAL_EQUIP", Tutorial.TUTORIAL_EQUIP);
            tutorialScene.Add("TUTORIAL_SUMMARY", Tutorial.TUTORIAL_SUMMARY);
            tutorialScene.Add("TUTORIAL_COMPOSITION", Tutorial.TUTORIAL_COMPOSITION);
            tutorialScene.Add("TUTORIAL_PRACTICE", Tutorial.TUTORIAL_PRACTICE);
            tutorialScene.Add("TUTORIAL_CONQUEST", Tutorial.TUTORIAL_CONQUEST);
            tutorialScene.Add("TUTORIAL_FURNITURE", Tutorial.TUTORIAL_FURNITURE);
            tutorialScene.Add("TUTORIAL_WORK", Tutorial.TUTORIAL_WORK);
            tutorialScene.Add("TUTORIAL_STAGE_6_SELECT", Tutorial.TUTORIAL_STAGE_6_SELECT);
            tutorialScene.Add("TUTORIAL_STAGE_6_RELEASE", Tutorial.TUTORIAL_STAGE_6_RELEASE);

        }

        void OnEnable()
        {

            conf = (SingletonMonoBehaviour<ConfManager>.Instance).PlayerData;
            // Reset on each enable, so a screen revisited after its tutorial is finished reports
            // false.
            isTutorial = false;
            if (!isManualInitialize)
            {
                foreach (string var in sceneNames)
                {
                    // Each unfinished name spawns its own guide and sends its own message, so two
                    // unfinished names give two instances, and the instance field keeps only the
                    // last one.
                    if (!Tutorial.isCompelte((uint)conf.tutorial, tutorialScene[var]))
                    {
                        instance = Instantiate(foxNavi);
                        // This overload keeps the guide's world position when parenting, while
                        // Initialize passes false and keeps its local position relative to the
                        // parent instead.
                        instance.transform.SetParent(this.gameObject.transform);
                        isTutorial = true;
                        // An empty funcName skips the message; SendMessage calls the named method
                        // on the components of this GameObject.
                        if (funcName != string.Empty)
                        {
                            SendMessage(funcName);
                        }
                    }
                }
            }
        }

        public void Initialize()
        {

            // Unlike OnEnable, this does not reset isTutorial to false before checking.
            foreach (string var in sceneNames)
            {
                if (!Tutorial.isCompelte((uint)conf.tutorial, tutorialScene[var]))
                {
                    instance = Instantiate(foxNavi);
                    instance.transform.SetParent(this.gameObject.transform, false);
                    isTutorial = true;
                    if (funcName != string.Empty)
                    {
                        SendMessage(funcName);
                    }
                }
            }
        }
    }
}
