/*
 * Each frame, makes the Toggle on this object non-interactable once its third child's Text is
 * empty; nothing here turns it back on.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Funitures 
{
	public class CheckUseButton : TORVATRAMonoBehaviour
	{
		
		void Start ()
		{
		
		}
		

		void Update ()
		{
		
			//テキストが空欄だった時にBtnを押せなくする
			if( string.IsNullOrEmpty(this.transform.GetChild(2).GetComponent<Text>().text))
			{
				base.gameObject.transform.GetComponent<Toggle>().interactable = false;
			}
		}
	}
}
