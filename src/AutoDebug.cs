/*
 * Drives an unattended play loop through the Home, QuestSelect, QuestTop and QuestMap scenes. It
 * finds UI objects by name, then switches their toggles, raises pointer clicks on them or invokes
 * their buttons. While DebugFlg is on, Update starts the coroutine for the loaded scene every
 * frame. Each coroutine guards itself with a step counter set to -1 while busy, or with a run
 * flag, so repeated starts end at once. Each load of Home during a run calls ContinueDebug, which
 * counts the finished loop and resets every step so the route starts over. Holding the mouse
 * button stops the loop.
 */
using UnityEngine;
using System.Collections;

using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Battle;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using TORVATRA.Game.Touken.QuestMap;
using TORVATRA.Game.Touken.Quest;
using TORVATRA.Game.Touken.QuestResult;

[AddComponentMenu("DebugTools/AutoDebug")]
public class AutoDebug : SingletonMonoBehaviour<AutoDebug>
{
	/// <summary>
	/// Real time at which the current loop began; ContinueDebug adds the seconds since then to the
	/// report and moves this mark to the present.
	/// </summary>
	private float STime;
	public bool DebugFlg;
	public bool TouchStartFlag;
	public float Duration;
	public Touch touch;
	/// <summary>
	/// Scene step counters. Each coroutine acts only on the step it holds and sets it to -1 while
	/// its waits run, so later starts from Update match no branch. It then stores the next step.
	/// </summary>
	public int homeStep;
	public int questSelectStep;
	/// <summary>
	/// Set while QuestSelectAction runs, so coroutines started on later frames stop at once; the
	/// other run flags work the same way for their scenes.
	/// </summary>
	public bool runQuestSelectFlg;
	public int questTopStep;
	public bool runQuestTopFlg;
	public int questMapStep;
	public bool runQuestMapFlg;
	public DebugReport report = new DebugReport();

	/// <summary>
	/// Loop statistics. StartDebug clears the per-run count and time, but the running totals are
	/// left to keep accumulating across runs.
	/// </summary>
	public class DebugReport
	{
		public int AutoDebugCount = 0;
		public float AutoDebugTime = 0;
		public int AutoDebugTotalCount = 0;
		public float AutoDebugTotalTime = 0;
		public string AutoDebugLastJson = String.Empty;
	}

	/// <summary>
	/// PlayerPrefs keys from which Start loads the matching report fields; an absent key leaves
	/// that field at its default.
	/// </summary>
	const string COUNT = "AutoDebugCount";
	const string TIME = "AutoDebugTime";
	const string TOTAL_COUNT = "AutoDebugTotalCount";
	const string TOTAL_TIME = "AutoDebugTotalTime";
	const string JSON = "AutoDebugJson";

	void Awake()
	{
		// Keeps a single instance: any second copy removes its own object.
		if (this != AutoDebug.Instance)
		{
			Destroy(this.gameObject);

			return;
		}
	}

	/// <summary>
	/// Unity defers Destroy until the end of the frame, so the report loading below still runs in
	/// this call.
	/// </summary>
	void Start()
	{
		// テスト起動時は常にOFF
		Destroy(this.gameObject);

		// デバッグレポートを読み込む
		if (PlayerPrefs.HasKey(COUNT))
			report.AutoDebugCount = PlayerPrefs.GetInt(COUNT);
		if (PlayerPrefs.HasKey(TIME))
			report.AutoDebugTime = PlayerPrefs.GetInt(TIME);
		if (PlayerPrefs.HasKey(TOTAL_COUNT))
			report.AutoDebugTotalCount = PlayerPrefs.GetInt(TOTAL_COUNT);
		if (PlayerPrefs.HasKey(TOTAL_TIME))
			report.AutoDebugTotalTime = PlayerPrefs.GetFloat(TOTAL_TIME);
		if (PlayerPrefs.HasKey(JSON))
			report.AutoDebugLastJson = PlayerPrefs.GetString(JSON);

		DontDestroyOnLoad(this);
	}

	void OnLevelWasLoaded(int level)
	{
		// ホーム画面に遷移したらデバッグを継続する
		var nowScene = Application.loadedLevelName;
		// Each arrival at Home while a run is active counts as one finished loop.
		if (nowScene == "Home" && DebugFlg)
		{
			ContinueDebug();
		}

		var complete = TORVATRA.Game.Touken.Tutorial.Tutorial.isCompelte((uint)TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial, Tutorial.TUTORIAL_SUMMARY);
		if (!complete) {
			return;
		}

	}

	//デバッグのオートメーション開始
	public void StartDebug()
	{
		// Starts a fresh run: the per-run figures, every step and every run flag go back to zero
		// or false.
		DebugFlg = true;
		STime = Time.realtimeSinceStartup;
		report.AutoDebugCount = 0;
		report.AutoDebugTime = 0f;
		homeStep = 0;
		questSelectStep = 0;
		questTopStep = 0;
		questMapStep = 0;
		runQuestSelectFlg = false;
		runQuestTopFlg = false;
		runQuestMapFlg = false;

		Save();
	}

	// デバッグの継続
	public void ContinueDebug()
	{
		// Stops scene coroutines still waiting from before the load, so none of them writes its
		// step after the reset below.
		StopAllCoroutines();

		report.AutoDebugCount++;
		// Both time figures take the seconds since the loop began. For example, STime 100 and a
		// current time of 160 add 60 to each, and STime then becomes 160 for the next loop.
		report.AutoDebugTime += Time.realtimeSinceStartup - STime;
		report.AutoDebugTotalCount++;
		report.AutoDebugTotalTime += Time.realtimeSinceStartup - STime;
		STime = Time.realtimeSinceStartup;

		Save();

		homeStep = 0;
		questTopStep = 0;
		questSelectStep = 0;
		questMapStep = 0;
		runQuestSelectFlg = false;
		runQuestTopFlg = false;
		runQuestMapFlg = false;
	}

	void Update()
	{
		if (!DebugFlg)
			return;

		if (Application.loadedLevelName == "Home")
		{
			// A coroutine is started on every frame; the step and run-flag guards inside make all
			// but the active one end at once.
			StartCoroutine(HomeAction());
		}
		else if (Application.loadedLevelName == "QuestSelect")
		{
			StartCoroutine(QuestSelectAction());
		}
		else if (Application.loadedLevelName == "QuestTop")
		{
			StartCoroutine(QuestTopAction());
		}
		else if (Application.loadedLevelName == "QuestMap")
		{
			StartCoroutine(QuestMapAction());
		}

		// A press held past 1.5 seconds turns the run off. Duration sums Time.deltaTime, which
		// Time.timeScale scales, so at a time scale of 2 about 0.75 real seconds are enough.
		if(Input.GetMouseButtonDown(0)){
			TouchStartFlag = true;
			Duration = 0;
		}

		if(Input.GetMouseButton(0) && TouchStartFlag){
			Duration += Time.deltaTime;
			if(Duration > 1.5f){
				DebugFlg = false;
				TouchStartFlag = false;
			}
		}

		// Releasing before the threshold ends the hold without stopping the run.
		if(Input.GetMouseButtonUp(0) && TouchStartFlag){
			TouchStartFlag = false;
		}
	}

	public IEnumerator HomeAction()
	{
		// Step 0 waits until the scene reports its fade-in, then turns on the global menu toggle;
		// step 1 turns on the quest select toggle.
		if (homeStep == 0)
		{
			if (!SingletonMonoBehaviour<SceneManager>.Instance.fadeIn)
				yield break;

			// With the step at -1 during the one-second wait, coroutines started meanwhile fall
			// through both branches; if the button is not found, the step stays -1 until the next
			// reset.
			homeStep = -1;

			yield return new WaitForSeconds(1.0f);

			GameObject btn0 = GameObject.Find("GlobalMenuActionBtn");
			if (btn0 == null)
				yield break;
			var toggle0 = btn0.GetComponent<Toggle>();
			if (!toggle0.isOn)
				toggle0.isOn = true;

			homeStep = 1;
		}
		else if (homeStep == 1)
		{
			homeStep = -1;

			yield return new WaitForSeconds(1.0f);
			GameObject btn1 = GameObject.Find("QuestSelectBtn");
			if (btn1 == null)
				yield break;
			var toggle1 = btn1.GetComponent<Toggle>();
			if (!toggle1.isOn)
			{
				toggle1.isOn = true;
				// Besides setting isOn, the ToggleEvent click handler is called directly with a
				// pointer event built on the current EventSystem.
				var pe = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
				btn1.GetComponent<ToggleEvent>().OnPointerClick(pe);

			}
			homeStep = 2;
		}
	}

	public IEnumerator QuestSelectAction()
	{
		if (runQuestSelectFlg)
			yield break;

		runQuestSelectFlg = true;

		yield return new WaitForSeconds(2.0f);

		// The scene is checked again after the wait; if it changed, the flag is cleared and
		// nothing is pressed.
		if (Application.loadedLevelName != "QuestSelect")
		{
			runQuestSelectFlg = false;
			yield break;
		}

		// Only the pass holding step 0 presses QuestBtn; passes with a higher step just wait and
		// clear the flag.
		if (questSelectStep == 0)
		{
			GameObject btn1 = GameObject.Find("QuestBtn");
			if (btn1 == null)
				yield break;
			var toggle1 = btn1.GetComponent<Toggle>();
			if (!toggle1.isOn)
			{
				toggle1.isOn = true;
				var pe = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
				btn1.GetComponent<TabEvent>().OnPointerClick(pe);
			}
			questSelectStep++;
		}

		runQuestSelectFlg = false;
	}

	public IEnumerator QuestTopAction()
	{
		if (runQuestTopFlg)
			yield break;
		// The fade-in is checked before the run flag is claimed, so starts made during the fade
		// end without blocking later ones.
		if (!SingletonMonoBehaviour<SceneManager>.Instance.fadeIn)
			yield break;

		runQuestTopFlg = true;

		yield return new WaitForSeconds(1.5f);

		if (Application.loadedLevelName != "QuestTop")
		{
			runQuestTopFlg = false;
			yield break;
		}

		// Steps run in order: pick the first area and show its details, then party select, then
		// the first quest start, then the help button. At step 4, later passes do nothing.
		if (questTopStep == 0)
		{
			questTopStep = -1;
			int idx = 1;
			if (GameObject.Find("BgArea1_" + idx + "(Clone)") == null)
				yield break;

			// The toggle sits on the parent of the BgArea1_1(Clone) object, not on the clone
			// itself.
			GameObject btn0 = GameObject.Find("BgArea1_" + idx + "(Clone)").transform.parent.gameObject;
			var toggle0 = btn0.GetComponent<Toggle>();
			if (!toggle0.isOn)
				toggle0.isOn = true;

			if (GameObject.Find("ScriptObj") == null)
				yield break;
			GameObject.Find("ScriptObj").GetComponent<QuestTopScriptManager>().setAreaDetail();

			questTopStep = 1;
		}
		else if (questTopStep == 1)
		{
			questTopStep = -1;
			GameObject btn1 = GameObject.Find("PartySelectBtn");
			if (btn1 == null)
				yield break;
			var toggle1 = btn1.GetComponent<Toggle>();
			if (!toggle1.isOn)
				toggle1.isOn = true;

			questTopStep = 2;
		}
		else if (questTopStep == 2)
		{
			questTopStep = -1;
			GameObject btn2 = GameObject.Find("QuestStartBtn1");
			if (btn2 == null)
				yield break;
			var toggle2 = btn2.GetComponent<Toggle>();
			if (!toggle2.isOn){
				toggle2.isOn = true;
			}
			var pe = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
			btn2.GetComponent<TabEvent>().OnPointerClick(pe);

			questTopStep = 3;
		}
		else if (questTopStep == 3)
		{
			questTopStep = -1;
			GameObject btn2 = GameObject.Find("UseHelpBtn");
			if (btn2 == null)
				yield break;
			if(btn2 != null){
				btn2.GetComponent<Button>().onClick.Invoke();
			}

			questTopStep = 4;
		}

		runQuestTopFlg = false;
		yield break;
	}

	public IEnumerator QuestMapAction()
	{
		if (runQuestMapFlg)
			yield break;

		runQuestMapFlg = true;

		yield return new WaitForSeconds(2.0f);

		if (Application.loadedLevelName != "QuestMap" || GameObject.Find("QuestMap") == null)
		{
			runQuestMapFlg = false;
			yield break;
		}

		// Step 0 waits for the map animator to reach Idle and then rolls the dice through
		// TapToNext.
		if (questMapStep == 0)
		{
			questMapStep = -1;

			if (GameObject.Find("QuestMap") == null)
				yield break;

			while(!GameObject.Find("QuestMap").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle")){
				yield return new WaitForSeconds(1.0f);
			}

			GameObject.Find("QuestMap").GetComponent<TapToNext>().TapToDice();

			questMapStep = 1;

		}
		else if (questMapStep == 1)
		{
			questMapStep = -1;

			// After the roll, this waits until either a battle prompt appears or the map animator
			// is back in Idle with no battle.
			while(GameObject.Find("PreBattle(Clone)") == null && !GameObject.Find("QuestMap").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle")){
				yield return new WaitForSeconds(1.0f);
			}

			if(GameObject.Find("PreBattle(Clone)") != null){
				while(!GameObject.Find("PreBattle(Clone)").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("FormationSelect")){
					yield return new WaitForSeconds(1.0f);
				}
			}else{
				while(!GameObject.Find("QuestMap").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle")){
					yield return new WaitForSeconds(1.0f);
				}
				// No battle came up, so the step returns to 0 to roll again.
				questMapStep = 0;
				runQuestMapFlg = false;
				yield break;
			}

			GameObject btn1 = null;
			// Polls once a second until Formation1 exists and its FormationSelect exposes a
			// ToggleButton; that toggle is then turned on.
			while(btn1 == null){
				while (GameObject.Find("Formation1") == null)
				{
					yield return new WaitForSeconds(1.0f);
				}
				btn1 = GameObject.Find("Formation1").GetComponent<FormationSelect>().ToggleButton;
				yield return new WaitForSeconds(1.0f);
			}
			var toggle1 = btn1.GetComponent<Toggle>();
			toggle1.isOn = true;

			// If Formation1 is gone by now, the step still advances to 2 without calling
			// SelectFormation.
			if (GameObject.Find("Formation1") == null){
				questMapStep = 2;
				runQuestMapFlg = false;
				yield break;
			}
			GameObject.Find("Formation1").GetComponent<FormationSelect>().SelectFormation();
			questMapStep = 2;
		}
		else if (questMapStep == 2)
		{
			questMapStep = -1;
			// Step 2 waits for the result screen to appear and for its animator to reach Wait.
			// After six more seconds, it sets the Panel toggle on and selects it.
			while (GameObject.Find("QuestResult(Clone)") == null)
			{
				yield return new WaitForSeconds(1.0f);
			}

			if (GameObject.Find("QuestResult(Clone)") == null)
				yield break;

			while (!GameObject.Find("QuestResult(Clone)").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Wait"))
			{
				yield return new WaitForSeconds(1.0f);
			}

			yield return new WaitForSeconds(6.0f);

			if(GameObject.Find("Panel") == null)
				yield break;
			
			GameObject.Find("Panel").GetComponent<Toggle>().isOn = true;
			var pe = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
			GameObject.Find("Panel").GetComponent<Toggle>().OnSelect(pe);

			questMapStep = 3;
		}
		else if(questMapStep == 3){
			// Step 3 presses restart. If a caveat popup shows, its OpenBtn receives the same
			// pointer event. hasNextSquare then sends the map back to step 0, or to step 4, which
			// no branch handles, so the map loop ends there.
			questMapStep = -1;

			yield return new WaitForSeconds(1.0f);
			if (GameObject.Find("QuestRestartBtn") == null)
				yield break;
			var btn2 = GameObject.Find("QuestRestartBtn");
			btn2.GetComponent<Toggle>().isOn = true;
			var pe = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
			btn2.GetComponent<TabEvent>().OnPointerClick(pe);
			yield return new WaitForSeconds(1.0f);

			if(GameObject.Find("CaveatPopUpContent") != null){
				if(GameObject.Find("OpenBtn") == null)
					yield break;
				var btn3 = GameObject.Find("OpenBtn");
				btn3.GetComponent<TabEvent>().OnPointerClick(pe);
			}

			if(GameObject.Find("QuestResultScript") == null)
				yield break;
			var nextFlag = GameObject.Find("QuestResultScript").GetComponent<QuestResult>().hasNextSquare;
			if(nextFlag){
				questMapStep = 0;
			}else{
				questMapStep = 4;
			}
		}

		runQuestMapFlg = false;
	}

	void Save()
	{
		PlayerPrefs.Save();
	}
}
