/*
 * Fills the repair confirmation panel for one sword: the repair time from getRepairTimeInt, the
 * resource costs from getRepairResource, and the bill count before and after use. The time grows
 * with the level tier, a per-type factor and the missing HP, plus a fixed 30 seconds. Each
 * resource cost is the master table's per-HP cost times the missing HP.
 */
using System;

using System.Collections.Generic;
using TORVATRA.Game.Touken;
using UnityEngine;

namespace TORVATRA.Game.Touken.Repair{
	/// <summary>
	/// 修復中刀剣のステータス表示
	/// </summary>
	public class SwordStatus : MonoBehaviour
	{
		//修復時間取得用オブジェクト
		public GameObject repairTime;
		public GameObject charcoal;
		public GameObject steel;
		public GameObject coolant;
		public GameObject file;
		public GameObject bill;
		public GameObject SelectedThmnail;

		//修復促進剤使用数
		public int billCount;

		bool useBillFlag;
		//刀色画像フラグ
		bool firstClicked = false;


		public void SetRepairInfo(SwordInfo swordInfo,bool useBillFlag,bool isCampaign){

			Dictionary<string,int> repairRes = getRepairResource (swordInfo);

			//修復時間
			repairTime.transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text>().text = GetRepairTime(swordInfo,isCampaign);

			charcoal.transform.FindChild ("Num").GetComponent<UnityEngine.UI.Text>().text = repairRes["charcoal"].ToString();
			steel.transform.FindChild ("Num").GetComponent<UnityEngine.UI.Text>().text = repairRes["steel"].ToString();
			coolant.transform.FindChild ("Num").GetComponent<UnityEngine.UI.Text>().text = repairRes["coolant"].ToString();
			file.transform.FindChild ("Num").GetComponent<UnityEngine.UI.Text>().text = repairRes["file"].ToString();
			bill.transform.FindChild ("Num").GetComponent<UnityEngine.UI.Text>().text = billCount.ToString()	;
			// Num shows the current bill count and Num 1 the count after using one; 3 shows as 3
			// and 2.
			bill.transform.FindChild ("Num 1").GetComponent<UnityEngine.UI.Text>().text = (billCount-1).ToString();

			this.useBillFlag = useBillFlag;
		}
		/// <summary>
		/// 修復時間の再計算をする
		/// </summary>
		/// <param name="swordInfo">Sword info.</param>
		/// <param name="isCampaign">If set to <c>true</c> campaign.</param>
		private string GetRepairTime(SwordInfo swordInfo,bool isCampaign){
			int integerTime = getRepairTimeInt (swordInfo);
			//キャンペーン実施中は折半
			if (isCampaign) {
				// Integer division halves the time and drops any odd second, so 5431 becomes 2715.
				integerTime /= 2;
			}
			//計算結果を「時：分：秒」に出力
			int hour = integerTime / 60 / 60;
			// Removes whole hours before taking minutes; 5430 seconds gives 01:30:30.
			integerTime = integerTime - (hour * 60 * 60);
			int min = integerTime / 60;
			integerTime = integerTime - (min * 60);
			int sec = integerTime;
			return hour.ToString ("d2") + ":" + min.ToString ("d2") + ":" + sec.ToString ("d2");
		}

		/// <summary>
		/// Gets the repair time.
		/// </summary>
		/// <returns>The repair time.</returns>
		public int getRepairTimeInt (SwordInfo sword) {

			//刀剣レベル
			int swordLevel = int.Parse (sword.level);
	
			//修復させたいHPの量
			int repairHp = int.Parse(sword.hp_max) - int.Parse(sword.hp);

			// 修復完了済なら0を返す
			if (repairHp == 0) {
				// A sword already at full HP needs no time, and this returns before the master
				// table is read.
				return 0;
			}
			//基本時間を決める

			// 修復100%時間取得用
			float time = 0;

			// 100%時、レベルによって違う補正値
			float levelTime = 0;

			// 100%時、レベルによって違う加算値
			int hpTime = 5;
	
			//レベルによる補正値を決める
			if(swordLevel > 92){
				// Tiers are checked from the top, so only the first matching lower bound applies;
				// level 93 and above gets 140.
				levelTime = 140;
			}else if(swordLevel >=75){
				levelTime = 130;
			}else if(swordLevel >=60){
				levelTime = 120;
			}else if(swordLevel >=47){
				levelTime = 110;
			}else if(swordLevel >=36){
				levelTime = 100;
			}else if(swordLevel >=27){
				levelTime = 90;
			}else if(swordLevel >=20){
				levelTime = 80;
			}else if(swordLevel >=15){
				levelTime = 70;
			}else if(swordLevel >= 12){
				levelTime = 60;
			} else {
				// Below level 12 there is no level offset, and each level counts 10 instead of 5,
				// so level 5 gives a base of 50.
				hpTime = 10;
				levelTime = 0;
			}
	
			//剣種補正値
			float weaponType = 0;

			// For example, level 50 falls in the 47 tier, giving 110 + 50 × 5 = 360. A tachi
			// multiplies that by 1.5 to 540, and 10 missing HP gives 5400 + 30 = 5430 seconds. A
			// realType not listed keeps weaponType at 0, which leaves only the fixed 30 seconds.
			switch (TORVATRA.Game.Touken.Master.SwordMasterTable.getData(int.Parse(sword.sword_id)).realType) {
			// 短刀
			case (int)EnumSwordType.TANT:
				weaponType = 1f;
				break;
			// 太刀
			case (int)EnumSwordType.TACHI:
				weaponType = 1.5f;
				break;
			// 大太刀
			case (int)EnumSwordType.KATANA_BIG:
				weaponType = 2f;
				break;
			// 大太刀・獅子王
			case (int)EnumSwordType.SHISHIOU_BIG:
				weaponType = 2.5f;
				break;
			// 小太刀
			case (int)EnumSwordType.KATANA_LITTLE:
				weaponType = 3f;
				break;
			// 脇差
			case (int)EnumSwordType.WAKIZASHI:
				weaponType = 4f;
				break;
			// 打刀
			case (int)EnumSwordType.UCHIGATANA:
				weaponType = 6f;
				break;
			// 槍
			case (int)EnumSwordType.YARI:
				weaponType = 4f;
				break;
			}
			//刀種ごとの補正値*修復させたいHPの和*量を算出
			time = ((levelTime + swordLevel * hpTime) * weaponType) * repairHp + 30;

			// 小数点を切り捨てた修復率分の時間を返す
			return int.Parse(Math.Floor (time).ToString ());
		}

		public static Dictionary<string,int> getRepairResource(SwordInfo sword) {
		
			TORVATRA.Game.Touken.Master.SwordMaster master = TORVATRA.Game.Touken.Master.SwordMasterTable.getData (int.Parse(sword.sword_id));

			Dictionary<string,int> res = new Dictionary<string, int> ();
			// Each cost is the missing HP times the master's per-HP cost; 10 missing HP with
			// Care_steel 3 costs 30 steel.
			int repairHp = int.Parse (sword.hp_max) - int.Parse (sword.hp);
			res["charcoal"] = repairHp*master.Care_charcoal;
			res["steel"] = repairHp*master.Care_steel;
			res["coolant"] = repairHp*master.Care_coolant;
			res["file"] = repairHp*master.Care_file;

			return res;
		}


		public void changeUseBillFlag(){

		}
	}
}
