/*
 * Holds references for the repair tutorial screen and shows or hides its help popup and sword
 * list. Start loads the player data from ConfManager.
 */
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Common;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Tutorial
{
	public class TutorialRepairManager : TORVATRAMonoBehaviour
	{
		JsonData json;
		public ToukenAppServerRequest req;
		public TORVATRA.Game.Touken.Conf.PlayerData conf;

		public GameObject SelectToukenListObj;
		public Toggle RepairStartBtn;

		public GameObject HelpBtn;
		public GameObject HelpPopObj;
		public Toggle UsePopBtn;

		void Start()
		{
			conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
		}


		public void UseHelp()
		{
			// Closing only hides the popup; UseHelpPopOpen shows it again.
			HelpPopObj.SetActive(false);
		}

		public void UseHelpPopOpen()
		{
			HelpPopObj.SetActive(true);
		}

		public void StatusBackCheck()
		{
		}

		public void RepairBtnActiveCheck()
		{
		}

		public void DebugBoxSelectCheck()
		{
			// Only shows the sword list; nothing in this class hides it.
			SelectToukenListObj.SetActive(true);
		}
	}
}
