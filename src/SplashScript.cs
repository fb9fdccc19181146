/*
 * Plays the startup sequence that leads to the Boot scene. A full-screen Image overlay fades
 * around the logo, then around the attention panel, and, while the IS_FIRST_SPLASH preference has
 * not yet been saved as "True", around an extra network notice. A black fade then loads "Boot".
 * Start drives the whole sequence as one coroutine and waits on FadeInStart and FadeOutStart in
 * turn. Both fades share CutInObjAlpha and actiontime, so two fades must never run at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using LitJson;
using TORVATRA.Game.Touken.Boot;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Conf;
using UnityEngine.UI;


/// <summary>
/// Splashscreen script  表示順は以下の通り
/// 
/// TORVATRALogo
/// attentionObj
/// networkAttentionObj
/// BootScene
/// 
/// </summary>
public class SplashScript : TORVATRAMonoBehaviour
{
	public float waitSec = 3f;
	public GameObject torvatraLogoObj;
	public GameObject attentionObj;
	public GameObject networkAttentionObj;
	// fade node
	public Image FadeObj;

	//alphaに叩きこむ
	private Color CutInObjAlpha;

	//feedに使う数値を代入
	private float actiontime;

	//フェードの初動時間
	public float FadeTime = 0.1f;

	//フェード背景色用
	public bool blackFadeFlag;
	public bool WhiteFadeFlag;


	private void Awake()
	{
		// Landscape is locked from the first frame. After the first fade-in, Start widens this to
		// auto-rotation limited to both landscape sides.
		Screen.orientation = ScreenOrientation.Landscape;

	}

	private IEnumerator Start()
	{
		FadeTime = 0.25f;
		WhiteFadeFlag = true;
		yield return StartCoroutine(FadeInStart());

		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;

		yield return new WaitForSeconds(waitSec);
		yield return StartCoroutine(FadeOutStart());


		//attention表示に移動してフェードイン
		torvatraLogoObj.SetActive(false);
		attentionObj.SetActive(true);

		yield return StartCoroutine(FadeInStart());

		yield return new WaitForSeconds(waitSec);

		bool isFirstSplash = false;
		// true.ToString() is "True", so the notice shows when the stored string is missing or
		// holds anything else. The key is written before the notice is shown.
		isFirstSplash = !(PlayerPrefs.GetString("IS_FIRST_SPLASH") == true.ToString());
		if (isFirstSplash)
		{
			// 通信中の捕捉表示
			PlayerPrefs.SetString("IS_FIRST_SPLASH", true.ToString());
			yield return StartCoroutine(FadeOutStart());
			attentionObj.SetActive(false);
			networkAttentionObj.SetActive(true);
			yield return StartCoroutine(FadeInStart());
			yield return new WaitForSeconds(waitSec);
		}

		// FadeAlphaChange checks blackFadeFlag first, so from here on the overlay is black and
		// WhiteFadeFlag gets cleared on every fade step.
		blackFadeFlag = true;
		FadeTime = 0.1f;
		yield return StartCoroutine(FadeOutStart());
		Application.LoadLevel("Boot");
	}

	#region FADEIN/FADEOUT
	public IEnumerator FadeOutStart(Animator State = null)
	{
		InitiailizeFade(true);
		while (true)
		{
			// Alpha is actiontime / FadeTime. With FadeTime 0.25, alpha reaches 1 once about 0.25
			// s of frame time has built up, and the loop ends on the next check. The overlay keeps
			// its last colour afterwards, because InitiailizeFade only changes the private field.
			if (CutInObjAlpha.a >= 1)
			{
				if (State != null)
				{
					State.SetBool("FadeFlag", true);
				}
				InitiailizeFade(false);
				yield break;
			}

			actiontime += Time.deltaTime;
			FadeObj.color = FadeAlphaChange();

			yield return null;
		}
	}

	public IEnumerator FadeInStart(Animator State = null)
	{
		InitiailizeFade(false);
		while (true)
		{
			if (CutInObjAlpha.a <= 0)
			{
				if (State != null)
				{
					State.SetBool("FadeFlag", true);
				}
				InitiailizeFade(true);
				yield break;
			}

			actiontime -= Time.deltaTime;
			FadeObj.color = FadeAlphaChange();
			

			yield return null;
		}
	}

	/// <summary>
	/// Initiailizes the fade.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	private void InitiailizeFade(bool flag)
	{
		// true gives alpha 0 and actiontime 0, the starting point of a fade-out. false gives alpha
		// 1 and actiontime FadeTime, the starting point of a fade-in that counts down to 0.
		CutInObjAlpha.a = !flag ? 1 : 0;
		actiontime = !flag ? FadeTime : 0;
	}

	private Color FadeAlphaChange()
	{
		var B = actiontime / FadeTime;

		if (blackFadeFlag)
		{
			WhiteFadeFlag 	= false;
			CutInObjAlpha.r = 0;
			CutInObjAlpha.g = 0;
			CutInObjAlpha.b = 0;
		}
		else if(WhiteFadeFlag) 
		{
			blackFadeFlag 	= false;
			CutInObjAlpha.r = 1;
			CutInObjAlpha.g = 1;
			CutInObjAlpha.b = 1;
		}

		CutInObjAlpha.a = B;
		
		return CutInObjAlpha;
	}

	#endregion
}
