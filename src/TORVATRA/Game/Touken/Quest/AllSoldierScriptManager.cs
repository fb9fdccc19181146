/*
 * Gives each of six soldier objects a randomly chosen colour sprite set at Start, and starts the
 * departure animation when AnimStart is called.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestTop;

namespace TORVATRA.Game.Touken.Quest
{
	public class AllSoldierScriptManager : TORVATRAMonoBehaviour
	{
		public GameObject[] SoldierObj = new GameObject[6];
		public Sprite[] SoldierBlue;
		public Sprite[] SoldierRed;
		public Sprite[] SoldierSilver;
		public Sprite[] SoldierGreen;
		public Animator QuestStartAnimator;
		public GameObject ScriptObj;
		public GameObject FlickArrowObj;
		
		//--------------------------------------------------------
		//	部隊の兵絵を変える関数
		public void ChangeSoldierFunction()
		{
			// SoldierObj must hold six entries, each carrying a SoldierShuffleScriptManager, or
			// this loop throws.
			for(int i = 0; i < 6; i++)
			{
				SoldierShuffleScriptManager Script = SoldierObj[i].GetComponent<SoldierShuffleScriptManager>();
				// The int Random.Range excludes its maximum, so col is 1 to 4 and exactly one of
				// the four sprite sets is picked.
				int col = Random.Range(1, 5);
				if(col == 1)
				{
					Script.SpriteAttachFunction(SoldierBlue);
				}
				else if(col == 2)
				{
					Script.SpriteAttachFunction(SoldierRed);
				}
				else if(col == 3)
				{
					Script.SpriteAttachFunction(SoldierSilver);
				}
				else if(col == 4)
				{
					Script.SpriteAttachFunction(SoldierGreen);
				}
			}
		}
		
		
		//	出撃ボタン押下時に出撃演出イベント開始
		public void AnimStart()
		{
			this.QuestStartAnimator.SetBool("AnimationStartFlg", true);
			
			FlickArrowObj.SetActive(false);
		}
		
		
		//--------------------------------------------------------
		void Start ()
		{
			ChangeSoldierFunction();
		}
		
		void Update ()
		{
		}
	}
}
