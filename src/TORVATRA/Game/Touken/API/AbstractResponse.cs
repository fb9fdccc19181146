/*
 * ScriptableObject carrying a response's now and t strings and an integer status.
 */
namespace TORVATRA.Game.Touken.API
{
using TORVATRA.Game.Touken.Common;
using UnityEngine;

    public class AbstractResponse : ScriptableObject
    {
        public string now;
        public string t;

        public int status;
    }
}
