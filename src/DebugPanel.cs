/*
 * Backs a debug panel. Opening it shows the supported texture format, and its sliders set the
 * voice wait and the time scale. One button starts AutoDebug. SwordChange validates secretary and
 * scenery IDs, writes them and the secretary HP into the player data, and then calls DebugChenge.
 * The coroutine started there runs optional dummy server calls in sequence, then leaves for the
 * Notice scene or the Home view.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Home;

using UnityEngine.UI;

using Object = UnityEngine.Object;

public class DebugPanel : MonoBehaviour
{
	/// <summary>
	/// Player data taken from ConfManager in Start; SwordChange writes into it, so that must not
	/// run before Start.
	/// </summary>
	PlayerData conf;
	public GameObject debug;
	public InputField Secretary;
	public InputField Furniture;
	public Toggle NomalToggle;
	public Toggle InjuryToggle;
	public Toggle ExpenditionToggle;
	public Toggle DutyToggle;
	public Toggle LoadingVoiceToggle;
	public Text textureFormat;
	public Text ErrorText;
	public Slider WaitVoiceValue;
	public Slider TimeScaleValue;

	void Start()
	{
		conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
	}

	void Update()
	{
	}
	//-----------パネルオープン時の周辺状態-----------
	public void DebugPanelOpen(){
		debug.SetActive(true);
		textureFormat.text = TextureFormatHelper.GetSupportTexture();
	}

	//-----------パネルクローズ時の周辺状態-----------
	public void DebugPanelClose(){
		debug.SetActive(false);
	}

	//-----------ヴォイス間隔調節-----------
	public void WaitVoiceVar(){
		// Copies the slider value onto the Voice of the object tagged Secretary, looking that
		// object up on every call.
		GameObject.FindWithTag("Secretary").GetComponent<Voice>().witeCount = WaitVoiceValue.value;
	}
	
	//-----------ゲーム速度調節-----------
	public void TimeScaleVar(){
		Time.timeScale = TimeScaleValue.value;
	}

	//-----------自動戦闘機能ON-----------
	public void AutoDebugStart(){
		SingletonMonoBehaviour<AutoDebug>.Instance.StartDebug();
		DebugPanelClose();
	}

	//-----------秘書と景趣の変更-----------
	public void SwordChange()
	{
		// Both fields must hold only digits; an empty field passes and is skipped below. A digit
		// string beyond the int range makes int.Parse throw.
		foreach (char c in Secretary.text)
		{
			if (c < '0' || '9' < c)
			{
				ErrorText.text = "IDは数字でお願いします。";
				return;
			}
		}
		foreach (char c in Furniture.text)
		{
			if (c < '0' || '9' < c)
			{
				ErrorText.text = "IDは数字でお願いします。";
				return;
			}
		}

		if (Secretary.text != string.Empty)
		{
			bool swFlag = false;
			// Every player sword is scanned; a match only sets the flag, and the ID is stored
			// after the scan.
			foreach (SwordMaster swtb in SwordMasterTable.getPlayerSword())
			{
				if (swtb.Sword_id != int.Parse(Secretary.text))
				{
					continue;
				}

				swFlag = true;
			}

			if (swFlag)
			{
				// The secretary is stored before the scenery ID is checked, so a bad scenery ID
				// returns with the new secretary already in place.
				conf.secretary = int.Parse(Secretary.text);
			}else{
				ErrorText.text = "一致する刀剣IDがありません。";
				return;
			}
		}

		if (Furniture.text != string.Empty)
		{
			bool fuFlag = false;
			foreach (var furniturelist in FurnitureMasterTable.getFurnitures())
			{
				if (furniturelist.Furniture_id != int.Parse(Furniture.text))
				{
					continue;
				}
	
				fuFlag = true;
			}

			if (fuFlag)
			{
				conf.furniture_id = int.Parse(Furniture.text);
			}
			else {
				ErrorText.text = "一致する景趣IDがありません。";
				return;
			}
		}

		// The normal toggle restores full HP; otherwise HP is set to half of the maximum.
		if (NomalToggle.isOn)
		{

			conf.secretary_hp = conf.secretary_hp_max;
		}
		else
		{

			conf.secretary_hp = conf.secretary_hp_max / 2;
		}
		
		// ReturnFlag is set here, and DebugPrefab later checks the same toggle to choose the
		// Notice reload.
		if (LoadingVoiceToggle.isOn) {
			SingletonMonoBehaviour<SceneManager>.Instance.ReturnFlag = true;
		}

		DebugChenge(ExpenditionToggle.isOn, DutyToggle.isOn);
	}

	//-----------TimeScaleを変更する処理-----------
	public void TimeScaleChenge(float value)
	{
		Time.timeScale = value;
	}

	//Debug用の各パラメータを取得してから、ホームに戻る処理
	public void DebugChenge(bool ExpenditionFlag = false, bool DutyFlag = false)
	{
		StartCoroutine(DebugPrefab(ExpenditionFlag, DutyFlag));
	}

	
	//Debug用の処理
	public IEnumerator DebugPrefab(bool ExpenditionFlag = false, bool DutyFlag = false)
	{
		// Each dummy request is awaited in turn through a nested coroutine, and the request object
		// is disposed only after both have finished.
		var toukenAppServerRequest = new ToukenAppServerRequest(this);
		if (ExpenditionFlag)
		{
			yield return StartCoroutine(toukenAppServerRequest.api("/dummylogin/conquest", null, true));
		}
		
		if(DutyFlag){
			yield return StartCoroutine(toukenAppServerRequest.api("/dummylogin/dutyfinish", null, true));
		}
		toukenAppServerRequest.Dispose();

		debug.SetActive(false);
		
		// With the loading voice toggle on, all sound stops and Notice loads quickly; otherwise
		// the Home UI view is shown.
		if(LoadingVoiceToggle.isOn){
			SingletonMonoBehaviour<SoundManager>.Instance.StopAllSound();
			SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("Notice", false);
		}else{
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("Home", false);
		}
	}
}
