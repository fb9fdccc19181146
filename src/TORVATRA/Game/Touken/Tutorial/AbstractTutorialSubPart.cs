using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Tutorial
{
	//Actually, a separate Mono is attached for each tutorial scene.
	public class AbstractTutorialSubPart: TORVATRAMonoBehaviour{
	
		//If you have to change it for each scene, please do it for each Sub.
		
		//Level-based tutorial in separate scene
		public GameObject NaviObj;
		public GameObject TextObj;
		public GameObject SceneChangeObj;
		public TypeScript TypeScriptObj;
		public Button NextBtn;
		
		//Set when an Assets is added.
		//Animator name to refer to.
		//Class attached to TutorialPrefab's existing Animator component
		public Animator TutorialNaviAnim;
		public Animator SceneChangeAnim;
		//TutorialBase's text section
		public RectTransform NaviTextContentRect;
		public RectTransform NaviTextScaleRect;
		public RectTransform NaviNextArrowPosRect;
		public RectTransform NaviRect;
		
		//You have several tasks you need to execute per tutorial
		//Hide list if empty
		public List<string> texts;
		
		/// <summary>
		/// Hash of the full state path; EndAction compares it against the current state's nameHash
		/// on layer 0.
		/// </summary>
		public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");
		
		//Regardless of the type of tutorial, if it appears in the sub of the tutorial that was originally written separately. initiation.
		public void initialize(){
		}
		
		//Scene change and clear at the end of tutorial
		public void clear()
		{}
		
		
		
		//Process that is individually at the beginning of tutorial
		public virtual void tutorialStart()
		{}
		
		//Processing at the end of the tutorial. Because all tutorials end with one exit processing. ..
		public virtual void end()
		{}
		

		
		#region FROM FOGESTMOVETUTORIAL.CS
		
		//Enter the next before one tutorial.
		
		//Function group of tutorial level
		
		//Navi disappears from the display
		public void NaviFadeOutFunction()
		{
			
			// The text is hidden and the button blocked before the fade so the player cannot
			// advance mid-fade.
			TextObj.SetActive(false);
			NextBtn.interactable = false;
			StartCoroutine(NaviFadeOut());
		}
		
		private IEnumerator NaviFadeOut()
		{
			
			CanvasGroup canvasGr = NaviObj.GetComponent<CanvasGroup>();
			// Steps of 0.02 take about 50 iterations; each wait lasts at least one frame, so the
			// fade spans about 50 frames or more.
			while(canvasGr.alpha > 0)
			{
				canvasGr.alpha -= 0.02f;
				yield return new WaitForSeconds(0.01f);
			}
			NaviFadeComplete ();
			
			yield return null;
		}
		
		//Navi appears on the display
		public void NaviFadeInFunction()
		{
			
			TextObj.SetActive(true);
			NextBtn.interactable = true;
			StartCoroutine(NaviFadeIn());
		}
		
		private IEnumerator NaviFadeIn()
		{
			
			CanvasGroup canvasGr = NaviObj.GetComponent<CanvasGroup>();
			while(canvasGr.alpha < 1)
			{
				canvasGr.alpha += 0.02f;;
				yield return new WaitForSeconds(0.01f);
			}
			NaviFadeComplete ();
			
			yield return null;
		}
		
		//Rotate Navigator text
		public void NaviTextRotateFunction()
		{
			// The negative x scale mirrors the text box, and the second flip on the inner rect
			// turns the text back to read normally.
			NaviTextContentRect.anchoredPosition = new Vector2(-54.6f, -67);
			NaviTextContentRect.localScale = new Vector3(-1, 1, 1);
			NaviTextScaleRect.localScale = new Vector3(-1, 1, 1);
			NaviNextArrowPosRect.anchoredPosition = new Vector2(-300, 41.54f);
		}
		
		//Check the end timing of the Animator Clip and call the NaviFadeComplete() function
		public void EndCoroutineCheck()
		{
			// Started by name so it can be stopped by name; each call schedules a new check for
			// the next frame.
			StartCoroutine("EndAction");
		}
		
	
		//Detect when Animation ends and call NaviFadeComplete ()
		public IEnumerator EndAction()
		{
			
			AnimatorStateInfo TutorialAnim = TutorialNaviAnim.GetCurrentAnimatorStateInfo(0);
			
			//Check the state name to see if Fade is done First, if it matches the State name written in the Tutorial Animator Controller
			if ( TutorialAnim.nameHash == TutorialStateName)
			{			
				// A normalizedTime above 1 means the state has played past its first full cycle.
				if(TutorialAnim.normalizedTime > 1.0f)//If the normalized time of this Animator clip is a value greater than 1, it is in the Loop state.
				{
					//Trigger processing end at the state it was asked for
					NaviFadeComplete();
					yield break;
				}
				
				else
				{
					//If it is 1 or less, it still means it is in the Fade state.
					yield return null;
					//The animation will end after this, so we are checking the end time.
					EndCoroutineCheck();
				}
			}
			//No processing is performed until Animation is changed to the State specified by Fade.
			//Wait here until specified animation is reached
			else
			{
				yield return null;
				EndCoroutineCheck();
			}
			
		}
		
		//Calling this function must describe the next processing at the time of invoking.
		public virtual void NaviFadeComplete()
		{}
		
		//Subsequent text is acquired by the function of each tutorial sub by calling this function.
		public string GetText() {
			// An empty list returns an empty string rather than throwing.
			if( texts.Count == 0)
			{ 
				return string.Empty; 
			}
			string s = texts[0];
			// Remove takes the first equal string, which is index 0, so the texts are handed out
			// in list order.
			texts.Remove( s );
			return s;
		}
		
		#endregion
	}
}
