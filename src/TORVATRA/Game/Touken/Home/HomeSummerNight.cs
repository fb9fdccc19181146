/*
 * Rotates the sky to a random angle once, then every flashInterval seconds picks a random firefly
 * image to flash if it is idle. flashFlag marks a firefly as in a cycle and fireFlyFlag marks its
 * rising phase, both keyed by list index. Each frame, a flashing firefly fades by 0.02 alpha down
 * to 0.3, then rises back to 1 and becomes idle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Home
{
	public class HomeSummerNight : TORVATRAMonoBehaviour 
	{
		public GameObject sky;
		public List<GameObject> FireFlys;				
		Dictionary<int, bool> fireFlyFlag;
		Dictionary<int, bool> flashFlag;
		float alpha;
		int FireFlyNum;
		float nextFlashTime;
		public float flashInterval;


		void Start () 
		{
			fireFlyFlag = new Dictionary<int, bool> ();
			for (int i = 0; i < FireFlys.Count; ++i) 
			{
				fireFlyFlag [i] = false;
			}

			flashFlag = new Dictionary<int, bool> ();
			for (int i = 0; i < FireFlys.Count; ++i) 
			{
				flashFlag [i] = false;
			}

			// Overwrites any value set in the Inspector.
			flashInterval = 0.5f;

			nextFlashTime = Time.time;
			RotationSky ();
		}
			
		void Update () 
		{
			if (nextFlashTime < Time.time) 
			{
				SelectFlashFirefly ();
				// Advances by a fixed step rather than from the current time, so after a long
				// frame several selections run on later frames, one per frame, until the schedule
				// catches up.
				nextFlashTime += flashInterval;
			}
			FlashingFireFly ();
		}
	
		/// <summary>
		/// 空を回すメソッド
		/// </summary>
		public void RotationSky()
		{
			sky.GetComponent<RectTransform>().Rotate(0f,Random.Range (0f, 360f), 0f);
		}

		/// <summary>
		/// 光らせるホタルを選択するメソッド
		/// </summary>
		public void SelectFlashFirefly()
		{
			FireFlyNum = Random.Range (0, FireFlys.Count);

			// If the picked firefly is already flashing, this tick selects nothing.
			if (!fireFlyFlag [FireFlyNum] && !flashFlag [FireFlyNum]) 
			{
				flashFlag [FireFlyNum] = true;
			}
		}

		/// <summary>
		/// ホタルを光らせる(消えていく)メソッド
		/// </summary>
		public void FlashingFireFly()
		{
			for(int i = 0; i < FireFlys.Count; ++i)
			{
				float alpha = FireFlys[i].transform.GetComponent<Image>().color.a;

				if (flashFlag [i]) 
				{
					if (!fireFlyFlag [i])
					{
						// The step is per frame, so speed depends on frame rate: going from 1.0
						// down to 0.3 takes about 35 frames. The colour RGB is forced to white.
						alpha -= 0.02f;
						FireFlys [i].transform.GetComponent<Image> ().color = new Color(1f,1f,1f,alpha);

						if(alpha <= 0.3f)
						{
							fireFlyFlag [i] = true;
						}
					}

					// This is not an else, so on the frame the phase flips the alpha already
					// climbs by 0.02.
					if (fireFlyFlag [i])
					{
						alpha += 0.02f;
						FireFlys [i].transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, alpha);

						if (alpha >= 1f)
						{
							fireFlyFlag [i] = false;
							flashFlag [i] = false;
						}
					}
				}
			}
		}
	}
}
