/*
 * Keeps an app clock: setting now stores a date together with Time.realtimeSinceStartup, and
 * reading now adds the real seconds passed since then. Example: set to 12:00:00 when
 * realtimeSinceStartup is 100, a read at 130.5 gives 12:00:30.5.
 */
using UnityEngine;
using System;

namespace TORVATRA.Game.Touken.Common
{
    public class ApptimeManager : SingletonMonoBehaviour<ApptimeManager>
    {
        /// <summary>
        ///   入力された日時にセットしたときのアプリケーションの起動からの経過時間（単位：秒）。
        /// </summary>
        public float _baseSystemTime;
        private DateTime _now;

        /// <summary>
        ///   セットされた日時にその後の経過時間を加えた現在日時。
        /// </summary>
        public DateTime now
        {
            get
            {
                double system_delta_Time = Time.realtimeSinceStartup - this._baseSystemTime;
                return this._now.AddSeconds(system_delta_Time);
            }
            set
            {
                this._now             = value;
                this._baseSystemTime = Time.realtimeSinceStartup;
            }
        }

        private void Awake()
        {
            // A second instance destroys only its own component; the one that is Instance survives
            // scene loads.
            if (this != ApptimeManager.Instance)
            {
                Destroy(this);
                return;
            }

            DontDestroyOnLoad(this.gameObject);
        }
    }
}
