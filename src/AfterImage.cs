/*
 * Each frame spawns a copy of CretateParticle under CreateObj at the boss icon's anchored position
 * and destroys it after 0.5 s, so about 30 copies exist at once at 60 fps.
 */
using UnityEngine;

public class AfterImage : MonoBehaviour {
	public GameObject CretateParticle;
	public GameObject ParticleObj;
	public RectTransform BossIconRect;
	public RectTransform CreateObj;
	// Update is called once per frame
	void Update () {
		ParticleObj = Instantiate(CretateParticle, BossIconRect.anchoredPosition, Quaternion.identity)as GameObject;
		ParticleObj.transform.SetParent(CreateObj.transform, false);
		ParticleObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		Destroy(ParticleObj, 0.5f);
	}
}
