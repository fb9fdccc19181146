/*
 * Copies the first four sprites of the given array onto four Image slots in order; an array
 * shorter than four throws IndexOutOfRangeException, after the earlier slots are already set.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.QuestTop {
    public class SoldierShuffleScriptManager:TORVATRAMonoBehaviour {

        public Image Soldier1;
        public Image Soldier2;
        public Image Soldier3;
        public Image Soldier4;

        public void SpriteAttachFunction(Sprite[] SoldierSprite) {
           Soldier1.sprite = SoldierSprite[0];
            Soldier2.sprite = SoldierSprite[1];
            Soldier3.sprite = SoldierSprite[2];
            Soldier4.sprite = SoldierSprite[3];
        }
        private void Start() {

        }
        private void Update() {

        }
    }

}
