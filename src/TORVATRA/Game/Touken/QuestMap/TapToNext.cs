/*
 * Handles the tap that advances the quest map. If the QuestMapScript on the same object allows it,
 * the handler clears that flag, hides the blinking and tap prompts, and starts the progress check
 * and forward request coroutines.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.QuestMap
{
    public class TapToNext : TORVATRAMonoBehaviour
    {
        [SerializeField] GameObject BlinkImage;
        [SerializeField] GameObject TapToNextObj;

        private ToukenAppServerRequest toukenAppServerRequest;


        public void TapToDice()
        {

            if (gameObject.GetComponent<QuestMapScript>().CanForwardApi == true)
            {
                // The flag is cleared first so that further taps do nothing until it is set back.
                gameObject.GetComponent<QuestMapScript>().CanForwardApi = false;
                BlinkImage.SetActive(false);
                TapToNextObj.SetActive(false);
                StartCoroutine(SceneManager.Instance.ProgressCheck(false));
                StartCoroutine(gameObject.GetComponent<QuestMapScript>().ForwardAPI());
            }
        }

    }
}
