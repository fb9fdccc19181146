/*
 * Plays, through the shared SoundManager, the DiceSound clip of a DiceController that must sit on
 * the same GameObject.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

//さいころのサウンド再生の処理スクリプト
//アニメーションから読み込まれる
public class SoundPlay : MonoBehaviour {

	public void Play()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.GetComponent<DiceController>().DiceSound);
	}
}
