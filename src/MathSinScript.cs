/*
 * Animates a shader hole that sweeps a figure-eight path over the screen and then grows or shrinks
 * it, depending on ScoutScuccessFlag. SetCanCalculateFlagOn starts a run. Update shrinks the
 * path's swing toward zero at an accelerating rate. Once PosCount drops below zero, it fires the
 * matching Animator trigger on ScriptObj. It then ends the run by resetting and deactivating this
 * object.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

public class MathSinScript : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
{
    public bool CanCalculateFlag;
    private double PosX;
    private double PosY;
    private double PossX;
    private double PossY = -200;
    public UnityEngine.UI.Image ShaderObj;
    public Camera ScreenCamera;
    private double PosCount = 50;
    private double AccPos = 0.2F;
    private double Count;
    private float SizeOfHole;
    public bool ScoutScuccessFlag;
    public GameObject ScriptObj;

    void Awake()
    {
        // Gives this Image its own copy of the material, so the SetFloat and SetVector calls below
        // don't change other users of the shared material.
        ShaderObj.material = Instantiate(ShaderObj.material);
    }

    void OnEnable()
    {
        ResetProperties();
    }

    public void ResetProperties()
    {
        // Turns off vSync. CalValue in Update scales every step by frame time, so the run keeps
        // the same speed at any frame rate.
        QualitySettings.vSyncCount = 0;
        PossX = 0;
        PossY = 0;
        PosCount = 50;
        AccPos = 0.2F;
        SizeOfHole = 0.0F;
        Count = 0;
        ShaderObj.material.SetFloat("_BlurThick", 0.0F);
        ShaderObj.material.SetFloat("_HoleSize", 0.0F);
        ShaderObj.material.SetVector("_HolePos", new Vector4(0.0F, 0.0F, 0.0F));
    }

    public void SetCanCalculateFlagOn()
    {
        ResetProperties();
        CanCalculateFlag = true;

    }

    // Update is called once per frame
    void Update()
            {

                if (CanCalculateFlag == true)
                {
                    // At PosCount 50 the horizontal swing is 260*3*50/150 = 260 units and the
                    // vertical swing is 200*50/150 ≈ 66.7. Sin(Count) with Sin(2*Count) traces a
                    // figure-eight.
                    PosX = PossX + UnityEngine.Mathf.Sin((float)Count) * 260 * 3 * PosCount / 150;
                    PosY = PossY + Mathf.Sin((float)Count * 2F) * 200 * PosCount / 150;
                    PosY *= -1;
                    ShaderObj.material.SetFloat("_HoleSize", SizeOfHole);
                    // The shader takes the hole position in viewport coordinates (0 to 1), so the
                    // world point goes through ScreenCamera first.
                    Vector3 ViewerPos = ScreenCamera.WorldToViewportPoint(new Vector3((float)PosX, (float)PosY, 0.0F));
                    Vector4 ViewerVector = new Vector4(ViewerPos.x, ViewerPos.y, 0);
                    ShaderObj.material.SetVector("_HolePos", ViewerVector);

                    // Steps are scaled so that one frame at about 30 fps counts as roughly 1.
                    float CalValue = Time.deltaTime * 29.6718120F;

                    // Starting from PosCount 50 and AccPos 0.2, PosCount goes negative after about
                    // 91 units of CalValue, about 3 seconds. Count reaches its 6.25 cap just
                    // before then.
                    if (PosCount < 0)
                    {
                        if (ScoutScuccessFlag == true)
                        {
                            // The trigger is set again on every frame until the hole passes 1.
                            ScriptObj.gameObject.GetComponent<Animator>().SetTrigger("ScoutSuccess");
                            SizeOfHole += 0.03F * CalValue;
                            if (SizeOfHole > 1.0F)
                            {
                                ResetProperties();
                                this.gameObject.SetActive(false);
                                CanCalculateFlag = false;
                            }
                        }
                        else
                        {
                            ScriptObj.gameObject.GetComponent<Animator>().SetTrigger("ScoutFailed");
                            SizeOfHole -= 0.01F * CalValue;
                            if (SizeOfHole < 0F)
                            {
                                ResetProperties();
                                this.gameObject.SetActive(false);
                                CanCalculateFlag = false;
                            }
                        }
                    }
                    else
                    {
                        Count += 0.07F * CalValue;
                        SizeOfHole += 0.01F * CalValue;
                        // Caps Count just under 2π, so the figure-eight is traced at most once.
                        if (Count > 6.25F)
                        {
                            Count = 6.25F;
                        }
                        if (SizeOfHole > 0.1F)
                        {
                            SizeOfHole = 0.1F;
                        }
                        // AccPos grows on every step, so PosCount falls faster and faster.
                        PosCount -= AccPos * CalValue;
                        AccPos += 0.0077 * CalValue;
                    }
                }
            }
}
