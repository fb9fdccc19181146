/*
 * A world button hands its WorldId to the shared WorldManager. Register calls Manager.Selected at
 * once, waits waitingTime seconds, then starts the manager's registration coroutine.
 */
using TORVATRA.Game.Touken.Common;
using System.Collections;
using UnityEngine;

namespace TORVATRA.Game.Touken.World
{
    /// <summary>
    /// ワールド毎設定する
    /// </summary>
    public class World : TORVATRAMonoBehaviour
    {
        private const float waitingTime = 2f;
        /// <summary>
        /// 各ワールドの識別番号
        /// </summary>
        public string WorldId;

        /// <summary>
        /// 参加人数のゲージ
        /// </summary>
        public GameObject Gauge;

        /// <summary>
        /// ワールドマネージャ
        /// </summary>
        public WorldManager Manager;

        /// <summary>
        /// 入口
        /// </summary>
        public void Register()
        {
            // The wait runs as a coroutine on this button, so deactivating its GameObject before
            // the delay ends would stop it.
            this.StartCoroutine(RegisterEnumerator());
        }

        /// <summary>
        /// ワールド選択準備開始
        /// </summary>
        /// <returns></returns>
        IEnumerator RegisterEnumerator()
        {
            Manager.Selected();

            yield return new WaitForSeconds(waitingTime);

            // The coroutine is started on Manager, so registration keeps running even if this
            // button is destroyed or disabled.
            Manager.StartCoroutine(Manager.Register(WorldId));
        }
    }
}
