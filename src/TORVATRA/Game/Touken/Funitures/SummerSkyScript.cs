/*
 * Moves SkyBackGround 0.2 units to the right every 40th frame, and once its x reaches 568 it
 * writes x = -568 to this script's own transform and zeroes the counter.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Funitures
{
	public class SummerSkyScript : MonoBehaviour 
	{
		public GameObject SkyBackGround;
		int Count;
	
		void Update () 
		{
			Count++;
			// The step is counted in frames, so the speed follows the frame rate: at 60 fps it is
			// 0.3 units per second.
			if(Count %40 == 0)
			{
				SkyBackGround.transform.Translate(0.2f, 0f, 0f);
			}

			//背景のીが max <568f> になったら
			//流れる始めの位置(min)-568fに位置を戻す
			if(SkyBackGround.transform.position.x >= 568f)
			{
				//Vector2型にして変更できるようにする
				Vector2 pos = transform.position;
				pos.x = -568f;
				//変更した内容をtransformに戻す
				transform.position = pos;
				Count = 0;
			}
		}
	}
}
