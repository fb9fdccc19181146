/*
 * Checks that a comment typed on the record screen survives a second load of the profile. The
 * comment is held through RecordMessage until the record data carries it. The screen is then
 * turned off and on again, which loads the profile afresh. Open builds the screen's parts in the
 * scene and waits for the load to finish, which the tests mark by BGM being set.
 */
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Record;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RecordTests : ServerTest
    {
        [Fact]
        public void TheProfileCommentIsKeptAcrossASecondProfile()
        {
            BootRegistered();
            ScreenAssets.LoadMasterData();
            Player.secretary = 3; // the first sword, as the home screen leaves it
            var record = Open();
            var records = ConfRecordManager.Instance;
            var message = record.record_message;
            Assert.Equal("メッセージ欄", message.placeholser.text);

            message.text.text = "Kept comment";
            message.HoldMessage();
            // The save isn't done by the time HoldMessage returns, so the scene is stepped until
            // the record data's introduction_id holds the comment.
            Assert.True(Scene.RunUntil(() => records.RecordData.Record.introduction_id == "Kept comment"));

            var first = records.RecordData.Record;
            record.gameObject.SetActive(false);
            // Clearing BGM lets the wait below see the second load finish rather than the first.
            record.BGM = null;
            record.gameObject.SetActive(true);
            Assert.True(Scene.RunUntil(() => record.BGM != null));

            // A different Record object shows that the profile was read again, not kept from the
            // first load.
            Assert.NotSame(first, records.RecordData.Record);
            Assert.Equal("Kept comment", records.RecordData.Record.introduction_id);
            Assert.Equal("Kept comment", message.placeholser.text);
            Assert.Equal("World 1", record.world_text.text);
        }

        /// <summary>
        /// The record screen as its scene holds it (the header, the comment's field and edit button, the exp gauge), its
        /// own load of the profile run to its end.
        /// </summary>
        internal static RecordManager Open()
        {
            ScreenAssets.PrepareHeader();
            // A fresh RecordData keeps earlier tests' profiles out of this one.
            Scene.Add<ConfRecordManager>(c => c.RecordData = ScriptableObject.CreateInstance<RecordData>());
            var message = Scene.Add<RecordMessage>(m =>
            {
                Scene.Fill(m);
                m.edit_button = new GameObject("EditButton").AddComponent<RecordButton>();
            });
            var header = Scene.Add<HeaderContentsManager>(h => Scene.Fill(h));
            var record = Scene.Add<RecordManager>(r =>
            {
                Scene.Fill(r);
                r.Header = header;
                r.record_message = message;
                r.expGage = Scene.Add<ExpGauge>(g => Scene.Fill(g));
                r.editButton.AddComponent<RecordButton>();
            });
            Assert.True(Scene.RunUntil(() => record.BGM != null));
            return record;
        }
    }
}
