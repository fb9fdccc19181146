/*
 * Debug panel behaviour that turns typed IDs into AdvManager playback calls. Each public handler,
 * wired to the UI, checks its InputFields in order: non-empty, ASCII digits only, then a range or
 * a match among SwordMasterTable's player swords. On the first failure it writes a Japanese
 * message to ErrorText and starts the fade. Otherwise it starts a coroutine that re-parses the
 * same fields, turns on SceneManager's Mask, waits for the AdvManager coroutine and turns the mask
 * off. The All* handlers loop over every player sword or scene ID with AdvManager.DebugFlag set
 * for the run, and every fade shares CutInObjAlpha and actiontime.
 */
using System;
using System.Collections;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class AdvDebuger : MonoBehaviour {


	public GameObject debug; 

	public InputField SwordId;

	public Toggle NomalTg;
	public Toggle RankTg;

	public InputField SceneId;

	public InputField EpisodeId;
	public InputField FieldId;


	public InputField LeftSwordId;
	public InputField RightSwordId;
	public InputField ConversationId;

	public InputField DutyType;


	public Text ErrorText;
	/// <summary>
	/// Colour written to ErrorText on each fade frame; Start makes it opaque red, and after that
	/// only its alpha changes.
	/// </summary>
	private Color CutInObjAlpha;

	//経過時間
	private float actiontime;
	
	//出現完了までにかかる時間
	public float FadeTime = 3.0f;

	void Start()
	{
		CutInObjAlpha = new Color(1, 0f, 0f, 1);
	}


	public void DebugPanelOpen()
	{
		debug.SetActive(true);
	}


	public void DebugPanelClose()
	{
		debug.SetActive(false);

	}

	/// <summary>
	/// Resets to full alpha with FadeTime seconds left, then each frame subtracts deltaTime and
	/// writes alpha = actiontime / FadeTime, stopping once the last written alpha is at or below 0.
	/// With FadeTime 3, alpha is 0.5 after 1.5 s. Overlapping fades share actiontime, so every
	/// running one subtracts from it each frame.
	/// </summary>
	IEnumerator ErrorTextFade()
	{
		InitiailizeFade(false);

		while (true)
		{
			if (CutInObjAlpha.a <= 0)
			{
				InitiailizeFade(true);
				yield break;
			}

			actiontime -= Time.deltaTime;

			ErrorText.color= FadeAlphaChange();
			yield return null;
		}
	}

	//初期化
	private void InitiailizeFade(bool flag)
	{
		// true gives the finished state (alpha 0, no time left), false the start state (alpha 1,
		// FadeTime left).
		CutInObjAlpha.a =flag? 0:1;
		actiontime = flag ? 0 : FadeTime;
	}

	//徐々に消えていくように計算して、返します
	private Color FadeAlphaChange()
	{
		// Linear in remaining time: FadeTime 3 and actiontime 2.25 give 0.75; on the last frame it
		// goes slightly negative, which ends the loop.
		var alpha = actiontime / FadeTime;
		CutInObjAlpha.a = alpha;
		return CutInObjAlpha;
	}

	public void AdvSwordPlay()
    {
		// Checks run in order: empty, non-digit, not a player sword, then the rank exclusion; each
		// failure shows one message and returns before any playback starts.
		if(SwordId.text == String.Empty)
        {

			ErrorText.text = "刀剣IDが入力されていません。";
			StartCoroutine(ErrorTextFade());
			return;
		}

        // Only ASCII 0–9 pass, so signs, spaces and full-width digits are refused; a digit string
        // beyond int range still makes int.Parse throw OverflowException.
        foreach (char chara in SwordId.text)
        {
			if(chara<'0'||'9'<chara)
            {
				ErrorText.text = "IDは数字でお願いします。";
				StartCoroutine(ErrorTextFade());
				return;

			}

        }

		bool flag = false;
		// Scans the whole list without stopping at a match and parses the text again on each row;
		// only Sword_id is compared.
		foreach (SwordMaster dic in SwordMasterTable.getPlayerSword())
		{
			if (dic.Sword_id == (int.Parse(SwordId.text)))
			{
				flag = true;
			}
		}

		if (!flag)
        {
			ErrorText.text = "一致する刀剣IDがありません。";
			StartCoroutine(ErrorTextFade());
			return;
		}

		if(RankTg.isOn)
        {
			int num = int.Parse(SwordId.text);
			if(num==107||num==112)
            {
				ErrorText.text = "107 or 112は「特」のIDではありません。";
				StartCoroutine(ErrorTextFade());
				return;

			}

		}

		StartCoroutine(SwordPlay());

	}


	//演出を開始していきます
	IEnumerator SwordPlay()
    {
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);

		// StartCoroutine runs this body at once up to the first yield, so the text parsed here is
		// the one just validated in the same call.
		var swordId = int.Parse(SwordId.text);
		// NomalTg on passes 0 as the second ID; otherwise the sword's own ID is passed twice
		// whatever RankTg says, while the 107/112 check above applies only when RankTg is on.
		if (NomalTg.isOn)
		{
			yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvGetSwordStart(swordId, 0, false, false));
		}
		else
		{
			yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvGetSwordStart(swordId, swordId, false, false));
		}

		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);


	}

	//指定した回想を再生します
	public void AdvScenePlay()
    {
		if (SceneId.text == String.Empty)
		{
			ErrorText.text = "回想IDが入力されていません。";
			StartCoroutine(ErrorTextFade());
			return;
		}

		foreach (char chara in SceneId.text)
		{
			if (chara < '0' || '9' < chara)
			{
				ErrorText.text = "IDは数字でお願いします。";
				StartCoroutine(ErrorTextFade());
				return;

			}

		}

		// Only the range from 1 to the highest Scene_id is checked, not whether each ID in between
		// exists.
		int MaxSceneId = SceneMasterTable.getMaxSceneId().Scene_id;

		var mID = int.Parse(SceneId.text);

		if (mID > MaxSceneId || mID < 1)
        {
			ErrorText.text = "一致する回想IDがありません。";
			StartCoroutine(ErrorTextFade());
			return;
		}

		StartCoroutine(ScenePlay());
       
	}


	IEnumerator ScenePlay()
    {
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
		var sceneId = int.Parse(SceneId.text);
		yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvSceneStart(sceneId, true, true));
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
	}



	public void AdvPowerfulPlay()
    {
		if (EpisodeId.text == String.Empty)
		{
			ErrorText.text = "エピソードIDが入力されていません。";
			StartCoroutine(ErrorTextFade());
			return;
		}

		if (FieldId.text == String.Empty)
		{
			ErrorText.text = "フィールドIDが入力されていません。";
			StartCoroutine(ErrorTextFade());
			return;
		}

		foreach (char chara in EpisodeId.text)
		{
			if (chara < '0' || '9' < chara)
			{
				ErrorText.text = "IDは数字でお願いします。";
				StartCoroutine(ErrorTextFade());
				return;

			}

		}

		foreach (char chara in FieldId.text)
		{
			if (chara < '0' || '9' < chara)
			{
				ErrorText.text = "IDは数字でお願いします。";
				StartCoroutine(ErrorTextFade());
				return;

			}

		}
		// The episode bound comes from FieldMasterTable's highest Area_id, while the field ID is
		// limited to 1–4 below.
		int MaxEpisodeId = FieldMasterTable.getMaxAreaid().Area_id;

		var mEID = int.Parse(EpisodeId.text);

		if (mEID > MaxEpisodeId || mEID < 1)
		{
			ErrorText.text = "一致するエピソードIDがありません。";
			StartCoroutine(ErrorTextFade());
			return;
		}

		var fEID = int.Parse(FieldId.text);
		if(fEID>4 || fEID < 1)
		{
			ErrorText.text = "一致するフィールドIDがありません。";
			StartCoroutine(ErrorTextFade());
			return;
		}

		StartCoroutine(PowerfulPlay());

	}


	IEnumerator PowerfulPlay()
    {
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
		var eID = int.Parse(EpisodeId.text);
		var fID = int.Parse(FieldId.text);
		yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvPowerfulStart(eID, fID));
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);

	}

	public void AdvDutyPlay()
	{

		// An empty ConversationId selects pair mode, where the left and right sword IDs are
		// checked; any text selects conversation mode, where the sword fields are ignored.
		if(ConversationId.text==String.Empty||ConversationId.text==null)
        {
			if (LeftSwordId.text == String.Empty)
			{
				ErrorText.text = "左刀剣IDが入力されていません。";
				StartCoroutine(ErrorTextFade());
				return;
			}

			foreach (char chara in LeftSwordId.text)
			{
				if (chara < '0' || '9' < chara)
				{
					ErrorText.text = "IDは数字でお願いします。";
					StartCoroutine(ErrorTextFade());
					return;

				}
			}


			if (RightSwordId.text == String.Empty)
			{
				ErrorText.text = "右刀剣IDが入力されていません。";
				StartCoroutine(ErrorTextFade());
				return;
			}

			foreach (char chara in RightSwordId.text)
			{
				if (chara < '0' || '9' < chara)
				{
					ErrorText.text = "IDは数字でお願いします。";
					StartCoroutine(ErrorTextFade());
					return;

				}
			}
        }
        else
        {
			if (ConversationId.text == String.Empty)
			{
				ErrorText.text = "ConversationIdが入力されていません。";
				StartCoroutine(ErrorTextFade());
				return;
			}
			foreach (char chara in ConversationId.text)
			{
				if (chara < '0' || '9' < chara)
				{
					ErrorText.text = "ConversationIdは数字でお願いします。";
					StartCoroutine(ErrorTextFade());
					return;

				}

			}
		}

		// The duty type is checked in both modes and must fall in 1–3.
		if (DutyType.text == String.Empty)
		{
			ErrorText.text = "内番タイプが入力されていません。";
			StartCoroutine(ErrorTextFade());
			return;
		}
		foreach (char chara in DutyType.text)
		{
			if (chara < '0' || '9' < chara)
			{
				ErrorText.text = "内番タイプは数字でお願いします。";
				StartCoroutine(ErrorTextFade());
				return;

			}
		}

		// Sword membership is checked only in pair mode, and only after every digit check has
		// passed.
		if (ConversationId.text == String.Empty || ConversationId.text == null)
		{
			bool flag = false;
			foreach (SwordMaster dic in SwordMasterTable.getPlayerSword())
			{
				if (dic.Sword_id == (int.Parse(LeftSwordId.text)))
				{
					flag = true;
				}
			}

			if (!flag)
			{
				ErrorText.text = "一致する左刀剣IDがありません。";
				StartCoroutine(ErrorTextFade());
				return;
			}

			flag = false;
			foreach (SwordMaster dic in SwordMasterTable.getPlayerSword())
			{
				if (dic.Sword_id == (int.Parse(RightSwordId.text)))
				{
					flag = true;
				}
			}

			if (!flag)
			{
				ErrorText.text = "一致する右刀剣IDがありません。";
				StartCoroutine(ErrorTextFade());
				return;
			}
		}

		int DType = int.Parse(DutyType.text);
		if (DType > 3 || DType < 1)
		{
			ErrorText.text = "一致する内番タイプがありません。";
			StartCoroutine(ErrorTextFade());
			return;
		}

		StartCoroutine(DutyPlay());

	}


	/// <summary>
	/// Calls AdvDutyStart twice in a row, first with the last argument true and then false, waits 2
	/// s of scaled time, fades out through advEffect, calls DestroyAdv and lowers the mask. Pair
	/// mode sends conId 0 with a two-entry list, left sword then right, each under the key
	/// sword_id; conversation mode sends a null list and the parsed ID.
	/// </summary>
	IEnumerator DutyPlay()
    {

		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
		var dType = int.Parse(DutyType.text);
		var conId = 0;
		var furnitureId = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.furniture_id;
		List<Dictionary<string, string>> talk = new List<Dictionary<string, string>>();

		if (ConversationId.text == String.Empty || ConversationId.text == null)
		{
			Dictionary<string, string> talkDic = new Dictionary<string, string>();
			talkDic.Add("sword_id", LeftSwordId.text);
			talk.Add(talkDic);
			Dictionary<string, string> talkDic1 = new Dictionary<string, string>();
			talkDic1.Add("sword_id", RightSwordId.text);
			talk.Add(talkDic1);
		}
		else
		{
			conId = int.Parse(ConversationId.text);
			talk = null;
		}
		yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvDutyStart(dType,conId,talk,furnitureId,true));

        // Only conversation mode advances the ID for the second call, so entering 40 plays 40 then
        // 41; pair mode repeats conId 0 with the same list.
        if (ConversationId.text != String.Empty && ConversationId.text != null)
		{
			conId++;
		}

		yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvDutyStart(dType, conId, talk, furnitureId,false));

		yield return new WaitForSeconds(2.0f);

		yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.advEffect.FadeOutStart());
		SingletonMonoBehaviour<AdvManager>.Instance.DestroyAdv();

		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);

	}

	public void AllGetSwordPlay()
	{
		StartCoroutine(GetSwordPlay());	
	}
	//全ての刀剣男士の入手演出を演出の再生、なしをフラグを外して再生
	IEnumerator GetSwordPlay()
	{
		// DebugFlag stays set for the whole batch and is cleared at the end; each AdvGetSwordStart
		// waits for the one before it.
		SingletonMonoBehaviour<AdvManager>.Instance.DebugFlag = true;
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);

		var tables = SwordMasterTable.getPlayerSword();

		for (int i = 0; i < tables.Length; i++)
		{
			// Passes Base_id, not Sword_id, with 0 as the second ID.
			yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvGetSwordStart(tables[i].Base_id, 0, false, false));
		}

		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
		SingletonMonoBehaviour<AdvManager>.Instance.DebugFlag = false;

	}

	public void AllRankSwordPlay()
	{
		StartCoroutine(RankSwordPlay());

	}
	//全ての刀剣の極演出を再生
	IEnumerator RankSwordPlay()
	{
		SingletonMonoBehaviour<AdvManager>.Instance.DebugFlag = true;
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);

		var tables = SwordMasterTable.getPlayerSword();


		for (int i = 0; i < tables.Length; i++)
		{
			// && binds tighter than ||, so this selects 107–109 and 111–113, which pass ID + 1 as
			// the second ID (108 gives 109); 110, 114 and every other ID pass their own ID twice.
			if (tables[i].Sword_id > 106 && tables[i].Sword_id < 110 || tables[i].Sword_id > 110 && tables[i].Sword_id < 114)
			{
				int after = tables[i].Sword_id + 1;
				yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvGetSwordStart(tables[i].Sword_id, after, false, false));
			}
			else
            {
				yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvGetSwordStart(tables[i].Sword_id, tables[i].Sword_id, false, false));
			}


		}

		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
		SingletonMonoBehaviour<AdvManager>.Instance.DebugFlag = false;


	}


	public void AllScenePlay()
    {
		StartCoroutine(ScenesPlay());

	}
	//全ての回想の演出を再生
	IEnumerator ScenesPlay()
	{
		SingletonMonoBehaviour<AdvManager>.Instance.DebugFlag = true;
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
		int MaxSceneId = SceneMasterTable.getMaxSceneId().Scene_id;
		// Plays scene IDs 1 to MaxSceneId one after another, each waiting for the one
		// before it.
		for (int i = 1; i <= MaxSceneId; i++)
		{
			yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvSceneStart(i, true, true));
		}
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
		SingletonMonoBehaviour<AdvManager>.Instance.DebugFlag = false;

	}



}
