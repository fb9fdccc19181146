/*
 * Polls PageNumTgl each frame, hiding NoActiveNumObj while the toggle is on and showing it when
 * the toggle is off. LoopFlg records the last applied state, so SetActive runs only on a change.
 * Because LoopFlg starts false, a toggle that starts off leaves NoActiveNumObj as placed in the
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TORVATRA.Game.Touken.Common
{
    public class PagerNumChangeScriptManager : TORVATRAMonoBehaviour
    {
        public GameObject NoActiveNumObj;

        public ToggleGroup ToggleGroupObj;

        public Toggle PageNumTgl;


        public bool LoopFlg;

        void Start()
        {

        }

        void Update()
        {

            if (PageNumTgl.isOn == true)
            {
                if (LoopFlg == false)
                {
                    NoActiveNumObj.SetActive(false);
                    LoopFlg = true;
                }
            }
            else
            {
                if (LoopFlg)
                {
                    NoActiveNumObj.SetActive(true);
                    LoopFlg = false;
                }

            }
        }
    }
}
