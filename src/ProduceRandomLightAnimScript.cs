/*
 * Each time the object is enabled, all eight light objects are hidden and an endless cycle starts:
 * pick an index from 1 to 8, activate that light, wait 0.03 s, then pick again. Lights are only
 * ever switched on here, so a light stays active once shown until the next enable hides them all
 * again.
 */
using UnityEngine;
using System.Collections;

public class ProduceRandomLightAnimScript : MonoBehaviour {
	public GameObject LightAnim1;
	public GameObject LightAnim2;
	public GameObject LightAnim3;
	public GameObject LightAnim4;
	public GameObject LightAnim5;
	public GameObject LightAnim6;
	public GameObject LightAnim7;
	public GameObject LightAnim8;

	public int LightStartFlg;
	public GameObject RandomLightObj;

	void Start () {
	
	}

	void OnEnable(){
		LightAnim1.SetActive (false); 
		LightAnim2.SetActive (false); 
		LightAnim3.SetActive (false); 
		LightAnim4.SetActive (false); 
		LightAnim5.SetActive (false); 
		LightAnim6.SetActive (false); 
		LightAnim7.SetActive (false); 
		LightAnim8.SetActive (false); 
		FirstLightAnim ();
	}
	public void FirstLightAnim(){
		// Random.Range with int arguments excludes the upper bound, so (1, 9) yields 1 through 8,
		// one value per LightAnim field.
		LightStartFlg = Random.Range (1, 9);
		StartCoroutine ("LightAnimStart");
	}
	public IEnumerator LightAnimStart(){
		if (LightStartFlg == 1) {
			LightAnim1.SetActive (true); 
			yield return new WaitForSeconds(.03f);
		}
		if (LightStartFlg == 2) {
			LightAnim2.SetActive (true); 
			yield return new WaitForSeconds(.03f);
		}
		if (LightStartFlg == 3) {
			LightAnim3.SetActive (true); 
			yield return new WaitForSeconds(.03f);
		}
		if (LightStartFlg == 4) {
			LightAnim4.SetActive (true); 
			yield return new WaitForSeconds(.03f);
		}
		if (LightStartFlg == 5) {
			LightAnim5.SetActive (true); 
			yield return new WaitForSeconds(.03f);
		}
		if (LightStartFlg == 6) {
			LightAnim6.SetActive (true); 
			yield return new WaitForSeconds(.03f);
		}
		if (LightStartFlg == 7) {
			LightAnim7.SetActive (true); 
			yield return new WaitForSeconds(.03f);
		}
		if (LightStartFlg == 8) {
			LightAnim8.SetActive (true);
			yield return new WaitForSeconds(.03f);
		}
		// The cycle chains rather than loops, because each pass starts a fresh coroutine and then
		// ends, so the cycle runs until the object's coroutines are stopped.
		FirstLightAnim();
	}

	void Update () {
	
	}
}
