/*
 * Passes repair-screen presses on to TutorialRepairScript and shows or hides the matching UI
 * pieces around each call: the help popup, the selection list, the start toggle and the help
 * button.
 */
using UnityEngine;
using TORVATRA.Game.Touken;
using LitJson;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Conf;
using UnityEngine.UI;

public class TutorialRepairDebugScript : MonoBehaviour {
    public GameObject SelectToukenListObj;
    public TutorialRepairScript RepairScript;
    public Toggle RepairStartBtn;
    public GameObject HelpBtn;
    public GameObject HelpPopObj;
    public Toggle UsePopBtn;


    // Use this for initialization
    void Start () {
	
	}

    //================
    //以下デバッグ用
    //================
    public void UseHelp()
    {
        RepairScript.UseHelpCheck();

        HelpPopObj.SetActive(false);
    }

    public void UseHelpPopOpen()
    {
        RepairScript.HelpPopUpCheck();

        HelpPopObj.SetActive(true);
    }

    public void StatusBackCheck()
    {
        // Notifies the repair tutorial before hiding the list and showing the help button.
        RepairScript.ReairStatusBackCheck();

        SelectToukenListObj.SetActive(false);
        HelpBtn.SetActive(true);
    }

    public void RepairBtnActiveCheck()
    {
        // The start toggle becomes usable only once a selection press reaches this method.
        RepairStartBtn.interactable = true;

        RepairScript.ToukenSelectCheck();
    }

    public void DebugBoxSelectCheck()
    {
        RepairScript.RepairBoxSelectCheck();
        SelectToukenListObj.SetActive(true);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
