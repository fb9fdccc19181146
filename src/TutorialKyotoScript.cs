/*
 * Steps a three-line navi tutorial. NextCheck sets the dialogue for steps 1 to 3. At step 4 it
 * hides the text, disables the next button, triggers the navi exit and destroys this object, and
 * every call plays a sound effect.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

public class TutorialKyotoScript : MonoBehaviour {

    public GameObject TextObj;
    public GameObject InText;

    public Text NaviText;

    public Animator TutorialNaviAnim;

    public int TutorialStateName = Animator.StringToHash("Base Layer.Tutorial_Navi_Out");

    public TypeScript TypeScriptObj;

    public Button NextBtnObj;

    public int CheckNaviFlg;

    public int NextCounter;

    public AudioClip SE;

    // Use this for initialization
    void Start () {
	
	}


    //共通処理
    //テキストにセリフを記入
    //ナビ表示
    //fade処理の開始
    public void NextCheck()
    {
        TypeScriptObj.OnDisable();
        NextCounter++;

        if (NextCounter == 1)
        {
            TypeScriptObj.Intext = "狭い町中では合戦場のように\n馬で駆け抜けることが\nできませんので注意してください";
        }
        if (NextCounter == 2)
        {
            TypeScriptObj.Intext = "また、今回はすべて夜戦となります\n隠蔽能力の高い刀剣は闇に乗じて\n遠戦を回避することができます！";
        }
        if (NextCounter == 3)
        {
            TypeScriptObj.Intext = "短刀や脇差を中心とした部隊編成や\n練結による強化が\n攻略のカギとなります！";
        }
        if (NextCounter == 4)
        {
            TextObj.SetActive(false);
            NextBtnObj.interactable = false;
            TutorialNaviAnim.SetBool("NaviOutFlg", true);

            // Destroy is deferred to the end of the frame, so the sound effect below still plays
            // on this final call.
            Destroy(this.gameObject);
        }

        SoundManager.Instance.PlaySE(SE);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
