/*
 * Button handlers for forging. ProduceStartCheck clears animFlag and shows ProduceAnimObj, while
 * ProduceFixCheck hides the BillList objects, asks the ProduceScript on ScriptObj to reset its
 * used bill count, and then sets animFlag.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Produce
{	
	public class ProduceAnimScript : MonoBehaviour{ 
		public GameObject ScriptObj;
		public GameObject ParticleCanvasObj; 
        public GameObject ProduceAnimObj;

        public Animator ProduceFailureAnim;
        public Toggle ProduceStartBtn;
        public Toggle ProduceFixBtn;

        public bool animFlag;

		public GameObject[] BillList = new GameObject[4];

		public int StateName = Animator.StringToHash ("Base Layer.ProduceFailureAnim");

		void Start () {

		}

        //鍛刀開始を押した時の処理
        public void ProduceStartCheck()
        {
            animFlag = false;
            ProduceAnimObj.SetActive(true);
        }

		//鍛刀確定を押した時の処理
        public void ProduceFixCheck()
        {
            // The loop bound is fixed at 4 rather than read from Length, so BillList needs at
            // least four assigned entries or this throws.
            for (int i = 0; i < 4; i++)
            {
                BillList[i].SetActive(false);
            }
			ScriptObj.GetComponent<ProduceScript>().ResetUseBillNum();

			animFlag = true;
		}
	}
}
