/*
 * Adds guide lines under the object that carries this component. Each line is a new child with a
 * RectTransform plus a Guideline component. The drawing parameters are copied onto that Guideline
 * component.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Common{
    public class UIGridManager : MonoBehaviour {
        /// <summary>
        /// 線を動的生成します
        /// </summary>
        /// <param name="lineColor">線の色</param>
        /// <param name="sideFlag">線の方向　縦:true 横:false</param>
        /// <param name="lengthFlag">線の長さ　Screen:true Parent:false</param>
        /// <param name="lineLength">線の長さ</param>
        public void CreateLine( Color lineColor, bool sideFlag, bool lengthFlag, float lineLength ){
            // Every call creates a new child, so repeated calls stack lines rather than replacing
            // an earlier one.
            GameObject lineObj  = new GameObject("Line");
            RectTransform line = lineObj.AddComponent<RectTransform>();
            //線を生成する。
            lineObj.transform.SetParent(transform, false);
            line.anchoredPosition = new Vector2(0,0);
 
            //サイズを変えてみる
            line.sizeDelta = new Vector2(0,0);
 
            //デバッグ用スクリプトを追加し、パラメーターを引き渡す。
            Guideline guideLine = lineObj.AddComponent<Guideline>();
            // The four arguments are only stored on the Guideline fields here. This method does
            // not compute any geometry itself.
            guideLine.lineColor = lineColor;
            guideLine.sideFlag = sideFlag;
            guideLine.lengthFlag = lengthFlag;
            guideLine.lineLength = lineLength;
            
        }
    }
}   
