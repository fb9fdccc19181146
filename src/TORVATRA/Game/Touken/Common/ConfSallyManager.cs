/*
 * Persistent singleton that carries SallyData across scene loads, so values set before a scene
 * change can still be read in the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Common;
using LitJson;
using TORVATRA.Game.Touken.Quest;

namespace TORVATRA.Game.Touken.Common
{
    /**
    * @file ConfSallyManager.cs
    * @brief 出陣からのマップ遷移用データの受け渡し
    */
    public class ConfSallyManager : SingletonMonoBehaviour<ConfSallyManager>
    {
        public SallyData SallyData;

        /**
        * @brief 初期化処理
        * @param 
        * @return 
        */
        public void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
