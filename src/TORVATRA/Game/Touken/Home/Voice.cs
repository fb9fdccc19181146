/*
 * Plays a character's voice clips on the home screen in response to taps and inactivity. Update
 * tracks a press that starts on the object tagged as secretary. On release over that object, it
 * calls the method named by FuncName through SendMessage. TouchCheck casts a ray from the World
 * camera and rejects the tap when UI tagged Furniture, LetterBox or Tutorial lies under the
 * pointer, or when the header is open. Initialize must run before TouchVoice, because it tags the
 * first child, enables voiceFlag and sizes the per-clip counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Home
{
    public class Voice : TORVATRAMonoBehaviour
    {
        #region Constant

        /// <summary>
        /// Initialize assigns this tag to the first child, and TouchCheck requires it on the
        /// raycast hit.
        /// </summary>
        private const string SECRETARY_TAG = "Secretary";

        private const int ANNIVERSARY_START = 10;
        /// <summary>
        /// Together with ANNIVERSARY_LAST, this bounds the firstAnniversaryDay window, from 0 down
        /// to -2, that DamegeVoice checks.
        /// </summary>
        private const int ANNIVERSARY_THE_DAY = 0;
        private const int ANNIVERSARY_LAST = -2;
        #endregion

        #region base SerializeField

        [SerializeField]
        public AudioClip ExpeditionVoice;
        [SerializeField]
        public List<AudioClip> RandomVoiceClips;
        [SerializeField]
        public AudioClip InjuryVoice;
        [SerializeField]
        public AudioClip WiteVoice;

        /// <summary>
        /// Seconds of idle time accumulated by NoOperationVoice, reset to zero once it reaches
        /// witeCount.
        /// </summary>
        [SerializeField]
        private float count;
        [SerializeField]
        public float witeCount = 300f;

        [SerializeField]
        public Camera World;


        public bool voiceFlag;
        /// <summary>
        /// Name of the method invoked through SendMessage on a completed tap, looked up on
        /// components of this GameObject.
        /// </summary>
        public string FuncName = string.Empty;

        /// <summary>
        /// Exclusive upper bound for the random index in TouchVoice; SetMaxVoiceAnniversary can
        /// raise it to 4.
        /// </summary>
        private int maxVoice = 3;

        /// <summary>
        /// Set when a press begins on the secretary, so that a release only counts if the press
        /// also started there.
        /// </summary>
        private bool TouchFlag;
        #endregion

        /// <summary>
        /// How many times each random clip has been picked since the last reset, indexed in
        /// parallel with RandomVoiceClips.
        /// </summary>
        private int[] RandomVoiceClipCount;

        public Touch touch;
        #region event function
        private void Start()
        {
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0) && TouchCheck())
            {
                TouchFlag = true;
            }

            if (Input.GetMouseButtonUp(0) && voiceFlag)
            {
                // Releases whose press began elsewhere are ignored.
                if (!TouchFlag)
                    return;

                if (TouchCheck())
                {
                    SendMessage(FuncName);
                }
                // Cleared even when the release lands off the target, so the next tap needs a
                // fresh press.
                TouchFlag = false;
            }
        }


        private void OnDestroy()
        {
            // Only direct children are visited; colliders on deeper descendants remain.
            foreach (Transform child in this.transform)
            {
                // メッシュコライダーの取得
                MeshCollider mcol = child.gameObject.GetComponent<MeshCollider>();

                // メッシュコライダーが存在しないならば、以下のコードは実行しない
                if (mcol == null)
                    continue;

                // コライダーコンポーネントの削除
                UnityEngine.Object.DestroyImmediate(mcol);
            }
        }


        #endregion

        public void Initialize()
        {
            // GetChild(0) throws if this object has no children.
            gameObject.transform.GetChild(0).tag = Voice.SECRETARY_TAG;
            voiceFlag = true;
            RandomVoiceClipCount = new int[RandomVoiceClips.Count];
        }

        private bool TouchCheck()
        {
            Ray ray = World.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();

            if (Physics.Raycast(ray, out hit))
            {
                // UI content under the pointer takes priority over a 3D hit on the secretary.
                if (IsContentHit(HomeContentsManager.Instance.SpaceCamera))
                    return false;

                if (hit.collider.gameObject.tag == Voice.SECRETARY_TAG && voiceFlag && !HomeContentsManager.Instance.HeaderContentsManager.OpenOrCloseFlag)//ヘッダーが上から開ている間は触れない
                    return true;
            }
            return false;
        }


        public bool IsContentHit(Camera canvasCamera)
        {
            //canvascameraとは話しているキャンバスカメラのこと

            //とりあえず一本目の指の情報を取る
            if (Input.touchCount > 0)
                touch = Input.GetTouch(0);
            else
                touch.position = Input.mousePosition;

            //タッチ座標をworldに変換
            Vector2 spacePosition = canvasCamera.WorldToViewportPoint(touch.position);
            Vector3 relativePosition = canvasCamera.ViewportToWorldPoint(spacePosition);
            //当たり判定をとる
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            pointer.position = relativePosition;
            List<RaycastResult> rcresult = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointer, rcresult);

            int panelId = 0;
            bool Hit = false;
            // Any single result carrying one of the three tags makes Hit true, whatever its
            // position in the list.
            foreach (RaycastResult rcr in rcresult)
            {
                if (rcr.gameObject.tag == "Furniture" ||
                    rcr.gameObject.tag == "LetterBox" ||
                    rcr.gameObject.tag == "Tutorial"
                    )
                {
                    //最後の一回がもっとも当たり判定に近いもの
                    panelId = rcr.sortingOrder;
                    Hit = true;
                }
            }

            return Hit;
        }

        //  1. 演習から帰ってきた際のボイス
        public void ReturnVoice()
        {
            
            SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(ExpeditionVoice);
        }

        //  2. ランダムボイス
        public void TouchVoice()
        {
            
            // The integer overload excludes the maximum, so a maxVoice of 3 yields 0, 1 or 2.
            int randNum = Random.Range(0, maxVoice);

            RandomVoiceClipCount[randNum]++;
            int min = 11;
            int c = 0;
            // Finds the first index with the lowest count, since the comparison is strict.
            for (int i = 0; i < RandomVoiceClipCount.Length; i++)
            {
                if (RandomVoiceClipCount[i] < min)
                {
                    min = RandomVoiceClipCount[i];
                    c = i;
                }
            }

            // Once any count reaches 5, the least-played clip is played and all counts are zeroed.
            // For example, counts {5,2,3} give c=1, so clip 1 plays and the counts become {0,0,0}.
            for (int i = 0; i < RandomVoiceClipCount.Length; i++)
            {
                if (RandomVoiceClipCount[i] > 4)
                {
                    randNum = c;
                    for (int l = 0; l < RandomVoiceClipCount.Length; l++)
                    {
                        RandomVoiceClipCount[l] = 0;
                    }
                }
            }
            SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(RandomVoiceClips[randNum]);
        }

        //  3. ダメージボイス
        public void DamegeVoice()
        {
            // Inside the anniversary window, one of the first two random clips plays instead of
            // InjuryVoice.
            if (CalcElapsedDay.firstAnniversaryDay <= ANNIVERSARY_THE_DAY &&
                CalcElapsedDay.firstAnniversaryDay >= ANNIVERSARY_LAST)
            {
                int randNum = Random.Range(0, 2);
                SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(RandomVoiceClips[randNum]);
            }
            else
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(InjuryVoice);
            }
        }

        //5. 無操作放置ボイス
        public IEnumerator NoOperationVoice()
        {
           
                while (true)
                {
                    if (count >= witeCount)
                    {
                        // The counter resets even when a voice is already playing or FreeVoice is
                        // set, so in that case the idle clip is skipped and the full wait
                        // restarts.
                        count = 0;
                        if (SingletonMonoBehaviour<SoundManager>.Instance.isPlayingVoice)
                        {
                            yield return null;
                        }
                        else if (SingletonMonoBehaviour<SoundManager>.Instance.FreeVoice)
                        {
                            yield return null;
                        }
                        else
                        {
                            LeaveVoice();
                        }
                    }
                    // With witeCount at 300, the idle clip fires after roughly 300 seconds of
                    // frame time.
                    count += Time.deltaTime;
                    yield return null;
                }
            
        }

        public void LeaveVoice()
        {
                SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(WiteVoice);
        }

        public void SetMaxVoiceAnniversary()
        {
            if (CalcElapsedDay.firstAnniversaryDay <= 0 &&
                CalcElapsedDay.firstAnniversaryDay >= -2)
            {
                // Uses the same window as DamegeVoice, letting TouchVoice pick index 3; this needs
                // at least four entries in RandomVoiceClips.
                maxVoice = 4;
            }
        }
    }
}
