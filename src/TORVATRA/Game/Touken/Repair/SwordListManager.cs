/*
 * Binds the six visible sword toggles on the repair selection page to the serial IDs shown there,
 * so choosing a toggle records that sword's ID as RepairSelectManager's selection.
 * SetSwordSerialId reads each position's ID from SwordScrollList. It rebinds a toggle only when
 * the ID for that position changed or the toggle was never bound.
 */
using System.Collections.Generic;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Master;
using UnityEngine;

namespace TORVATRA.Game.Touken.Repair
{
	public class SwordListManager : Touken.Common.TORVATRAMonoBehaviour
	{
		/// <summary>
		///刀剣情報
		/// </summary>
		public Dictionary<string, SwordInfo> swordData;
		/// <summary>
		///JSONの刀剣情報
		/// </summary>
		public Dictionary<string, SwordInfo> jsonDataString;

		/// <summary>
		/// ページ
		/// </summary>
		public int page;

		public GameObject sword1;
		public GameObject sword2;
		public GameObject sword3;
		public GameObject sword4;
		public GameObject sword5;
		public GameObject sword6;

		public GameObject sword1btn;
		public GameObject sword2btn;
		public GameObject sword3btn;
		public GameObject sword4btn;
		public GameObject sword5btn;
		public GameObject sword6btn;

		public int swordSerialId1;
		public int swordSerialId2;
		public int swordSerialId3;
		public int swordSerialId4;
		public int swordSerialId5;
		public int swordSerialId6;

		/// <summary>
		/// Holds the last bound serial ID for each position; 0 is the int default and marks a
		/// toggle that was never bound.
		/// </summary>
		public int beforeSwordSerialId1;
		public int beforeSwordSerialId2;
		public int beforeSwordSerialId3;
		public int beforeSwordSerialId4;
		public int beforeSwordSerialId5;
		public int beforeSwordSerialId6;

		/// <summary>
		/// おだて状態の刀剣を表示するmanager
		/// </summary>
		public GameObject toukenSelect;

		public Conf.SwordInfoSprite conf;

		void Start ()
		{

		}

		// Use this for initialization
		void OnEnable ()
		{
			conf = Touken.Common.SingletonMonoBehaviour<Touken.Common.ConfSwordSpriteManager>.Instance.swordInfoSprite;
		}

		/// <summary>
		/// 刀剣のシリアルIDを設定する
		/// </summary>
		public void SetSwordSerialId ()
		{
			for (int i = 1; i <= 6; i++) {

				// Positions past the last sword are skipped. With page number 1 and 8 swords, 6 +
				// 1 and 6 + 2 are within 8, so only positions 1 and 2 are updated.
				if ((toukenSelect.GetComponent<Touken.Common.SwordScrollList> ().GetPageNo () * 6) + i <= toukenSelect.GetComponent<Touken.Common.SwordScrollList> ().GetMaxSwordCount ()) {

					// おだて状態が表示されている刀剣のシリアルIDを取得
					int getSerailld;

					getSerailld = int.Parse (toukenSelect.GetComponent<Touken.Common.SwordScrollList> ().GetSelectSwordSerialId (i - 1));

					// Fields are reached by name through reflection, so renaming swordSerialIdN,
					// beforeSwordSerialIdN or swordNbtn breaks the lookup.
					this.GetType ().GetField ("swordSerialId" + i.ToString ()).SetValue (this, getSerailld);

					int nowSerialId;
					int beforeSerialId;

					// 今のシリアルID取得
					nowSerialId = int.Parse (this.GetType ().GetField ("swordSerialId" + i.ToString ()).GetValue (this).ToString ());
					beforeSerialId = int.Parse (this.GetType ().GetField ("beforeSwordSerialId" + i.ToString ()).GetValue (this).ToString ());

					// 前回のシリアルIDと違うか、初めてだったら
					if (nowSerialId != beforeSerialId || beforeSerialId == 0) {
						// 今のシリアルIDを保持
						this.GetType ().GetField ("beforeSwordSerialId" + i.ToString ()).SetValue (this, nowSerialId);

						GameObject swordbtn = (GameObject)this.GetType ().GetField ("sword" + i.ToString () + "btn").GetValue (this);

						// Old listeners are removed first, so a toggle never sets more than one
						// ID.
						swordbtn.GetComponent<UnityEngine.UI.Toggle> ().onValueChanged.RemoveAllListeners ();

						// nowSerialId is declared inside the loop body, so each delegate keeps the
						// ID for its own position.
						swordbtn.GetComponent<UnityEngine.UI.Toggle> ().onValueChanged.AddListener (delegate(bool value) {
							toukenSelect.GetComponent <RepairSelectManager> ().SelectedSwordSerialId = nowSerialId;
						});
					} 

				}

			}

		}

	}
}
