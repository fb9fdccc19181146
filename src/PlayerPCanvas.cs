/*
 * Holds the voice component played when a player-side character takes damage.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

/// <summary>
/// 1320-戦：プレイヤー陣営キャラクターの表示
/// </summary>
public class PlayerPCanvas : TORVATRAMonoBehaviour
{
	[SerializeField]
	public AnimationVoice DamageVoiceObject;
}
