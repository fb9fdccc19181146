/*
 * Plays scene IDs one after another through AdvManager.AdvSceneStart, with SceneManager's Mask
 * shown and AdvManager.DebugFlag set for the whole run.
 */
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;
using UnityEngine;
using UnityEngine.UI;
public class AlbumDebuger : TORVATRAMonoBehaviour
{
        public void AllScenePlay()
    {
		StartCoroutine(AllPlay());

	}

    IEnumerator AllPlay()
    {
        SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
        int MaxSceneId = SceneMasterTable.getMaxSceneId().Scene_id;
        SingletonMonoBehaviour<AdvManager>.Instance.DebugFlag = true;

		// The upper bound is exclusive: with a highest Scene_id of 50, IDs 1–49 are played.
		for (int j = 1; j < MaxSceneId; j++) 
        {
			yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvSceneStart(j, true, true));
        }

		SingletonMonoBehaviour<AdvManager>.Instance.DebugFlag = false;
		SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
	}



}
