/*
 * ScriptableObject with the same now, t and status fields as AbstractResponse.
 */
namespace TORVATRA.Game.Touken.Common
{
    using TORVATRA.Game.Touken.Common;
    using UnityEngine;

    public class APIParent : ScriptableObject 
    {
        public string now;
        public string t;
        public int status;
    }
}
