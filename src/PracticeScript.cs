/*
 * Slides the player formation panel and the enemy detail panel in and out along x, using
 * 0.3-second linear iTween value tweens. Each move turns the scene Mask on and writes every
 * tweened value into the panel's localPosition through an update callback. A completion callback
 * then hides the panel and turns the Mask off. iTween calls these methods by name, so the strings
 * in each Hash must keep matching the method names.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

public class PracticeScript : MonoBehaviour {

	public RectTransform EnemySlideObj;
	public RectTransform PlayerSlideObj;

	public GameObject EnemyDetailObj;
	public GameObject PlayerDetailObj;

	public UnityEngine.UI.Toggle EnemySlideToggle;

	public GameObject PlayerLeftContent;

	public GameObject ScriptObj;

	/// <summary>
	/// OppSelectCheckFunction reads indices 0 to 4, so this array needs at least five entries.
	/// </summary>
	public PracticeOppSelectScript[] OppSelectScript = new PracticeOppSelectScript[5];

	/// <summary>
	/// Both detail panels start hidden whenever this component is enabled. FormationSelectCheck
	/// shows the player panel again, and PracticeSelect.ApplyBtn shows the enemy panel.
	/// </summary>
	void OnEnable()
	{
		EnemyDetailObj.SetActive(false);
		PlayerDetailObj.SetActive(false);
	}

	public void OppSelectCheckFunction()
	{
		for( int i = 0; i < 5 ;i++)
		{
			if(OppSelectScript[i].OppSelectFlg)
			{
			}
		}
	}

	public void FormationSelectCheck()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);

		PlayerDetailObj.SetActive(true);

		// At 0.15 seconds the linear tween passes 1136 + (2 - 1136) * 0.5 = 569 to the update
		// callback; with no completion target given, iTween calls the completion method on this
		// same gameObject.
		iTween.ValueTo(gameObject, iTween.Hash(
			                                      "from",1136,
			                                      "to", 2 ,
			                                      "time", 0.3f,
			                                      "easetype", iTween.EaseType.linear,
			                                      "onupdate","iTweenBackFormationOpen",
			                                      "oncomplete","iTweenBackFormationOpenComplete"
		                                      ));
	}

	public void iTweenBackFormationOpenComplete()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
	}

	public void iTweenBackFormationOpen(float value)
	{
		// Deactivating and then reactivating the object re-runs OnDisable and OnEnable on its
		// components at every tween step.
		PlayerLeftContent.SetActive(false);
		PlayerLeftContent.SetActive(true);


		PlayerSlideObj.localPosition = new Vector2(value , 0);
	}

	public void FormationSelectOutCheck()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);

		iTween.ValueTo(gameObject, iTween.Hash(
			                                      "from",2,
			                                      "to", 1136 ,
			                                      "time", 0.3f,
			                                      "easetype", iTween.EaseType.linear,
			                                      "onupdate","iTweenBackFormationClose",
			                                      "oncompletetarget", gameObject,
													"oncomplete","PlayerDetailOut"
		                                      ));

		// These calls run as soon as the tween starts, not when it ends; ScriptObj must carry a
		// PracticeSelect for the last registration to work.
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(OppSelectOutCheck);
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(ScriptObj.GetComponent<TORVATRA.Game.Touken.Practice.PracticeSelect>().PlaySeCancel);
	}

	public void iTweenBackFormationClose(float value)
	{
		PlayerLeftContent.SetActive(false);
		PlayerLeftContent.SetActive(true);

		PlayerSlideObj.localPosition = new Vector2(value , 0);
	}

	public void PlayerDetailOut()
	{
		PlayerDetailObj.SetActive(false);

		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
	}

	public void OppSelectOutCheck()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);

		// Starts from 0, not the 2 the formation panel stops at; EnemyDetailOut then hides the
		// enemy panel and turns the Mask off.
		iTween.ValueTo(gameObject, iTween.Hash(
			                                      "from",0,
			                                      "to", 1136 ,
			                                      "time", 0.3f,
			                                      "easetype", iTween.EaseType.linear,
			                                      "onupdate","iTweenBackClose",
			                                      "oncompletetarget", gameObject,
			"oncomplete","EnemyDetailOut"
		                                      ));

		// Only clears the back-key callbacks; unlike FormationSelectOutCheck, nothing new is
		// registered here.
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
	}

	public void iTweenBackClose(float value)
	{
		EnemySlideObj.localPosition = new Vector2(value , 0);
	}

	public void EnemyDetailOut()
	{
		EnemyDetailObj.SetActive(false);

		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
	}
}
