/*
 * Holds one sword's id, voice clip and portrait image for a scroll node.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwordParam : MonoBehaviour {
	public int swordId;
    public AudioClip Voice;
    public Image charaImg;
}
