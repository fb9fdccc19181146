/*
 * Holds one party's number, status, name, finish time and slot contents, which SetParams parses
 * from a JSON object. The helpers test status codes 0, 1 and 2 and compare finishedAt with a
 * caller-supplied time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace TORVATRA.Game.Touken.Expedition
{
    public class PartyStatusData : ScriptableObject
    {
        public int partyNo;
        public int status;
        public string partyName;
        public DateTime finishedAt;
        public Dictionary<int, int> slot = new Dictionary<int, int>();

        public void SetParams(JsonData partyJson)
        {

            this.partyNo = int.Parse(partyJson["party_no"].ToString());
            this.status = int.Parse(partyJson["status"].ToString());
            this.partyName = partyJson["party_name"].ToString();
            // A JSON null leaves finishedAt unchanged, which on a fresh object is
            // DateTime.MinValue, so isStatusComplete is then true.
            if (partyJson["finished_at"] != null)
            {
                this.finishedAt = DateTime.Parse(partyJson["finished_at"].ToString());
            }

            JsonData slot = partyJson["slot"];
            // Slots are read under string keys 1 to Count, so three slots read "1", "2" and "3"; a
            // null serial_id stores 0.
            for (var i = 1; i <= slot.Count; i++)
            {
                if (slot[i.ToString()]["serial_id"] != null)
                {
                    this.slot[i] = int.Parse(slot[i.ToString()]["serial_id"].ToString());
                }
                else
                {
                    this.slot[i] = 0;
                }
            }
        }

        public bool isNotOpen()
        {
            return this.status == 0;
        }

        public bool isWaiting()
        {
            return this.status == 1;
        }

        public bool isConquest()
        {
            return this.status == 2;
        }

        public TimeSpan remainingTime(DateTime now)
        {
            TimeSpan remainingTime = this.finishedAt - now;

            return remainingTime;
        }

        /// <summary>
        /// The comparison is strict, so a finish time equal to now is not yet complete.
        /// </summary>
        public bool isStatusComplete(DateTime now)
        {
            return (this.finishedAt < now);
        }

    }
}
