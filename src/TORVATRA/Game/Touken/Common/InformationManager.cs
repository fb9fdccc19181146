/*
 * Keeps a single InformationManager across scene loads. Awake destroys any extra component that is
 * not Instance and marks the kept one DontDestroyOnLoad, and its public lists act as shared state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Common {
	public class InformationManager : SingletonMonoBehaviour<InformationManager> {

		public List<Dictionary<string, string>> news;
		public List<int> leave;
		public List<Dictionary<string, int>> back;
		public GameObject EventModal;
		
		
		/// <summary>
		/// Awake this instance.
		/// singleton化
		/// </summary>
		public void Awake()
		{
			if (this != Instance)
			{
				Destroy(this);
				return;
			}
			DontDestroyOnLoad(this);
		}



	}	
}
