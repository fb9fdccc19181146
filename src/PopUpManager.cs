/*
 * Shows and hides a dialog panel with a message text and up to two buttons, laying the buttons out
 * by a layout key first. Visible looks the key up in btnPositionTbl, moves and shows or hides each
 * button, then turns the panel itself on or off; CloseBtn reuses it to hide the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

public class PopUpManager : TORVATRAMonoBehaviour
{
  public Text mainText;
  public Button yesBtn;
  public Button noBtn;
  public AudioClip clickSe;

  public object data;

  /// <summary>
  /// Maps each layout key to both buttons' local x, y and visibility: YES_ONLY centres the yes
  /// button at x 0 and hides the no button, and YES_NO places the buttons at -120 and 120.
  /// </summary>
  Dictionary<string, BtnPosition> btnPositionTbl = new Dictionary<string, BtnPosition> () {
    { "YES_ONLY", new BtnPosition () { yes = new BtnProperty () { name = "yesBtn", x = 0, y = -98, visible = true }, no = new BtnProperty () { name = "noBtn", x = 120, y = -98, visible = false } } },
    { "YES_NO", new BtnPosition () { yes = new BtnProperty () { name = "yesBtn", x = -120, y = -98, visible = true }, no = new BtnProperty () { name = "noBtn", x = 120, y = -98, visible = true } } },
    { "NO_ONLY", new BtnPosition () { yes = new BtnProperty () { name = "yesBtn", x = -120, y = -98, visible = false }, no = new BtnProperty () { name = "noBtn", x = 0, y = -98, visible = true } } },
  };

  public void SetMainText (string text)
  {
    this.mainText.text = text;
  }

  public void ClickSE ()
  {
    if (this.clickSe != null) {
      SoundManager.Instance.PlaySE (this.clickSe);
    }
  }

  public void CloseBtn ()
  {
    Visible (false);
  }
  public void YesBtn ()
  {
  }

  /// <summary>
  /// An unknown type throws KeyNotFoundException from the first lookup, before anything changes.
  /// The layout is applied even when value is false, so CloseBtn leaves both buttons in the YES_NO
  /// layout.
  /// </summary>
  public void Visible (bool value, string type = "YES_NO")
  {
    var yesProp = btnPositionTbl[type].yes;
    var noProp = btnPositionTbl[type].no;
    GameObject yesObj = this.yesBtn.transform.gameObject;
    GameObject noObj = this.noBtn.transform.gameObject;
    yesObj.transform.localPosition = new Vector3 () { x = yesProp.x, y = yesProp.y };
    yesObj.SetActive (yesProp.visible);
    noObj.transform.localPosition = new Vector3 () { x = noProp.x, y = noProp.y };
    noObj.SetActive (noProp.visible);
    gameObject.SetActive (value);
  }

  // Use this for initialization
  void Start ()
  {
  }

  // Update is called once per frame
  void Update ()
  {
  }

  private class BtnPosition
  {
    public BtnProperty yes { get; set; }

    public BtnProperty no { get; set; }
  }

  private class BtnProperty
  {
    public string name { get; set; }

    public float x { get; set; }

    public float y { get; set; }

    public bool visible { get; set; }
  }
}
