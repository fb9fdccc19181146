/*
 * Holds references to the widgets of one sword row's dismantle detail popup.
 * ForgeDismantle.SelectBtn fills them by copying from the same object's FormationStatus and from
 * the sword master table.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Formation;

namespace TORVATRA.Game.Touken.Forge
{
	public class ForgeDisStatus : MonoBehaviour
	{
		//戦線配置キャラのステータスウィンドウ
		public DisSwordSitScript mDisStatus;

		/// <summary>
		/// Index 0 to 3 hold the charcoal, steel, coolant and file amounts; the grey array repeats
		/// the same four texts.
		/// </summary>
		public Text[] mDisPopMaterial;
		public Text[] mDisPopGrayMaterial;


		public Image mCharaFace;	//キャラフェイス
		public Image mSwordTypeBack;	//刀種アイコン背景
		public Image mSwordTypeName;	//刀種アイコン名表示
		public Image mCharaBack;	//キャラ背景
		public GameObject mRankUp;	//ランクアップ
		public GameObject mSymbol;	//刀剣乱武記号

		public Text mCharaName;		//キャラ名
		public Text mSwordTypeNameText;		//刀種名
		public Text mLv;			//Lv

		public RectTransform mHpGauge;	//hpゲージ
		public Text mHpText;		//体力のテキスト
		public RectTransform mExpGauge;	//expゲージ

		public Image[] mRarity;		//レアリティ
	}
}
