/*
 * Asset holding the expedition screen's sprites: three outcome images, item back layer and bill
 * images, and three reward ball sizes.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.API
{
    public class ExpeditionData : ScriptableObject
    {
        public Sprite failure;
        public Sprite success;
        public Sprite Hugesuccess;
        public Sprite itemBackLayer;
        public Sprite requestBill;
        public Sprite helpBill;
        public Sprite smallOval;        //報酬ボール
        public Sprite mediumOval;       //報酬ボール
        public Sprite massOval;         //報酬ボール
    }
}
