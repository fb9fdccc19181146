/*
 * Passes production start and finish presses on to TutorialProduceScript. Each frame, it shows
 * ProduceFixBtn exactly while SuccessTextObj is active in the hierarchy.
 */
using UnityEngine;
using TORVATRA.Game.Touken;
using LitJson;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Conf;

public class TutorialProduceDebugScript : MonoBehaviour {
    public GameObject ProduceAnimObj;
    public GameObject SuccessTextObj;
    public GameObject ProduceFixBtn;

    public TutorialProduceScript ProduceScript;


    // Use this for initialization
    void Start () {
	
	}

    //================
    //以下デバッグ用
    //================
    public void ProduceFix()
    {
        ProduceScript.ProduceFixCheck();

        // Hidden here, but Update shows the button again on the next frame if SuccessTextObj is
        // still active.
        ProduceFixBtn.SetActive(false);
        ProduceAnimObj.SetActive(false);
    }

    public void ProduceStart()
    {
        // The animation object is shown before TutorialProduceScript is notified.
        ProduceAnimObj.SetActive(true);
        ProduceScript.ProduceStartCheck();
    }

    void Update()
    {
        if(SuccessTextObj.activeInHierarchy)
        {
            ProduceFixBtn.SetActive(true);
        }
        else
        {
            ProduceFixBtn.SetActive(false);
        }
    }
}
