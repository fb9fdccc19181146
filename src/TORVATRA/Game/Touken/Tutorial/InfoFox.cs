/*
 * Disables the back key while this fox exists and restores the saved setting on destroy or
 * LeaveFox. LeaveFox hands control to the quest map first, then to the quest result manager.
 * Failing both, it sets the nextState bool on the animator.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap;
using TORVATRA.Game.Touken.QuestResult;

namespace TORVATRA.Game.Touken.Tutorial {
	public class InfoFox : TORVATRAMonoBehaviour {

		public GameObject FoxNavi;
		public GameObject QuestMapObj;
		public GameObject QuestResultObj;
		public Animator animator;
		public string nextState;
		/// <summary>
		/// Holds the back-key state from before Start. Both OnDestroy and LeaveFox write it back.
		/// </summary>
		private bool _tempBackKeyEnable = true;

		void Start(){
			_tempBackKeyEnable = SceneManager.Instance.BackKeyControl.IsEnable;
			SceneManager.Instance.BackKeyControl.IsEnable = false;
		}

		void OnDestroy(){
			SceneManager.Instance.BackKeyControl.IsEnable = _tempBackKeyEnable;
		}

		public void LeaveFox (){
			SceneManager.Instance.BackKeyControl.IsEnable = _tempBackKeyEnable;
			if(QuestMapObj != null){
				QuestMapObj.GetComponent<QuestMapScript> ().FinishFoxAction ();
			} else if(QuestResultObj != null){
				// If QuestResultObj lacks the manager, control falls back to the animator, as it
				// does with no map or result object.
				var script = QuestResultObj.GetComponent<QuestResultScriptManager>();
				if(script != null){
					script.FinishFoxAction ();
				} else if(animator != null){
					animator.SetBool( nextState , true );
				}
			} else if(animator != null){
				animator.SetBool( nextState , true );
			}
		}
	}
}
