/*
 * Turns an API JSON reply into a status code, switching to the Error scene when the reply is null
 * or its status is not "0".
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Error
{
    public class ErrorCheck : TORVATRAMonoBehaviour
    {
        public static int ErrorStatusCheck(LitJson.JsonData json)
        {
            if (json == null)
            {
                SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("Error", true);
                return 2;
            }

            if (json.Contains("status"))
            {
                // Compared as text, so "00" loads the Error scene yet still returns 0.
                if (json["status"].ToString() != 0.ToString())
                    SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("Error", true);

                return int.Parse(json["status"].ToString());
            }
            // A reply without a status counts as success.
            return 0;
        }
    }
}
