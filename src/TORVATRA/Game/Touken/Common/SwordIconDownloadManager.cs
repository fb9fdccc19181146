/*
 * Turns sword ids found in server JSON into icon prefab bundle paths and loads those icons. The
 * ids come either from every entry of the "sword" array or from the occupied party slots, with
 * duplicates dropped. Each id becomes a path with the id padded to six digits. DownloadSwordIcon
 * loads the bundles through AssetBundleManager and stores each icon in FormationStatus.mAssets
 * under its sword id.
 */
using UnityEngine;
using System;
using TORVATRA.Game;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Formation;
using LitJson;
using System.Collections;
using System.Collections.Generic;
namespace TORVATRA.Game.Touken.Common {

public class SwordIconDownloadManager :SingletonMonoBehaviour<SwordIconDownloadManager> {

    public SwordIconDownloadManager () {

    }

    public List<string> GetSwordIconBundleListAll(JsonData json) {

        List<int> sword_id_list = new List<int>();
        if (json.Contains("sword"))
        {
            // Each sword entry's sword_id is parsed as an int, and each id is kept once, however
            // many swords share it.
            for (int i = 0; i < json["sword"].Count; i++)
            {
                if (!sword_id_list.Contains(int.Parse(json["sword"][i]["sword_id"].ToString())))
                {
                    sword_id_list.Add(int.Parse(json["sword"][i]["sword_id"].ToString()));

                }
            }
        }
        return GetSwordIconBundleList(sword_id_list);
    }

    public List<string> GetSwordIconBundleListParty(JsonData json) {


        List<int> sword_id_list = new List<int>();
        if (json.Contains("party")) {

            // Expects parties "1" to "4", each with slots "1" to "6"; a slot whose serial_id is
            // null is empty and skipped.
            for (int i = 0; i < 4; i++) {

                JsonData json_party = json["party"][(i + 1).ToString()]["slot"];

                for (int j = 0; j < 6; j++) {

                    if (null == json_party[(j + 1).ToString()]["serial_id"]) {

                        continue;
                    }

                    // Here "sword" is looked up by the slot's serial_id rather than by position,
                    // and that entry's sword_id is added once.
                    if (!sword_id_list.Contains(int.Parse(json["sword"][json_party[(j + 1).ToString()]["serial_id"].ToString()]["sword_id"].ToString()))) {

                        sword_id_list.Add(int.Parse(json["sword"][json_party[(j + 1).ToString()]["serial_id"].ToString()]["sword_id"].ToString()));
                    }
                }
            }
        }
        return GetSwordIconBundleList(sword_id_list);
    }
    public List<string> GetSwordIconBundleList(List<int> sword_id_list) {

        List<string> bundle_list = new List<string>();
        // For example, id 12 becomes "Touken/Prefabs/Characters/Icons/000012.prefab"; the paths
        // follow the order of the input list.
        for (int j = 0; j < sword_id_list.Count; j++) {

            //---------- バンドル＆sword_idリスト格納
            string swordIconPath = "Touken/Prefabs/Characters/Icons/" + sword_id_list[j].ToString("d6") + ".prefab";
            bundle_list.Add(swordIconPath);
        }
        return bundle_list;
    }
    public IEnumerator DownloadSwordIcon (JsonData json) {

        List<int> sword_id_list = new List<int>();
        if (json.Contains("sword")) {

            for (int i = 0; i < json["sword"].Count; i++) {

                if (!sword_id_list.Contains(int.Parse(json["sword"][i]["sword_id"].ToString()))) {

                    sword_id_list.Add(int.Parse(json["sword"][i]["sword_id"].ToString()));

                }
            }
        }

        // Passes true, so icons already held in FormationStatus.mAssets are cleared before the new
        // set loads.
        yield return  StartCoroutine(SingletonMonoBehaviour<SwordIconDownloadManager>.Instance.DownloadSwordIcon(sword_id_list, true));
    }

    public IEnumerator DownloadSwordIconParty (JsonData json) {

        List<int> sword_id_list = new List<int>();
        if (json.Contains("party")) {

            for (int i = 0; i < 4; i++) {

                JsonData json_party = json["party"][(i + 1).ToString()]["slot"];

                for (int j = 0; j < 6; j++) {

                    if (null == json_party[(j + 1).ToString()]["serial_id"]) {

                        continue;
                    }

                    if (!sword_id_list.Contains(int.Parse(json["sword"][json_party[(j + 1).ToString()]["serial_id"].ToString()]["sword_id"].ToString()))) {

                        sword_id_list.Add(int.Parse(json["sword"][json_party[(j + 1).ToString()]["serial_id"].ToString()]["sword_id"].ToString()));
                    }
                }
            }
        }
		yield return StartCoroutine(SingletonMonoBehaviour<SwordIconDownloadManager>.Instance.DownloadSwordIcon(sword_id_list, true));
    }

	/***刀アイコンダウンロード***/
	public IEnumerator DownloadSwordIcon (List<int> sword_id_list, bool assets_clear = true) {

        List<string> bundle_list = new List<string>();
        List<int> _sword_id_list = new List<int>();

        //---------- 保持中の刀アイコン破棄
        if ( assets_clear ) {
		    // Clearing is the default, so a call replaces every held icon; passing false adds to
		    // them instead.
		    FormationStatus.mAssets.Clear();
        }

        // bundle_list and _sword_id_list are filled in step, so index i in one matches index i in
        // the other when the icons are registered.
        for (int i = 0; i < sword_id_list.Count; i++) {

            //---------- バンドル＆sword_idリスト格納
            string swordIconPath = "Touken/Prefabs/Characters/Icons/" + sword_id_list[i].ToString("d6") + ".prefab";
            bundle_list.Add(swordIconPath);
            _sword_id_list.Add(sword_id_list[i]);
		}

        //---------- 刀アイコンダウンロード
        Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();

        //デバイスの空き容量チェック処理開始
		StartCoroutine( SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck( false ) );

        // The storage check started just before runs alongside this and is not awaited; only the
        // bundle load is.
        yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets( bundle_list, Assets ) );

        //---------- 刀アイコン登録
        for (int i = 0; i < _sword_id_list.Count; i++) {

		    // Each loaded asset is found by its bundle path and stored under its sword id,
		    // overwriting any icon already held for that id.
		    FormationStatus.mAssets[_sword_id_list[i]] = Assets[bundle_list[i]];
        }
	}

  }
}
