/*
 * Reads LitJson nodes. toInt parses a node's text as an int, and isExistsMember returns true on
 * the first member it enumerates and false for an empty object.
 */
using LitJson;
using System.Collections.Specialized;

namespace TORVATRA.Game.Touken.Util
{
    public class JsonUtil
    {
        public static int toInt(JsonData v) { return int.Parse(v.ToString()); }

        public static bool isExistsMember(JsonData leave)
        {
            foreach (var value in (IOrderedDictionary)leave)
            {
                return true;
            }
            return false;
        }
    }
}
