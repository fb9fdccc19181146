/*
 * Keeps a row of party tabs, the prev/next arrow buttons and the ExpenditionManager in step with
 * the current page of a CustomScroll. Start hides the previous arrow and applies the first page;
 * PageChange refreshes both arrows, then pushes the page to the manager and tabs.
 */
namespace TORVATRA.Game.Touken.Expedition
{
	using TORVATRA.Game.Touken.Common;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class PartySelectScroll : TORVATRAMonoBehaviour
	{
		private void Start()
		{
			this.prevBtn.SetActive(false);
			this.ChangeParty();
		}

		public void ChangeArrowActive()
		{
			if (this.scrollObj.GetComponent<CustomScroll>().NodeCount == 0)
			{
				this.prevBtn.SetActive(false);
			}
			else
			{
				this.prevBtn.SetActive(true);
			}
			if (this.scrollObj.GetComponent<CustomScroll>().NodeCount == this.scrollObj.GetComponent<CustomScroll>().NodeMaxCount)
			{
				this.NextBtn.SetActive(false);
			}
			else
			{
				this.NextBtn.SetActive(true);
			}
		}

		public void ChangeParty()
		{
			this.nodeCount = this.scrollObj.GetComponent<CustomScroll>().NodeCount;
			// The manager takes a party number two above the scroll page: page 0 passes 2, page 3
			// passes 5.
			this.scriptObj.GetComponent<ExpenditionManager>().setPartyParam(this.nodeCount + 2);
			this.scriptObj.GetComponent<ExpenditionManager>().ChangeActiveQuestStartBtnFromTab(this.nodeCount + 2);
			this.ChangePartyTab(this.nodeCount);
		}

		public void ChangePartyTab(int tabNum)
		{
			// Only the toggle at tabNum ends up on and every other toggle is switched off; a
			// tabNum outside the list leaves them all off.
			for (int i = 0; i < this.party.Count; i++)
			{
				if (tabNum == i)
				{
					this.party[tabNum].GetComponent<Toggle>().isOn = true;
				}
				else
				{
					this.party[i].GetComponent<Toggle>().isOn = false;
				}
			}
		}

		public void PageChange()
		{
			this.ChangeArrowActive();
			this.ChangeParty();
		}

		public GameObject prevBtn;

		public GameObject NextBtn;

		public GameObject scrollObj;

		public GameObject scriptObj;

		public List<GameObject> party;

		private int nodeCount;
	}
}
