/*
 * Forwards a selection click from a composition status button. It plays a sound effect through the
 * CompositionScript singleton, then passes this button's SelectBtnID to the CompositionScript
 * component on ScriptObj.
 */
using UnityEngine;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;


namespace TORVATRA.Game.Touken.Composition {
	public class CompoStatus : TORVATRAMonoBehaviour{
		public GameObject AtkUp;
		public GameObject DefUp;
		public GameObject MobileUp;
		public GameObject BackUp;
		/// <summary>
		/// スクリプトが記載されているオブジェクト。
		/// </summary>
		public GameObject ScriptObj;
		/// <summary>
		/// 選択したオブジェクトのインデックス
		/// </summary>
		public int SelectBtnID;
		public void ExecuteDecideToukenSelect() {
			// The sound goes through the singleton instance, but the selection goes through
			// ScriptObj's component. These two lookups can refer to different objects.
			SingletonMonoBehaviour< CompositionScript>.Instance.PlaySE();
			ScriptObj.GetComponent<CompositionScript>().DecideToukenSelectPartner ( SelectBtnID );
		}

	}
}
