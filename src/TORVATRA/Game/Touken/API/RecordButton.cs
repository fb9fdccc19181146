/*
 * Switches the profile introduction area between a viewing state and an editing state by swapping
 * which of two buttons is visible. ChangeButton plays the button sound, then checks which button
 * is active. From the viewing state it starts editing, which focuses the input field. From the
 * editing state it finishes, which calls RecordMessage.HoldMessage. RecordManager assigns
 * ButtonSounds after its assets load.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Boot;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitJson;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.API{
    public class RecordButton : TORVATRAMonoBehaviour {
        public GameObject edit_button;
        public GameObject decide_button;
        public RecordMessage record_message;
        public InputField input_field;
        public AudioClip ButtonSounds;

        public void ChangeButton()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(ButtonSounds);
            // If both buttons are active, or both are hidden, neither branch runs: the sound plays
            // and the state stays as it is.
            if(this.edit_button.activeSelf == true && this.decide_button.activeSelf == false){
                this.PushEditButton();
            }else if(this.edit_button.activeSelf == false && this.decide_button.activeSelf == true){
                this.PushDevideButton();
            }
        }

        public void PushEditButton()
        {   
            this.edit_button.SetActive(false);
            this.decide_button.SetActive(true);
            // Focusing the field lets the player type at once without tapping it first.
            this.input_field.ActivateInputField();
        }

        public void PushDevideButton()
        {
            this.decide_button.SetActive(false);
            this.edit_button.SetActive(true);
            this.record_message.HoldMessage();
        }
    }
}
