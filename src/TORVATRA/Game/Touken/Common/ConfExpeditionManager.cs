/*
 * Singleton holding the ExpeditionData asset; from Start onward its game object survives scene
 * loads.
 */
using UnityEngine;
using TORVATRA.Game.Touken.API;

namespace TORVATRA.Game.Touken.Common
{
    public class ConfExpeditionManager : SingletonMonoBehaviour<ConfExpeditionManager>
    {
        public ExpeditionData ExpeditionData;

        public void Start()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
