/*
 * Shows a frames-per-second readout. Start clones textObj under textObjPos and takes its Text, and
 * Update recreates it if it was destroyed, counts frames and refreshes the text once a second of
 * real time has passed.
 */
using UnityEngine;
using UnityEngine.UI;


public class BootDebuger : MonoBehaviour{

    //FPS表示
    int frameCount;
    float prevTime;

    public Text rateText;

    public Slider LoadSlider;
    public Image LoadSliderFill;

    public Text progressText;


 
    // AssetBundle, API読み込みのそれぞれ優先する場合
    public Color bundleColor;
    public Color apiColor;

    //FPS表示
    public GameObject textObj;
    public GameObject textObjPos;



    // Use this for initialization
    void Start () {


        //FPS表示
        frameCount = 0;
        prevTime = 0.0f;

        GameObject frame = Instantiate(textObj) as GameObject;
        frame.transform.SetParent(textObjPos.transform, false);

        rateText = frame.GetComponent<Text>();


    }
    
    // Update is called once per frame
    void Update () {
        //FPS計算
        if(rateText == null){
            GameObject frame = Instantiate(textObj) as GameObject;
            frame.transform.SetParent(textObjPos.transform, false);

            rateText = frame.GetComponent<Text>();
        }

        frameCount++;
        float time = Time.realtimeSinceStartup - prevTime;

        // For example, 62 frames over 1.02 s shows 60fps, truncated; the first reading measures
        // from startup because prevTime starts at 0.
        if (time >= 1.0f){
            rateText.text = string.Format("{0}fps", (int)(frameCount / time));   //秒間カウントをフレーム数に
            frameCount = 0;
            prevTime = Time.realtimeSinceStartup;
        }
    }

}
