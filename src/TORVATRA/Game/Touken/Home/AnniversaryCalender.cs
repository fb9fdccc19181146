/*
 * Activates calendar pieces according to CalcElapsedDay.firstAnniversaryDay. Values 1 to 10 pick a
 * header, body and day marker. Values -2 to 0 pick another header and body and show the player's
 * creation date with two effects. Objects are only switched on here, never off, and values outside
 * -2 to 10 activate nothing.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using System;
using TORVATRA.Game.Touken.Conf;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Home
{
	public class AnniversaryCalender : TORVATRAMonoBehaviour
	{
		public GameObject[] calendarHeader;
		public GameObject[] calendarBody;
		public GameObject[] daysObj;
		public GameObject[] effectObj;
		public GameObject InaugurationDayText;
		
		public void DrawCalendar()
		{
			int firstAnniversaryDay = CalcElapsedDay.firstAnniversaryDay;
			if (firstAnniversaryDay == 10)
			{
				calendarHeader[0].SetActive(true);
				calendarBody[0].SetActive(true);
			}
			if (firstAnniversaryDay < 10 && firstAnniversaryDay > 0)
			{
				calendarHeader[1].SetActive(true);
				calendarBody[0].SetActive(true);
			}
			if (firstAnniversaryDay <= 0 && firstAnniversaryDay > -3)
			{
				calendarHeader[2].SetActive(true);
				calendarBody[2].SetActive(true);
			}
			if (firstAnniversaryDay > 0 && firstAnniversaryDay <= 10)
			{
				// Day 1 maps to daysObj[0] and day 10 to daysObj[9].
				daysObj[firstAnniversaryDay - 1].SetActive(true);
			}
			else if (firstAnniversaryDay <= 0 && firstAnniversaryDay > -3)
			{
				// createdPlayer is parsed with DateTime.Parse, and month and day are padded to two
				// digits, so the 5th of March becomes 03 and 05.
				DateTime dt = DateTime.Parse(SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.createdPlayer);
                InaugurationDayText.GetComponent<Text>().text = "<color=#8e6891ff>就任日</color>" + "\n" + dt.Year.ToString() + "年" + "\n" + dt.Month.ToString().PadLeft(2, '0') + "月" + dt.Day.ToString().PadLeft(2, '0') + "日";
				InaugurationDayText.SetActive(true);
				effectObj[0].SetActive(true);
				effectObj[1].SetActive(true);
			}
		}
		
		public void AnimationStart()
		{
			GetComponent<Animator>().SetBool("isAnniversary", true);
		}
		
		public void AnimationEnd()
		{
			GetComponent<Animator>().SetBool("isAnniversary", false);
		}
	}
}
