/*
 * DiceSpeedChangeFunction only sets DiseAnimator's "flag" bool to true, and the Animator's own
 * transitions decide what follows.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

//さいころのスピードを元に戻す処理スクリプト
//アニメーションから読み込まれる
public class DiceSpeedChange : MonoBehaviour {
	public Animator DiseAnimator;
	public void DiceSpeedChangeFunction()
	{
		DiseAnimator.SetBool("flag"	,true);
	}
}
