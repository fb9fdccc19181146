/*
 * Loads master tables from CSV rows wrapped by MasterAssets, then checks their lookups against
 * those rows.
 */
using System.Collections.Generic;
using TORVATRA.Game.Touken.Master;
using Xunit;

namespace Tests
{
    public class MasterDataTests : EngineTest
    {
        [Fact]
        public void FieldTableLoadsFromItsEncryptedAssetAndAnswersItsGetters()
        {
            // Columns: Area_id, Field_id, Field_name, Caption, Difficulty, Drop_item, Bgm_id, Limit_level.
            FieldMasterTable.Load(MasterAssets.Of(("field_master",
                "1,1,Ford,Cross\\nthe river,1,,3,0\r\n" +
                "1,2,Pass,Hill,2,,3,10\r\n" +
                "2,1,Keep,Gate,3,,4,20\r\n")));

            // The doubled backslash puts a literal backslash-n into the data, which the table
            // turns into a real newline.
            Assert.Equal("Cross\nthe river", FieldMasterTable.getData(1).Caption);
            FieldMaster pass = FieldMasterTable.getData(1, 2);
            Assert.Equal("Pass", pass.Field_name);
            Assert.Equal(10, pass.Limit_level);
            // Areas 1 and 2 appear in the rows, so the largest is 2.
            Assert.Equal(2, FieldMasterTable.getMaxAreaid().Area_id);
        }

        [Fact]
        public void UsableAnniversariesAreThoseListingTheSwordInMasterOrder()
        {
            var assets = MasterAssets.Of(
                ("anniversary_voice_master", "1,first,1\n2,second,1\n3,third,2\n"),
                ("anniversary_voice_sword_master", "1,1,10\n2,1,20\n3,2,10\n"));
            AnniversaryVoiceMasterTable.Load(assets);
            AnniversaryVoiceSwordMasterTable.Load(assets);

            // Sword 10 appears in the first and third sword rows, whose first columns are 1 and 3,
            // while sword 20 appears only in the second row.
            Assert.Equal(new List<int> { 1, 3 }, new MasterChecker().getUsableAnniversaryId(10));
        }
    }
}
