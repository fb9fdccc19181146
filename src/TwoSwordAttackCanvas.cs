/*
 * Holds the voice components, the large and white character images, and the second cut-in
 * characters, each as a left and right pair, for the two-sword attack.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

public class TwoSwordAttackCanvas : TORVATRAMonoBehaviour
{
	[SerializeField]
	public AnimationMultiVoice LeftCharVoiceObject;
	[SerializeField]
	public AnimationMultiVoice RightCharVoiceObject;
	[SerializeField]
	public GameObject LeftCharBig;
	[SerializeField]
	public GameObject LeftCharBigWhite;
	[SerializeField]
	public GameObject RightCharBig;
	[SerializeField]
	public GameObject RightCharBigWhite;
	/// <summary>
	/// There is one second cut-in character per side, separate from the large images above.
	/// </summary>
	[SerializeField]
	public GameObject LeftCutinSecondChar;
	[SerializeField]
	public GameObject RightCutinSecondChar;
}
