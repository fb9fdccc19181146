using System.Collections.Generic;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.LeaveSword;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LeaveSwordTests : SwordTest
    {
        [Fact]
        public void ASwordLeftForTrainingTakesTheTrainingItemsAndIsAway()
        {
            BootWithMasterData();
            string serial = ForgeSword(51); // sword 3, which has a trained form
            Change(p =>
            {
                foreach (int item in new[] { 18, 19, 20 }) p.Items[item] = 1;
            });
            if (ConfUltimateEvolutionManager.Instance == null) Scene.Add<ConfUltimateEvolutionManager>(); // the boot's went with its scene
            // The sword picked on the composition screen, as OpenLeaveConfrimPopup leaves it.
            var leave = ScriptableObject.CreateInstance<LeaveData>();
            leave.serialID = int.Parse(serial);
            leave.swordID = 3;
            ConfUltimateEvolutionManager.Instance.selectLeaveData = leave;
            var go = new GameObject("LeaveSword");
            go.SetActive(false);
            go.AddComponent<Animator>();
            Fill(go.AddComponent<AdvMessage>()).TextList = new char[0];
            var manager = Fill(go.AddComponent<LeaveSwordContentsManager>());
            manager.LeaveSelectMenu.AddComponent<CanvasGroup>().alpha = 1f; // the choice menu faded in
            go.SetActive(true);
            // OnEnable's load takes the sword to leave (its art bundles are not run here).
            Assert.True(Scene.RunUntil(() => manager.leaveData != null));

            manager.leaveOKRequest();
            Assert.True(Scene.RunUntil(() => go.GetComponent<Animator>().GetBool("LEAVE_CONFRIM_OK")));

            Assert.Contains(ConfUltimateEvolutionManager.Instance.backList, back => back.serialID == leave.serialID);
            Assert.Equal(new[] { 0, 0, 0 }, new[] { Player.item[18], Player.item[19], Player.item[20] });
            var composition = ListOf("/composition");
            Assert.Equal("2", composition["sword"][serial]["status"].ToString()); // away on training
            Assert.Equal(serial, composition["extreme"]["back"]["0"].ToString());
        }
    }
}
