/*
 * Fills a slider with experience earned inside the current level: baseline 100, exp 160 and
 * next_exp 250 give value 60 of 150.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.API{
    public class ExpGauge : TORVATRAMonoBehaviour {
        public Slider slider;

        public void Exp(RecordData recordData, int player_exp){
            slider.maxValue = recordData.Record.next_exp - player_exp;
            slider.value = recordData.Record.exp - player_exp;
        }
    }
}
