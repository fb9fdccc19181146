/*
 * On start, shows the player's event layer number followed by the floor suffix in the assigned
 * text object, if one is set.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.QuestMap
{
    public class SetFloor : TORVATRAMonoBehaviour
	{
		public GameObject FloorText;		//フロア数表示
		private string floorTextTemp = "階";
		
		// Use this for initialization
		void Start ()
		{
			int ResultFloorNum = ConfManager.Instance.PlayerData.event_layer_num;

			//フロア数を表示する
			if(FloorText != null){
				// For example, layer 3 shows "3階". FloorText must carry a Text component for this
				// to work.
				FloorText.GetComponent<Text>().text = ResultFloorNum.ToString()+floorTextTemp;
			}


		}
		
	}
}
