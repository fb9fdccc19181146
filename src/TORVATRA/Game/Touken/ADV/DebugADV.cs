/*
 * Inspector-driven test runner for the ADV player. Start adds an AdvManager to this object and
 * then, in a fixed order, plays scenes, the AdvPowerfulStart episode, sword acquisition, rank-up,
 * duty talks and the anniversary talk, depending on which flags are set. Each request is awaited
 * before the next begins, so several flags can be combined into one sequential run. Where an "all"
 * flag and its single-item flag are both set, only the "all" branch runs. LoadAllMasterData
 * fetches the masterdata bundle and hands it to each master table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.ADV
{
    ///<summary>
    /// ADV動作確認用クラス
    /// 動作確認時に適切に設定したうえでコンポーネントすることは禁止！！
    /// </summary>
    public class DebugADV : TORVATRAMonoBehaviour
    {
        public ToukenConf conf;             // サーバー通信用のコンフィグ

        // シーン用変数
        public bool allScenePlayFlag = false;   // 再生している
        public bool sceneFlag = false;          // 再生するフラグ
        public int sceneId = 0;                 // 再生するシーンID

        // 戦力用
        public bool powerfulFlag = false;       // 再生するフラグ
        public int episodeId = 0;               // 再生するScriptID
        public int fieldId = 0;                 // 再生するField

        // 入手用変数
        public bool allGetSwordPlayFlag = false;// 再生している
        public bool getSwordFlag = false;       // 再生するフラグ
        public int getSwordId = 0;              // 再生する刀剣ID

        // 進化変数
        public bool allRankSwordPlayFlag = false; // 再生している
        public bool rankSwordFlag = false;      // 再生するフラグ
        public int swordId = 0;                 // 再生する刀剣ID
        public int afterId = 0;                 // 再生する進化ID

        // 業務用変数
        public bool dutyFlag = false;           // 再生するフラグ
        public int dutyType = 0;                // 再生する業務タイプ
        public int conversationId = 0;          // 再生する会話ID
        public string left_SwordId;             // 1人目の刀剣ID
        public string right_SwordId;            // 2人目の刀剣ID
        public int furnitureId = 0;             // （万屋の時のみ使用する）施設ID

        // 開始前・終了後の会話
        public bool startFlag = false;
        public bool endFlag = false;

        // 記念日動作確認用変数
        public bool anniversaryFlag = false;    // 再生するフラグ
        public int anniversaryFurnitureId = 0;  // 再生する再生する施設ID
        public int anniversarySwordId = 0;      // 再生する刀剣ID

        private IEnumerator Start()
        {
            // Added before any AdvManager.Instance call below.
            gameObject.AddComponent<AdvManager>();

            /// Debug用のシーン処理
            if (allScenePlayFlag)
            {
                var scenes = SceneMasterTable.getMaxSceneId();
                int MaxSceneId = scenes.Scene_id;

                // The loop stops one below the returned Scene_id, e.g. 5 plays scenes 1 to 4.
                for (int i = 1; i < MaxSceneId; i++)
                {
                    yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvSceneStart(i, true, true));
                }
            }
            else if (sceneFlag)
            {
                yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvSceneStart(sceneId, true, true));
            }

            // 戦力状況開始
            if (powerfulFlag)
            {
                yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvPowerfulStart(episodeId, fieldId));
            }

            // 進化・入手前処理のために刀剣リストを取得
            SwordMaster[] swords = SwordMasterTable.getPlayerSword();

            // 真剣必殺入手処理
            if (allGetSwordPlayFlag)
            {
                for (int i = 0; i < swords.Length; i++)
                {
                    // Passes Base_id with 0 as the second argument, whereas the rank-up calls
                    // below pass Sword_id.
                    yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvGetSwordStart(swords[i].Base_id, 0, false, false));
                }
            }
            else if (getSwordFlag)
            {
                yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvGetSwordStart(getSwordId, 0, false, false));
            }

            // 進化処理
            if (allRankSwordPlayFlag)
            {
                for (int i = 0; i < swords.Length; i++)
                {
                    // 昭和・平成等、進化前とIDが違う場合
                    if (swords[i].Sword_id > 106 && swords[i].Sword_id < 110 || swords[i].Sword_id > 110 && swords[i].Sword_id < 114)
                    {
                        var after = swords[i].Sword_id + 1;
                        yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvGetSwordStart(swords[i].Sword_id, after, false, false));
                    }
                    else
                    {
                        yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvGetSwordStart(swords[i].Sword_id, swords[i].Sword_id, false, false));
                    }
                }
            }
            else if (rankSwordFlag)
            {
                yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvGetSwordStart(swordId, afterId, false, false));
            }

            // 日常会話処理
            if (dutyFlag)
            {
                // conversationId 0 sends a two-entry list, left sword first then right, each keyed
                // "sword_id" with the inspector string unchanged; any other id sends null.
                List<Dictionary<string, string>> talk = new List<Dictionary<string, string>>();
                // 指定なし
                if (conversationId == 0)
                {
                    // 左寄せの刀
                    Dictionary<string, string> talkDic = new Dictionary<string, string>();
                    talkDic.Add("sword_id", left_SwordId);
                    talk.Add(talkDic);

                    // 右寄せの刀
                    Dictionary<string, string> talkDic2 = new Dictionary<string, string>();
                    talkDic2.Add("sword_id", right_SwordId);
                    talk.Add(talkDic2);
                }
                // 指定あり
                else
                {
                    talk = null;
                }

                // 開始前会話
                if (startFlag)
                    yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvDutyStart(dutyType, conversationId, talk, furnitureId, true));

                // 終了後会話
                if (endFlag)
                {
                    // Increments the field itself, so the end talk uses the next id: 3 plays 3
                    // then 4. The talk list was built from the original value, so starting at 0
                    // sends the two-sword list with id 1.
                    conversationId++;
                    yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvDutyStart(dutyType, conversationId, talk, furnitureId, false));
                    // After the end talk the runner waits 2 seconds, fades out and destroys the
                    // ADV; a start-only run leaves it in place.
                    yield return new WaitForSeconds(2f);
                    yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.advEffect.FadeOutStart());
                    SingletonMonoBehaviour<AdvManager>.Instance.DestroyAdv();
                }
            }

            // 記念日処理
            if (anniversaryFlag)
            {
                yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvAnniversaryStart(anniversaryFurnitureId, anniversarySwordId));
            }
        }
        private IEnumerator LoadAllMasterData()
        {
            // Only the "masterdata" bundle is requested, and the Load coroutine must finish
            // filling masterdataDic before any table reads it.
            var masterLoadList = new List<string>();
            masterLoadList.Add("masterdata");

            var masterdataDic = new Dictionary<string, Object>();
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Load(masterLoadList, masterdataDic));
            // Every table loads from the same dictionary; SceneMasterTable and SwordMasterTable
            // are the ones Start queries.
            ConquestFieldMasterTable.Load(masterdataDic);
            ConquestMasterTable.Load(masterdataDic);
            ConquestRewardMasterTable.Load(masterdataDic);
            ConsumableMasterTable.Load(masterdataDic);
            EpisodeMasterTable.Load(masterdataDic);
            EquipMasterTable.Load(masterdataDic);
            EventMasterTable.Load(masterdataDic);
            EventFieldMasterTable.Load(masterdataDic);
            EventLayerMasterTable.Load(masterdataDic);
            EventSquareMasterTable.Load(masterdataDic);
            FieldMasterTable.Load(masterdataDic);
            FieldSquareMasterTable.Load(masterdataDic);
            FormationMasterTable.Load(masterdataDic);
            FurnitureMasterTable.Load(masterdataDic);
            LevelMasterTable.Load(masterdataDic);
            MissionMasterTable.Load(masterdataDic);
            MissionConditionMasterTable.Load(masterdataDic);
            MissionRewardMasterTable.Load(masterdataDic);
            SceneMasterTable.Load(masterdataDic);
            ShopMasterTable.Load(masterdataDic);
            SwordCompositionMasterTable.Load(masterdataDic);
            SwordLevelMasterTable.Load(masterdataDic);
            SwordMasterTable.Load(masterdataDic);
            VoiceMasterTable.Load(masterdataDic);
        }
    }
}
