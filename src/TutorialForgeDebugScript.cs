/*
 * Passes tutorial button presses on to TutorialForgeScript. In Update, it waits for parts of the
 * forge screen to appear before advancing the tutorial. ForgeAnimFlg and ADVFixFlg are one-shot
 * requests: the button methods set them, and Update clears each once it has acted on it.
 */
using UnityEngine;
using TORVATRA.Game.Touken;
using LitJson;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Conf;

public class TutorialForgeDebugScript : MonoBehaviour {

    public TutorialForgeScript ForgeScript;

    public GameObject ForgeTopObj;
    public GameObject HelpBtnObj;
    public GameObject HelpAnimObj;

    public bool ForgeAnimFlg;
    public bool ADVFixFlg;

    // Use this for initialization
    void Start () {
    }



    //===========
    //デバッグ用
    //===========
    public void UseHelpCheck()
    {
        ADVFixFlg = true;

        ForgeScript.UseHelpCheck();
    }

    public void HelpPopCheck()
    {
        ForgeScript.HelpPopCheck();
    }

    public void StartSelectCheck()
    {
        ForgeAnimFlg = true;

        ForgeScript.ForgeStartBtnCheck();
    }

    public void BoxSelectCheck()
    {
        ForgeScript.SelectBoxCheck();
    }



    // Update is called once per frame
    void Update()
    {
        // Acts once after the start button: when ForgeTopObj becomes active, resumes the tutorial
        // at step 12 and shows the help button.
        if(ForgeAnimFlg && ForgeTopObj.activeInHierarchy)
        {
            ForgeScript.ForgeStatusBackCheck();

            HelpBtnObj.SetActive(true);

            ForgeAnimFlg = false;
        }

        // Acts once after the help has been used: when HelpAnimObj is active, resumes the tutorial
        // at step 17.
        if (ADVFixFlg && HelpAnimObj.activeInHierarchy)
        {
            ADVFixFlg = false;

            ForgeScript.ForgeCompleteCheck();

        }
    }
}
