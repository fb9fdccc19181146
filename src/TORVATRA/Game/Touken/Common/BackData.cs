/*
 * Holds one serial id and finish time parsed from server JSON, and reports whether that time has
 * passed; a finish time left at DateTime.MinValue counts as unset.
 */
using System;
using LitJson;
using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
    public class BackData : ScriptableObject
    {
        private DateTime _finishedAt;
        private int _serialID;

        public int serialID
        {
            get { return _serialID;  }
            set { _serialID = value; }
        }

        public DateTime finishedAt
        {
            get { return _finishedAt; }
            set { _finishedAt = value; }
        }

        public void setParams(JsonData json)
        {
            _serialID = int.Parse(json["serial_id"].ToString());
            // finished_at is stored only when it parses later than DateTime.MinValue; otherwise
            // the field keeps whatever value it held before.
            if (DateTime.Parse(json["finished_at"].ToString()).CompareTo(DateTime.MinValue) > 0)
            {
                _finishedAt = DateTime.Parse(json["finished_at"].ToString());
            }
        }

        public bool isReturn(DateTime now)
        {
            // True only when a finish time has been set and lies strictly before now.
            return _finishedAt.CompareTo(DateTime.MinValue) > 0 && _finishedAt < now;
        }
    }
}
