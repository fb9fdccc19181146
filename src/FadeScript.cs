/*
 * Fades this object's Image between transparent and opaque black. Callers yield on FadeIn or
 * FadeOut, which activate the object or set the starting alpha and then run the matching
 * coroutine; fading out finally deactivates the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FadeScript : MonoBehaviour{
	private float alpha;
	void Start () {}
	void Update () {}
	
	//あとで、FadeInCoroutineを呼ぶ。
	public IEnumerator FadeIn() {
		gameObject.SetActive(true);

		alpha = 0.0F;
		yield return StartCoroutine(FadeInCoroutine());
	}

	private IEnumerator FadeInCoroutine() {
		// Each pass adds 0.2 and waits 0.1 seconds, so a full fade takes about five steps, roughly
		// half a second.
		while(alpha < 1f) {
			alpha += 0.2f;
			SetValue(alpha);
			//一定時間(0.1秒)まつ
			yield return new WaitForSeconds(0.1f + 0);
		}
		//値の誤差を修正
		alpha = 1f;
		SetValue(alpha);
	}

	private IEnumerator  FadeOutCoroutine() {
		// Waits while alpha is still below 1, which only matters if it is reached without going
		// through FadeOut; FadeOut sets alpha to 1 first.
		while(alpha < 1f)
			yield return new WaitForSeconds(0.1f + 0);
		while(alpha > 0.0f) {
			alpha -= 0.2f;
			SetValue(alpha);
			yield return new WaitForSeconds(0.1f + 0);
		}
		//値の誤差を修正
		alpha = 0.0f;
		SetValue(alpha);
		//みえないようにする
		gameObject.SetActive(false);
	}

	public IEnumerator FadeOut() {
		alpha = 1.0f;
		yield return StartCoroutine(FadeOutCoroutine());
	}

	private void SetValue(float a) {
		Image image = gameObject.GetComponent<Image>();
		image.color = new Color(0, 0, 0, a);
	}
}
