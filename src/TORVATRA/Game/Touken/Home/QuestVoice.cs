/*
 * Plays a randomly chosen voice clip on the AudioSource attached to the same object, and resets
 * the public counter each time.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Home {
    public class QuestVoice:TORVATRAMonoBehaviour {
        private const int LEAVE_VOICE = 10;
        [SerializeField]
        private AudioClip[] clips;
        private AudioSource Source;
        public float counter = 0;
        private void Start() {
            Source = GetComponent<AudioSource>();
        }

        // Update is called once per frame
        void Update() {

        }
        /// <summary>
        /// 部隊編成のボイス
        /// </summary>
        public void PlayVoice() {
            counter = 0;

            // The integer overload of Random.Range excludes its upper bound, so only clips 0, 1
            // and 2 are picked, and clips needs at least three entries.
            int pickClip = Random.Range(0, 3);
            Source.clip = clips[pickClip];
            Source.Play();
        }
    }
}
