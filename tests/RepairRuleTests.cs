using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Repair;
using TORVATRA.Game.Touken.ViewHelper;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RepairRuleTests : EngineTest
    {
        LoopbackServer server;

        [Fact]
        public void OpeningRepairKeepsFullAwayAndExpeditionSwordsOffTheRepairList()
        {
            // 1 wounded; 2 at full hp; 3 and 4 wounded with sword status 1 and 2; 5 wounded in a
            // party on an expedition (status 2); 6 wounded in a waiting party (status 1).
            string swords = string.Join(",", new[] { (1, 10, 0), (2, 20, 0), (3, 5, 1), (4, 5, 2), (5, 5, 0), (6, 5, 0) }
                .Select(s => "\"" + s.Item1 + "\":" + Sword(s.Item1, s.Item2, s.Item3)));
            string parties = Party(1, 1, 6) + "," + Party(2, 2, 5) + "," + Party(3, 0) + "," + Party(4, 0);
            server = new LoopbackServer(new Dictionary<string, string>
            {
                ["/repair"] = "{\"status\":0,\"resource\":{\"charcoal\":9,\"steel\":9,\"coolant\":9,\"file\":9},"
                    + "\"sword\":{" + swords + "},\"party\":{" + parties + "}}"
            });
            ToukenAppServerRequest.SetBaseUrl(server.BaseUrl);
            Scene.Add<ConfManager>(c => c.PlayerData = ScriptableObject.CreateInstance<PlayerData>());

            var repair = Scene.Add<RepairManager>(r => r.ToukenSelect = new GameObject("Select"));
            // GetRepairInfo fills the list, then stops where the sword icons would download.
            Assert.True(Scene.RunUntil(() => repair.data != null));

            Assert.Equal(new List<string> { "2", "3", "4", "5" }, RepairManager.mNotRepairList);
        }

        [Theory]
        [InlineData(SwordType.SWORD, 20, 0, 0)]               // nothing to mend
        [InlineData(SwordType.DAGGER, 11, 10, 1130)]          // under level 12: 10 s a level, short sword x1
        [InlineData(SwordType.SWORD, 12, 10, 7230)]           // level 12: 60 + 5 s a level, uchigatana x6
        [InlineData(SwordType.LONG_SWORD, 93, 10, 9105)]      // above 92: 140 + 5 s a level, tachi x1.5
        [InlineData(SwordType.SPEAR, 93, 10, 24230)]          // spear x4
        [InlineData(SwordType.HALBERD, 50, 10, 30)]           // a kind with no factor: only the 30 s
        public void RepairTimeFollowsLevelSwordKindAndMissingHp(int kind, int level, int missingHp, int seconds)
        {
            SwordMasterTable.Load(MasterAssets.Of(("sword_master",
                MasterAssets.Row<SwordMaster>(("Sword_id", 7), ("realType", kind)))));
            var sword = new SwordInfo { sword_id = "7", level = level.ToString(), hp = (30 - missingHp).ToString(), hp_max = "30" };

            Assert.Equal(seconds, new GameObject().AddComponent<SwordStatus>().getRepairTimeInt(sword));
        }

        [Theory]
        [InlineData(90, 0)]
        [InlineData(65, 1)]
        [InlineData(31, (int)PartyInjury.Burned)]
        [InlineData(30, 3)]
        [InlineData(0, 4)]
        public void InjuryLevelStepsAtTheHpShareBounds(int hp, int level)
        {
            Assert.Equal(level, PartyHelper.getInjury(hp, 100));
        }

        // Every SwordInfo field is sent, as GetSwordDatas reads each one.
        static string Sword(int serial, int hp, int status)
        {
            return "{" + string.Join(",", typeof(SwordInfo).GetFields().Select(f => "\"" + f.Name + "\":" + f.Name switch
            {
                "serial_id" => serial, "sword_id" => 7, "hp" => hp, "hp_max" => 20, "status" => status, _ => 0
            })) + "}";
        }

        static string Party(int no, int status, params int[] serials)
        {
            return "\"" + no + "\":{\"status\":" + status + ",\"slot\":{" + string.Join(",", Enumerable.Range(1, 6)
                .Select(i => "\"" + i + "\":{\"serial_id\":" + (i <= serials.Length ? "\"" + serials[i - 1] + "\"" : "null") + "}")) + "}}";
        }

        public override void Dispose()
        {
            base.Dispose();
            server?.Dispose();
        }
    }
}
