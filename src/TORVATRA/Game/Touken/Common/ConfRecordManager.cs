/*
 * Keeps one RecordData reference alive across scene loads, so the profile that RecordManager
 * stores stays readable afterwards.
 */
using UnityEngine;
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Util;

namespace TORVATRA.Game.Touken.Common{
	public class ConfRecordManager : SingletonMonoBehaviour<ConfRecordManager>{
		public RecordData RecordData;

		public void Awake(){
            DontDestroyOnLoad(gameObject);
        }
	}
}
