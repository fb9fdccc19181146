/*
 * A repair tutorial navi step. Choosing a sword, help or the menu all run the same EndAction,
 * which shows the back layer and hides this navi.
 */
using TORVATRA.Game.Touken.Common;
using System.Collections;
using UnityEngine;

namespace TORVATRA.Game.Touken.Tutorial
{
	public class TutorialRepairNavi : TORVATRAMonoBehaviour
	{
		public GameObject BackLayerObj;

		/// <summary>
		/// 修復を行う刀剣を選択
		/// </summary>
		public void BoxSelect()
		{
			StartCoroutine("EndAction");
		}

		/// <summary>
		/// ヘルプを選択
		/// </summary>
		public void HelpSelect()
		{
			StartCoroutine("EndAction");
		}

		/// <summary>
		/// メニューを選択
		/// </summary>
		public void MenuSelect()
		{
			StartCoroutine("EndAction");
		}

		/// <summary>
		/// All the work happens before the first yield, so it takes effect during the same
		/// StartCoroutine call that the button triggers.
		/// </summary>
		public IEnumerator EndAction()
		{
			BackLayerObj.SetActive(true);
			gameObject.SetActive(false);
			yield break;
		}
	}
}
