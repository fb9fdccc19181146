/*
 * Drives BattleScript.InitBattle against a loopback server that answers /battle/battle with an
 * encrypted battle record, then checks which record the battle keeps and which values reach
 * PlayerData and ConfManager. With nothing stored in BattleConf, the server's record is decrypted
 * and applied; with a record already stored, that one is applied while debugBattleJsonLog still
 * holds the server's.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Battle.Conf;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BattleRecordTests : EngineTest
    {
        /// <summary>
        /// Tutorial 4, secretary_hp 17 and scene list [3] are the values the first test reads back
        /// from PlayerData and ConfManager.
        /// </summary>
        const string Record = "{\"tutorial\":4,\"info\":[],\"secretary_hp\":17,\"scene\":[3],"
            + "\"player\":{\"party\":{}},\"enemy\":{\"party\":{}}}";

        /// <summary>
        /// Kept in fields so Dispose can stop the server and the tests can read what InitBattle
        /// wrote into the player data.
        /// </summary>
        LoopbackServer server;
        PlayerData player;

        [Fact]
        public void InitBattleDecryptsTheServersRecordAndTakesItsValues()
        {
            BattleScript battle = StartBattle(stored: null);

            Assert.Equal(Record, battle.BattleConf.battleJsonString);
            Assert.Equal(4, player.tutorial);
            Assert.Equal(17, player.secretary_hp);
            Assert.Equal(new List<int> { 3 }, ConfManager.Instance.HomePlaySceneIDs);
        }

        [Fact]
        public void ARecordAlreadyHeldInBattleConfIsReplayedInsteadOfTheNewOne()
        {
            // Only secretary_hp differs (9 against 17), so the player's value shows which record
            // was applied.
            string stored = Record.Replace("\"secretary_hp\":17", "\"secretary_hp\":9");
            BattleScript battle = StartBattle(stored);

            Assert.Equal(Record, battle.debugBattleJsonLog);
            Assert.Equal(stored, battle.BattleConf.battleJsonString);
            Assert.Equal(9, player.secretary_hp);
        }

        // Runs InitBattle against the server's reply up to where the battle's assets would load.
        BattleScript StartBattle(string stored)
        {
            server = new LoopbackServer(new Dictionary<string, string> { ["/battle/battle"] = Reply(Record) });
            // The client's requests must point at the loopback server before InitBattle sends any.
            ToukenAppServerRequest.SetBaseUrl(server.BaseUrl);
            player = ScriptableObject.CreateInstance<PlayerData>();
            Scene.Add<ConfManager>(c => c.PlayerData = player);
            Scene.Add<SceneManager>(s => { s.FadeObj = s.gameObject.AddComponent<Image>(); s.IsUseProgressBar = false; });
            var battle = Scene.Add<BattleScript>(b =>
            {
                b.eventSystem = new GameObject("EventSystem");
                b.BattleConf = ScriptableObject.CreateInstance<BattleConf>();
                b.BattleConf.battleJsonString = stored;
            });
            battle.StartCoroutine(battle.InitBattle(1));
            // debugBattleJsonLog receives the decrypted server record in both tests, so the wait
            // ends once the reply has been handled.
            Assert.True(Scene.RunUntil(() => battle.debugBattleJsonLog != string.Empty));
            return battle;
        }

        // The server's form: AES-128-CBC under the key in BattleScript, zero padding, hex "iv" and "data".
        static string Reply(string record)
        {
            using var aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes("AES_KEY_16_BYTES");
            // A fresh random 16-byte IV per reply, sent alongside the data; Zeros padding fills
            // the record out to whole 16-byte blocks.
            byte[] iv = RandomNumberGenerator.GetBytes(16);
            byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(record), iv, PaddingMode.Zeros);
            return "{\"status\":0,\"iv\":\"" + System.Convert.ToHexStringLower(iv)
                + "\",\"data\":\"" + System.Convert.ToHexStringLower(data) + "\"}";
        }

        public override void Dispose()
        {
            base.Dispose();
            // The null check covers a test instance whose StartBattle never created a server.
            server?.Dispose();
        }
    }
}
