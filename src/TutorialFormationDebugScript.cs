/*
 * Passes formation-screen presses on to TutorialFormationScript and shows or hides the related
 * panels around each call. Two methods slide EqDetailObjRect horizontally between x -305 and
 * 117.55 over 0.25 seconds with iTween, which calls back into this object by method name.
 */
using UnityEngine;
using TORVATRA.Game.Touken;
using LitJson;
using System.Linq;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Conf;

public class TutorialFormationDebugScript : MonoBehaviour {

    public GameObject ToukenSelectContentObj;
    public GameObject ToukenPopObj;
    public GameObject ToukenPopFixObj;
    public GameObject EqSelectObj;
    public RectTransform EqDetailObjRect;
    public TutorialFormationScript FormationScript;

    // Use this for initialization
    void Start () {
	
	}

    //================
    //以下デバッグ用
    //================
    public void EqDetailFix()
    {
        FormationScript.EqSelectFixCheck();

        // iTween calls the onupdate method with each interpolated value and, at the end, the
        // oncomplete method, both by name on this GameObject. Renaming either method stops the
        // slide or its callback without a compile error.
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", -305,
                "to", 117.55f,
                "time", 0.25f,
                "oncomplete", "FormationFix",
                "oncompleteparams", "Complete",
                "oncompletetarget", gameObject,
                "onupdate", "ItweenBackEqContentOut"
            )
        );
    }

    void ItweenBackEqContentOut(float value)
    {
        // Only x follows the tween. y stays at 93.875 and z at 0.
        EqDetailObjRect.anchoredPosition = new Vector3(value, 93.875f, 0f);
    }

    /// <summary>
    /// Completion target of the slide-in. It is empty, so nothing follows the slide.
    /// </summary>
    void FormationFix()
    {
    }

    public void EqBoxSelect()
    {
        FormationScript.EqBoxLayerOutCheck();

        // Reverse slide. FormationScript is told the detail layer is in only when the panel
        // reaches -305, through EqDetailLayerIn.
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 117.55f,
                "to", -305,
                "time", 0.25f,
                "oncomplete", "EqDetailLayerIn",
                "oncompleteparams", "Complete",
                "oncompletetarget", gameObject,
                "onupdate", "ItweenBackEqContentIn"
            )
        );
    }

    void ItweenBackEqContentIn(float value)
    {
        EqDetailObjRect.anchoredPosition = new Vector3(value, 93.875f, 0f);
    }

    void EqDetailLayerIn()
    {
        FormationScript.EqDetailSelectCheck();
    }

    public void EqSelectIn()
    {
        ToukenPopObj.SetActive(false);
        // The panels are switched before FormationScript is notified.
        EqSelectObj.SetActive(true);

        FormationScript.PopEqSelectCheck();
    }

    public void ToukenSelectFix()
    {
        ToukenSelectContentObj.SetActive(false);
        ToukenPopFixObj.SetActive(false);

        FormationScript.ToukenSelectFixCheck();
    }

    public void ConfirmationPop()
    {
        ToukenPopFixObj.SetActive(true);

        FormationScript.ConfirmationPopCheck();
    }

    public void ToukenSelectBoxIn()
    {
        ToukenSelectContentObj.SetActive(true);
        ToukenPopObj.SetActive(false);

        // Both notifications are sent in this order on the same press.
        FormationScript.ToukenPopChangeSelectCheck();
        FormationScript.ToukenSelectFocusCheck();
    }

    public void ToukenPopIn()
    {
        ToukenPopObj.SetActive(true);
        FormationScript.ToukenSelectBoxCheck();
    }

    // Update is called once per frame
    void Update () {
	
	}
}
