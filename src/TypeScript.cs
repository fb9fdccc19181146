/*
 * Types a UI Text one character at a time. OnEnable copies Intext into TextList and starts
 * TextWriting. Each run of TextWriting appends one character to TextFild, waits WritingSpeed
 * seconds and starts itself again until Counter reaches Intext.Length. An '&' becomes a line
 * break, and characters inside KeyWord matches are wrapped in ColorCode color tags. TextSkipCheck
 * sets SkipFlg, and the next run then shows all the text at once. When typing ends or is skipped,
 * the next button unlocks and the arrow appears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ICSharpCode.SharpZipLib.Zip;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Util;
using LitJson;
using System;

public class TypeScript : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
{

    public GameObject NextArrowObj;
    public GameObject SkipBtnObj;
    public Button SkipBtn;
    public Button NextBtnObj;
    public char[] TextList;
    public string Intext;
    public string UpDateText;
    public Text TextFild;
    public int Counter;
    public float WritingSpeed;
    public bool SkipFlg;

    //カラー変更用　インデックス取得
    public List<int> Indexes = new List<int>();
    public string KeyWord = null;
    public string ColorCode = "red";
    public GameObject FoxNavi;

    //カラー変更のチェック
    public bool CanSetColor(string keyword, int targetindex)
    {
        if (Indexes.Count == 0)
        {
            return false;
        }
        char[] ForSplit = keyword.ToCharArray();
        for (int i = 0; i < Indexes.Count; i++)
        {
            if (targetindex >= Indexes[i] && targetindex < Indexes[i] + ForSplit.Length)
            {
                return true;
            }
        }
        return false;
    }

    public void TextSkipCheck()
    {
        SkipFlg = true;
    }

    //キーワードのインデックスを取得
    public void GetIndexes()
    {
        int IndexCache = 0;
        Indexes.Clear();

        if (string.IsNullOrEmpty(KeyWord)) { return; }

        while (Intext.IndexOf(KeyWord) != -1)
        {
            if (Indexes.Count == 0)
            {
                IndexCache = Intext.IndexOf(KeyWord);
            }
            else
            {
                IndexCache = Intext.IndexOf(KeyWord, Indexes[Indexes.Count - 1] + 1);

                if (IndexCache == -1)
                {
                    break;
                }
            }

            Indexes.Add(IndexCache);
        }
    }

    public void OnEnable()
    {
        SkipFlg = false;
        SkipBtnObj.SetActive(true);
        // TextList is copied only here, so Intext must be set before the object is enabled.
        TextList = Intext.ToCharArray();
        StartCoroutine("TextWriting");
    }

    public void OnDisable()
    {
        Counter = 0;
        UpDateText = string.Empty;
        NextArrowObj.SetActive(false);
        this.gameObject.SetActive(false);
    }

    public IEnumerator TextWriting()
    {
        Vector3 tempTextScale = Vector3.one;

        if (this.GetComponent<RectTransform>() != null)
        {
            tempTextScale = this.GetComponent<RectTransform>().localScale;
        }

        // While the grandparent CanvasGroup's alpha is below 1, the text is cleared and the parent
        // is scaled to zero, checked once per frame. Afterward the parent takes this object's own
        // localScale.
        while (this.transform.parent != null && this.transform.parent.parent != null && this.transform.parent.parent.GetComponent<CanvasGroup>() != null
            && this.transform.parent.parent.GetComponent<CanvasGroup>().alpha < 1f)
        {
            this.GetComponent<Text>().text = string.Empty;

            if (this.transform.parent.GetComponent<RectTransform>() != null)
            {
                //テキストを非表示
                this.transform.parent.GetComponent<RectTransform>().localScale = Vector3.zero;
            }
            yield return null;
        }

        if (this.transform.parent != null && this.transform.parent.GetComponent<RectTransform>() != null)
        {
            //テキストを表示
            this.transform.parent.GetComponent<RectTransform>().localScale = tempTextScale;
        }

        GetIndexes();

        // Only the iteration where i equals Counter writes, so each run adds exactly one character
        // to UpDateText. A keyword character gets its own color tag.
        for (int i = 0; i < Intext.Length; i++)
        {
            if (i == Counter)
            {
                if (TextList[i] == '&')
                {
                    TextFild.text = UpDateText + System.Environment.NewLine;
                }
                else if (CanSetColor(KeyWord, i))
                {
                    TextFild.text = UpDateText + "<color=" + ColorCode + ">" + TextList[i] + "</color>";
                }
                else
                {
                    TextFild.text = UpDateText + Convert.ToString(TextList[i]);
                }
            }
        }
        // Keeps the built-up markup so the next run appends to it.
        UpDateText = TextFild.text;
        Counter++;

        // Skipping rebuilds the whole text from Intext, deleting each '&' with no line break and
        // wrapping every KeyWord match once. The coroutine does not restart after a skip.
        if (SkipFlg)
        {
            TextFild.text = Intext.Replace("&", string.Empty);
            if (!string.IsNullOrEmpty(KeyWord))
            {
                TextFild.text = TextFild.text.Replace(KeyWord, "<color=" + ColorCode + ">" + KeyWord + "</color>");
            }
            NextBtnObj.interactable = true;
            SkipBtnObj.SetActive(false);
            NextArrowObj.SetActive(true);
        }
        else
        {
            yield return new WaitForSeconds(WritingSpeed);

            // Each character starts a new coroutine, and this ends once Counter equals
            // Intext.Length.
            if (Intext.Length != Counter)
            {
                StartCoroutine("TextWriting");
            }
            else
            {
                NextArrowObj.SetActive(true);
                SkipBtnObj.SetActive(false);
                NextBtnObj.interactable = true;
            }
        }
    }
}
