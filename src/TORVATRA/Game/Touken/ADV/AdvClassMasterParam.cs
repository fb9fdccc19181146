/*
 * Gives Animator hooks to an ADV animation. LineStartFlag and TincleStarFlag set bool parameters
 * on this GameObject's Animator. MessageStart clears MessageStartFlag, which starts as true.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.ADV
{
    public class AdvClassMasterParam : TORVATRAMonoBehaviour
    {
        public bool MessageStartFlag = true;

        public Animator ThisAnim;
        public GameObject CharacterContent;
        public GameObject CharacterShadowContent;
        public GameObject FactionContent;
        public GameObject FactionBg;
        public GameObject RarityBeforeContent;
        public GameObject RarityAfterContent;

        public void LineStartFlag()
        {
            this.GetComponent<Animator>().SetBool("LineStartFlg", true);
        }

        public void TincleStarFlag(string val)
        {
            // The parameter name is "Tincle" plus val as given, so val "3" sets the bool
            // "Tincle3", which the Animator must define.
            string FlgName = "Tincle" + val;
            this.GetComponent<Animator>().SetBool(FlgName, true);
        }

        public void MessageStart()
        {
            MessageStartFlag = false;
        }


    }
}
