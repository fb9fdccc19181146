/*
 * Drives a detail panel and a start-animation sequence. The panel slides along x between 650
 * (hidden) and 0 (shown) through an iTween value tween whose per-frame callback moves it. The
 * start button plays DisAnimator with Oya shown, then hides everything once the clip has played
 * through.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; 

public class DisSwordSitScript : MonoBehaviour {

	public Toggle DisDetailPopOpenBtn;//是否需要显示Sword Detail面板
	public Toggle DisDetailPopCloseBtn;//关闭Sword Detial面板
	public	Toggle DisStartBtn;
	public RectTransform DisDetailPopRect;
	public Animator DisAnimator;//演出动画
	public	bool DisSelectFlg = false;
	public GameObject Oya;
	public GameObject GrayDisContent1;

	void Start () {

	
	}
	

	//显示详细面板
	public	void DisDetailPopCheck () 
	{
		// A closed panel is left at y scale 0, so scale is restored before the 0.1 second slide
		// from 650 to 0.
		DisDetailPopRect.localScale = new Vector3 (1f, 1f, 1f);
		iTween.ValueTo 
			(gameObject, iTween.Hash ("from", 650, "to", 0, "time", 0.1f, "easetype", iTween.EaseType.linear, "onupdate", "iTweenBackDisDetailPopCheck"));
		DisSelectFlg = true;
	}

	//关闭详细面板
	public	void SwordDetailClose () 
	{
		iTween.ValueTo 
			(gameObject, iTween.Hash ("from", 0, "to", 650, "time", 0.1f, "easetype", iTween.EaseType.linear, "onupdate", "iTweenBackDisDetailPopCheck"));	
		DisSelectFlg = false;
		DisDetailPopCloseBtn.isOn = false;

	}

	//ITween回调函数
	public	void iTweenBackDisDetailPopCheck (float value) 
	{
		DisDetailPopRect.anchoredPosition = new Vector2 (value, 0f);

		// Collapse only when a close tween reaches 650: the flag is already true when an open
		// tween's callbacks run, so its starting value of 650 does not hide the panel.
		if (value >= 650 && DisSelectFlg == false) {
			DisDetailPopRect.localScale = new Vector3 (1f, 0f, 1f);
		}
	}

	//强制关闭详细面版,与SwordDetailClose 不同的是不用动画只进行显示判断
	public	void SwordDetailCloseNoAnim () 
	{
		DisSelectFlg = false;
		DisDetailPopCloseBtn.isOn = false;
		// Same end state as a finished close tween, applied at once.
		DisDetailPopRect.anchoredPosition = new Vector2 (650, 0);
		DisDetailPopRect.localScale = new Vector3 (1f, 0f, 1f);
	}
	
	//开始演出按钮
	public	void DisStartBtnFunc () 
	{
		gameObject.SetActive(false);
		DisAnimator.enabled = true;
		gameObject.SetActive(true);
		Oya.SetActive (true);
		StartCoroutine(DisAnime());
	}

	IEnumerator DisAnime () 
	{
		// Waits until layer 0's normalizedTime passes 1, meaning the current state has played
		// through once, before restoring scales and switching off the object, Animator and Oya.
		while (DisAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1){	
			yield return null;
		}

		transform.localScale = new Vector3 (1f, 1f, 1f);
		DisDetailPopRect.localScale = new Vector3 (1f, 0f, 1f);
		gameObject.SetActive (false);		
		DisAnimator.enabled = false;
		Oya.SetActive (false);
	}
}
