/*
 * Holds three references set in the Inspector, a script object, a character object and an audio
 * clip, with no behaviour of its own.
 */
using UnityEngine;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;

public class CompositionEffect : TORVATRAMonoBehaviour{
	/// <summary>
	/// スクリプトが記載されているオブジェクト。
	/// </summary>
	public GameObject ScriptObj;

	public GameObject mCharObj;
	public AudioClip voice;
}
