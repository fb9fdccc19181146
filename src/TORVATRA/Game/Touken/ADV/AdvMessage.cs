/*
 * Plays an ADV script line by line. PlayAdv walks StatusList by consecutive ids starting at 1 and
 * runs each character's stage command as an AdvEffect coroutine. For a "Serif" step it takes the
 * voice and text from VoicetoTextList and the speaker name from CharName, then waits on
 * TextWriting. TextWriting types the line one character per WritingSpeed seconds until the Next
 * handler sets nextFlg, and Skip sets skipFlg to finish the line at once. The dictionaries must be
 * filled before PlayAdv starts, clear() empties them between scripts, and isTextComplete and
 * isAllComplete let other code poll progress through currentID and Counter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.ADV
{
    /// <summary>
    /// ADV画面で表示するメッセージのクラス
    /// </summary>
    public class AdvMessage : TORVATRAMonoBehaviour
    {
        public AdvEffect advEffect;

        public int SceneCount;
        public int NextCounter;

        public int CommentCounter;

        public string KeyWord;

        /// <summary>
        /// Index of the next character TextWriting writes; it equals Intext.Length once the line is
        /// typed or skipped, and PlayAdv sets it back to 0 after the player advances.
        /// </summary>
        public int Counter;

        public string Intext;
        public AudioClip Voice;
        /// <summary>
        /// The part of Intext already shown; each typing step appends one character to it.
        /// </summary>
        public string UpDateText;

        public Text TextFild;
        /// <summary>
        /// Intext split into characters by PlayAdv before TextWriting reads it by Counter.
        /// </summary>
        public char[] TextList;

        /// <summary>
        /// Set by Skip and read by TextWriting, which clears it when the line ends.
        /// </summary>
        public bool skipFlg;

        public Button SkipBtn;

        public GameObject SkipBtnObj;
        public GameObject NextArrowObj;
        public Button NextBtnObj;
        /// <summary>
        /// Seconds waited between characters when not skipping.
        /// </summary>
        public float WritingSpeed;

        public Text nameText;

        /// <summary>
        /// Set by Next only while the arrow is visible; ends TextWriting's loop, which resets it to
        /// false.
        /// </summary>
        public bool nextFlg;

        public bool DebugFlag;

        // 所有刀剣のキャラクター名 (管理用)
        public Dictionary<int, string> CharName = new Dictionary<int, string>();
        // 所有刀剣のアニメーションのリスト (管理用)
        public Dictionary<int, Dictionary<int, string>> StatusList = new Dictionary<int, Dictionary<int, string>>();
        // 所有刀剣のボイスと文章のリスト (管理用)
        public Dictionary<int, Dictionary<AudioClip, string>> VoicetoTextList = new Dictionary<int, Dictionary<AudioClip, string>>();

        // 選択テキスト位置 (スクリプトで持つように修正)
        public List<int> Indexes = new List<int>();

        /// <summary>
        /// After the inner loop this holds the last entry's command for the current id, and PlayAdv
        /// reads it again to decide whether the step is a spoken line.
        /// </summary>
        public string status = string.Empty;

        /// <summary>
        /// Read by isTextComplete and isAllComplete to tell whether the last id has been reached.
        /// </summary>
        public int currentID;

        public void clear()
        {
            // currentID, status, Voice and the flags are left as they are; only the dictionaries,
            // counters, texts and Indexes are reset.
            CharName.Clear();
            StatusList.Clear();
            VoicetoTextList.Clear();

            SceneCount = 0;
            NextCounter = 0;
            Counter = 0;
            CommentCounter = 0;

            Intext = string.Empty;
            UpDateText = string.Empty;

            Indexes.Clear();

            TextFild.text = string.Empty;
            nameText.text = string.Empty;

            TextList.Initialize();
        }

        public IEnumerator PlayAdv()
        {

            // 文章のスタート
            for (int id = 1; id <= StatusList.Count; id++)
            {
                
                currentID = id;
                status = string.Empty;

                // Each entry maps a sword id to its command string for this step; commands run in
                // the dictionary's enumeration order, and each animated one is awaited before the
                // next entry.
                foreach (var swordId in StatusList[id].Keys)
                {


                    status = StatusList[id][swordId];

                    //index済み刀剣&&3人目
                    if (SingletonMonoBehaviour<AdvManager>.Instance.DutyFlag && SingletonMonoBehaviour<AdvManager>.Instance.dutyCount == 3 ) 
                    {
                        advEffect.DutyTypePanelClose();
                    }

                    if (SingletonMonoBehaviour<AdvManager>.Instance.DutyFlag)
                        SingletonMonoBehaviour<AdvManager>.Instance.dutyCount++;

                    // TweenをOFFにする
                    if (status.Contains("_NoTween"))
                    {
                        // The suffix is stripped so the comparisons below still match, e.g.
                        // "LeftIn_NoTween" runs LeftIn with CharaTweenFlag off; nothing here sets
                        // the flag back to true.
                        status = status.Replace("_NoTween", string.Empty);
                        advEffect.CharaTweenFlag = false;
                    }

                    // キャラクター登場のアニメーション
                    if (status == "LeftIn")
                    {
                        yield return StartCoroutine(advEffect.SceneCharacterLeftIn());
                    }
                    else if (status == "RightIn")
                    {
                        yield return StartCoroutine(advEffect.SceneCharacterRightIn());
                    }
                    else if (status == "CenterIn")
                    {
                        yield return StartCoroutine(advEffect.SceneCharacterCenterIn());
                    }
                    // キャラクター退場
                    else if (status == "Out")
                    {
                        // charaPos records where this sword stands; a value other than 1, 2 or 3
                        // plays no exit.
                        var position = advEffect.charaPos[swordId];
                        switch (position)
                        {
                            // 左
                            case 1:
                                {
                                    yield return StartCoroutine(advEffect.SceneCharacterLeftOut());
                                }
                                break;

                            // 中央
                            case 2:
                                {
                                    yield return StartCoroutine(advEffect.SceneCharacterCenterOut());
                                }
                                break;

                            // 右
                            case 3:
                                {
                                    yield return StartCoroutine(advEffect.SceneCharacterRightOut());
                                }
                                break;
                        }
                    }
                    // 下のキャラ選択用パネル出現
                    else if (status == "PanelIn")
                    {
                        yield return StartCoroutine(advEffect.DutyTypePanelOpen());
                    }
                    // 下のキャラ選択用パネル退場
                    else if (status == "PanelOut")
                    {
                        // Closing is started without waiting, unlike opening.
                        advEffect.DutyTypePanelClose();
                    }

                    // テキストウィンドウ登場
                    else if (status == "MessageIn")
                    {
                        yield return StartCoroutine(advEffect.MessageFadeIn());
                    }
                    // テキストウィンドウ退場
                    else if (status == "MessageOut")
                    {
                        yield return StartCoroutine(advEffect.MessageFadeOut());
                    }

                    else if (status == "AdvSkip")
                    {
                        advEffect.Skip();
                    }
                }

                // 文章
                if (status == "Serif")
                {
                    // 同じキャラクターのセリフ
                    foreach (var serifCount in VoicetoTextList.Keys)
                    {
                        // IDが同じセリフを表示する
                        if (serifCount == id)
                        {
                            foreach (var serif in VoicetoTextList[serifCount])
                            {
                                Voice = serif.Key;
                                Intext = serif.Value;
                            }
                        }
                    }
                    TextList = Intext.ToCharArray();

                    foreach (var swordId in StatusList[id].Keys)
                    {
                        // Sword id 9999 leaves nameText as it was; any other id must be in
                        // CharName, and with several entries the last one's name is shown.
                        if (swordId == 9999)
                        {
                            // 表示しない
                        }
                        else
                        {
                            nameText.text = CharName[swordId];
                        }
                    }

                    // A null clip makes the line silent but still typed.
                    if (Voice != null)
                    {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(Voice);
                    }
                    
                    // 1文字ずつ表示するコルーチンを待つ
                    yield return StartCoroutine(TextWriting());

                    // Runs only after the player advances, so the next Serif step starts typing
                    // from an empty UpDateText at index 0.
                    Indexes.Clear();

                    Counter = 0;
                    UpDateText = string.Empty;
                }

            }
            
            // Stops every coroutine started on this component once all ids are done.
            EndAction();
        }

        // セリフが終了しているかどうか
        public bool isTextComplete()
        {
            // True only on the last id, when the line is fully typed or Counter has been reset to
            // 0. Example: Count 5, currentID 5, Intext length 12 gives true at Counter 12 or 0 and
            // false at 7.
            return currentID == StatusList.Count && (Counter == Intext.Length || Counter == 0);
        }

        // セリフが終了しているかどうか + 再生中のものがないかどうか
        public bool isAllComplete()
        {
            // Stricter than isTextComplete: Counter must equal the line length rather than 0, and
            // SoundManager must report no voice playing.
            return currentID == StatusList.Count && (Counter == Intext.Length && SingletonMonoBehaviour<SoundManager>.Instance.isPlayingVoice == false);
        }

        // 1文字ずつ早送りで表示するコルーチン
        public IEnumerator TextWriting()
        {
            // スキップ出現
            if (SkipBtnObj)
            {
                SkipBtnObj.SetActive(true);
            }

            //文章が終わっていないなら
            while (!nextFlg)
            {
                // Checked on every pass, so the arrow and Next button appear as soon as the typed
                // text matches Intext.
                if (TextFild.text == Intext)
                {
                    // スキップ退場
                    if (SkipBtnObj)
                        SkipBtnObj.SetActive(false);
                    // 矢印出現
                    if (NextArrowObj)
                        NextArrowObj.SetActive(true);

                    // ボタン判定出現
                    if (NextBtnObj)
                        NextBtnObj.interactable = true;
                }
                else
                {
                    // Writes only the character at Counter onto UpDateText. Example: for "abc",
                    // Counter 0 gives "a", 1 gives "ab", 2 gives "abc"; Counter is then 3 and the
                    // next pass shows the arrow.
                    for (int i = 0; i < Intext.Length; i++)
                    {
                        if (i == Counter)
                        {
                            TextFild.text = UpDateText + Convert.ToString(TextList[i]);
                        }
                    }

                    UpDateText = TextFild.text;
                    Counter++;

                    // skip判定がTrueならスキップする
                    if (skipFlg)
                    {
                        // Skip fills in the whole line at once. The next pass sees the finished
                        // text and shows the arrow, and Counter is moved to Intext.Length.
                        TextFild.text = Intext;
                        Counter = Intext.Length;
                        // SkipBtn も非表示にする
                        if (SkipBtnObj)
                            SkipBtnObj.SetActive(false);

                    }
                    else
                        yield return new WaitForSeconds(WritingSpeed);
                }

                // Yields one frame per pass even while waiting for Next, so the wait spreads over
                // frames instead of spinning in one.
                yield return null;
            }
            
            // Runs after Next: hides the arrow, disables the button, clears both flags for the
            // next line and stops the voice even if it has not finished.
            if (NextBtnObj)
                NextBtnObj.interactable = false;
            if (NextArrowObj)
                NextArrowObj.SetActive(false);

            nextFlg = false;
            skipFlg = false;
            
            SingletonMonoBehaviour<SoundManager>.Instance.StopVoice();
        }

        /// <summary>
        /// 選択キーワードのインデックス取得
        /// </summary>
        public void GetIndexes()
        {
            // Collects the start position of every KeyWord occurrence in Intext into Indexes,
            // appending after whatever Indexes already holds.
            int indexes = 0;

            if (string.IsNullOrEmpty(KeyWord))
                return;

            while (true)
            {
                //指定の文字が文章にあるなら指定した位置にあるキーワードのインデックス番号を取得 or 次のキーワード位置を取得
                if (Intext.IndexOf(KeyWord) != -1)
                {
                    // 今までインデックス番号に追加されていないなら
                    if (Indexes.Count == 0)
                    {
                        // インデックス番号を取得
                        indexes = Intext.IndexOf(KeyWord);
                    }
                    else
                    {
                        // もしすでにインデックスがあるなら最終位置から次の位置を取得する
                        indexes = Intext.IndexOf(KeyWord, Indexes[Indexes.Count - 1] + 1);


                        // もしインデックス番号が返ってこないならBreak
                        if (indexes == -1)
                            break;
                    }

                    // インデックス番号を追加
                    Indexes.Add(indexes);
                }
                else
                    break;
            }
        }

        // nextボタン用
        public void Next()
        {
            // Reads the arrow through AdvManager's advMessage rather than this instance's field; a
            // press before that arrow is shown does nothing.
            if (SingletonMonoBehaviour<AdvManager>.Instance.advMessage.NextArrowObj.activeSelf)
            {
                // 改行フラグをTrue
                nextFlg = true;
            }
        }

        // CharacterSkipボタン用
        public void Skip()
        {
            // クリックされた時だけskipする
            skipFlg = true;
        }

        public void EndAction()
        {
            StopAllCoroutines();
        }
    }
}
