/*
 * Steps a short practice-screen tutorial with no animation wait. NextCheck sets the dialogue for
 * steps 1 to 3 and deactivates this object at step 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPracticeScript : MonoBehaviour {

    public GameObject TextObj;
    public GameObject InText;

    public Text NaviText;

    public Animator TutorialNaviAnim;

    public TypeScript TypeScriptObj;

    public Button NextBtnObj;

    public int CheckNaviFlg;

    public int NextCounter;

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
            TypeScriptObj.Intext = "演練画面では他のプレイヤーの部隊と模擬戦を行い刀剣の経験値を獲得できます";
        }
        if (NextCounter == 2)
        {
            TypeScriptObj.Intext = "模擬戦中に傷ついた刀剣は模擬戦終了後に回復しますので演練を毎日行う事をオススメしますよ";
        }
        if (NextCounter == 3)
        {
            TypeScriptObj.Intext = "そうそう模擬戦は毎日3時と15時に対戦相手が更新されます";
        }
        if (NextCounter == 4)
        {
            // The navi vanishes at once here, unlike the tutorials that hide it only after the
            // exit animation has played.
            this.gameObject.SetActive(false);

        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
