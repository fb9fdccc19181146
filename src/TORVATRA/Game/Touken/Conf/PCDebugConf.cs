/*
 * Empty singleton component; every member it has comes from SingletonMonoBehaviour.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Conf
{
    public class PCDebugConf : SingletonMonoBehaviour<PCDebugConf>
    {

    }
}
