/*
 * Holds scene references for an effect: objects, a result text, an AnimationVoice and a particle
 * container; it has no methods, so other code drives them.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Produce
{
    public class ProduceEffect : TORVATRAMonoBehaviour
    {
        public GameObject EquipImage;
        public GameObject Cube;
        public GameObject SuccessCube;
        public GameObject EquipLabel;
        public Text SuccessText;
        public AnimationVoice voiceObj;
        public GameObject ParticleContent;
    }
}
