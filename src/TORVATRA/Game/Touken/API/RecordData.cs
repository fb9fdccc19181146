/*
 * ScriptableObject holding the profile Record; RecordManager fills it and ConfRecordManager shares
 * it.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.API
{
    public class RecordData:ScriptableObject
    {
        public Record Record;
    }
}
