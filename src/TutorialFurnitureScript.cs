/*
 * Steps a short furniture-screen tutorial. Each NextCheck call advances NextCounter and sets the
 * dialogue for steps 1 to 3. Step 4 starts the navi exit animation, and every call plays a sound
 * effect.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

public class TutorialFurnitureScript : MonoBehaviour {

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
            TypeScriptObj.Intext = "景趣画面では\n本丸の模様替えを行うことができます";
        }
        if (NextCounter == 2)
        {
            TypeScriptObj.Intext = "任務やレベルアップで得る\n小判を消費することで\n新しい家具を購入することもできます";
        }
        if (NextCounter == 3)
        {
            TypeScriptObj.Intext = "是非\nお気に入りのコーディネートを\n見つけてください";
        }
        if (NextCounter == 4)
        {
            // Only TextObj is hidden here; InText stays active, and nothing waits for the
            // animation or deactivates this object.
            TextObj.SetActive(false);
            NextBtnObj.interactable = false;
            TutorialNaviAnim.SetBool("NaviOutFlg", true);
        }

        // This runs on every call, including calls past step 4 that otherwise do nothing.
        SoundManager.Instance.PlaySE(SE);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
