/*
 * Runs a short narrated expedition tutorial. Each NextCheck call raises NextCounter: steps 1 to 3
 * type a line through TypeScriptObj, and step 4 ends the tutorial and removes this object.
 */
using UnityEngine;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;
using LitJson;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Conf;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Tutorial;

public class TutorialExpeditionScript : MonoBehaviour {

    public GameObject TextObj;
    public GameObject InText;

    public Text NaviText;
    public Animator TutorialNaviAnim;

    public TypeScript TypeScriptObj;
    public Button NextBtnObj;

    public int CheckNaviFlg = 0;

    public int NextCounter = 0;

    public AudioClip SE;

    // Use this for initialization
    void Start () {
	}

    //================
    //以下ボタンの次回処理
    //================
    public void NextCheck()
    {
        TypeScriptObj.OnDisable();
        NextCounter++;

        if (NextCounter == 1)
        {
            TypeScriptObj.Intext = "遠征画面では2部隊目以降を\n長時間の遠征に派遣することができます";
        }

        if (NextCounter == 2)
        {
            TypeScriptObj.Intext = "長時間の遠征を行うことで\n資源やアイテムなどを\n獲得することができます";
        }

        if (NextCounter == 3)
        {
            TypeScriptObj.Intext = "遠征に成功することで\n新しい遠征場所が解放されるので\n積極的に遠征しましょう";
        }

        // Hides the object first, then tells the TutorialExpeditionManager on the same GameObject
        // that the tutorial has ended. Destroy takes effect at the end of the frame, so the sound
        // below still plays at step 4.
        if (NextCounter == 4)
        {
            //遠征チュートリアルの終了
            this.gameObject.SetActive(false);
            this.gameObject.GetComponent<TutorialExpeditionManager>().TutorialEnd();
            Destroy(this.gameObject);
        }

        // Plays on every call, including the one that ends the tutorial.
        SoundManager.Instance.PlaySE(SE);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
