/*
 * Closes a tutorial text window. NextCheck turns off the typewriter, starts the fade-out through
 * TextWindowFadeOutFlg and locks the next button.
 */
using UnityEngine;
using UnityEngine.UI;
using ICSharpCode.SharpZipLib.Zip;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Util;
using LitJson;

namespace TORVATRA.Game.Touken.Tutorial
{
    public class TutorialTextWindowScript : Touken.Common.TORVATRAMonoBehaviour
    {
        public GameObject TextObj;
        public GameObject InText;
        public Text NaviText;
        public TypeScript TypeScriptObj;
        public Animator TextWindowAnim;
        public Button NextBtnObj;
        public int NextCounter;
        public GameObject ScriptObj;
        public string FuncName;
        public bool DestroyFlag;

        public void NextCheck()
        {
            TypeScriptObj.OnDisable();
            // The first press also sends FuncName to ScriptObj as a message, while the second
            // press only fades out. Later presses just close the typewriter and increase the
            // count.
            NextCounter++;
            if (NextCounter == 1)
            {
                TypeScriptObj.enabled = false;
                TextWindowAnim.SetBool("TextWindowFadeOutFlg", true);
                NextBtnObj.interactable = false;

                // An empty FuncName skips the callback.
                if (FuncName != string.Empty)
                {
                    ScriptObj.SendMessage(FuncName);
                }
            }
            else if (NextCounter == 2)
            {
                TypeScriptObj.enabled = false;
                TextWindowAnim.SetBool("TextWindowFadeOutFlg", true);
                NextBtnObj.interactable = false;
            }
        }
    }
}
