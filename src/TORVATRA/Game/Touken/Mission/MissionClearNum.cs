/*
 * Shows per-category counts of cleared missions on three badge icons and hides a badge when its
 * count is zero. OnEnable caches each badge's Num Text by category index. setClearNum also stores
 * the count, raises clearFlag and writes the sum of all three counts into the player data, while
 * the single-category setters only update the badge.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Mission
{
	public class MissionClearNum : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// Indices into clearNum and values of the category argument of setClearNum.
		/// </summary>
		const int
			DAIRY = 0,
			MAIN = 1,
			MANTHLY = 2;

		public GameObject mainClearNumIcon;
		public GameObject dairyClearNumIcon;
		public GameObject manthlyClearNumIcon;

		Text[] clearNum;
		/// <summary>
		/// Set to true whenever setClearNum receives a nonzero count; nothing here sets it back to
		/// false.
		/// </summary>
		public bool clearFlag;

		private int dairyMissionClearNum;
		private int mainMissionClearNum;
		private int manthlyMissionClearNum;
		public int missionClearNum;

		void OnEnable()
		{
			// Every setter indexes this array, so OnEnable must run before them; each icon needs a
			// child named Num that carries a Text.
			clearNum = new Text[3];
			clearNum[DAIRY] = dairyClearNumIcon.transform.FindChild("Num").GetComponent<Text>();
			clearNum[MAIN] = mainClearNumIcon.transform.FindChild("Num").GetComponent<Text>();
			clearNum[MANTHLY] = manthlyClearNumIcon.transform.FindChild("Num").GetComponent<Text>();
		}

        /// <summary>
        /// Updates only the badge; the stored count and the total in player data stay as they were.
        /// </summary>
        public void setDairyClearNum(int dairyClearNum)
        {
            if (dairyClearNum == 0)
            {
                dairyClearNumIcon.SetActive(false);
            }
            else
            {
                dairyClearNumIcon.SetActive(true);
            }
            clearNum[DAIRY].text = dairyClearNum.ToString();
        }

        public void setManthlyClearNum(int manthlyClearNum)
        {
            if (manthlyClearNum == 0)
            {
                manthlyClearNumIcon.SetActive(false);
            }
            else
            {
                manthlyClearNumIcon.SetActive(true);
            }
            clearNum[MANTHLY].text = manthlyClearNum.ToString();
        }

        public void setMainClearNum(int mainClearNum)
        {
            if (mainClearNum == 0)
            {
                mainClearNumIcon.SetActive(false);
            }
            else
            {
                mainClearNumIcon.SetActive(true);
            }
            clearNum[MAIN].text = mainClearNum.ToString();
        }

        /// <summary>
        /// The parameter shadows the field, hence this.clearNum below. A category outside 0 to 2
        /// changes no badge but still rewrites the total.
        /// </summary>
        public void setClearNum(int clearNum,int category)
        {
			switch(category)
			{
			case (DAIRY):
				
				if (clearNum == 0)
				{
					dairyClearNumIcon.SetActive(false);
				}
				else
				{
					dairyClearNumIcon.SetActive(true);
					clearFlag = true;
				}
				dairyMissionClearNum = clearNum;
				this.clearNum[DAIRY].text = clearNum.ToString();
				break;
			case (MAIN):
				
				if (clearNum == 0)
				{
					mainClearNumIcon.SetActive(false);
				}
				else
				{
					mainClearNumIcon.SetActive(true);
					clearFlag = true;
				}
				mainMissionClearNum = clearNum;
				this.clearNum[MAIN].text = clearNum.ToString();
				break;
			case (MANTHLY):
				
				if (clearNum == 0)
				{
					manthlyClearNumIcon.SetActive(false);
				}
				else
				{
					manthlyClearNumIcon.SetActive(true);
					clearFlag = true;
				}
				manthlyMissionClearNum = clearNum;
				this.clearNum[MANTHLY].text = clearNum.ToString();
				break;
			}
			// Sums the last value stored for each category: daily 2, main 0 and monthly 1 give 3,
			// which goes to PlayerData.missionCount.
			missionClearNum = dairyMissionClearNum + mainMissionClearNum + manthlyMissionClearNum;
			ConfManager.Instance.PlayerData.missionCount = missionClearNum;
        }
	}
}
