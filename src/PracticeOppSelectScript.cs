/*
 * Opens the opponent detail window. It shows the scene mask and starts an iTween value tween that
 * moves EnemySlideObj's x from 1136 to 0 over 0.3 seconds. iTween calls iTweenBackOppOpen by name
 * on each step, and iTweenBackOppOpenEnd by name at the end to hide the mask again.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

public class PracticeOppSelectScript : MonoBehaviour {
	public RectTransform EnemySlideObj; //小窓
	public GameObject EnemyDetailObj;//相手詳細窓
	public bool OppSelectFlg;

	public PracticeScript PracticeScriptObj;
	public GameObject[] mResult; //演練画姿



	/// <summary>
	/// OppSelect開く
	/// </summary>
	public void OppSelectCheck() {

		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
		EnemyDetailObj.SetActive(true);
		OppSelectFlg = true;

		// スライドイン
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 1136, 
			"to", 0, 
			"time", 0.3f, 
			"easetype", iTween.EaseType.linear, 
			"onupdate", "iTweenBackOppOpen", 
			"oncomplete", "iTweenBackOppOpenEnd"
		));
	}

	/// <summary>
	/// 敵相手の窓表示を表示
	/// </summary>
	public void iTweenBackOppOpen(float value) {
		//座標
		EnemySlideObj.localPosition = new Vector2(value, 0);
		
		//背面の相手選択窓
		if(value <= 0) {
			//背面の相手選択窓
			PracticeScriptObj.EnemySlideToggle.enabled = true;

		}
	}

	/// <summary>
	/// iTween finds this method by the name given in the oncomplete key of OppSelectCheck, so
	/// renaming it silently breaks the callback and leaves the mask shown.
	/// </summary>
	public void iTweenBackOppOpenEnd() {
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
	}
}
