/*
 * Every frame, Update polls the scene's Toggle controls and turns their state into show or hide
 * actions on a canvas, a sliding submenu and several popups. Most toggles act as one-shot buttons:
 * the handler sets them back to off, so one press acts once. The submenu toggle and the present
 * tab toggle are level-based instead, and SubMenuLoopFlg and PresentTabChangeFlg record the last
 * state acted on, so each transition runs only on the frame the toggle changes. The submenu slides
 * by iTween.ValueTo over 0.2 seconds between x = -412 and x = 0, with iTween calling the named
 * onupdate method on this GameObject for each tweened value.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The iTweenBack methods are public and keep their exact names because iTween finds them by the
/// strings passed as "onupdate", so renaming one silently stops the slide.
/// </summary>
public class HomeScriptManager : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
{

    /// <summary>
    /// UIのサブメニューボタン
    /// </summary>
    public Toggle SubMenuBtn;

    /// <summary>
	/// サブメニューの親座標
	/// </summary>
	public RectTransform SubMenuTransform;

    /// <summary>
    /// 画面にUIを表示しないボタン
    /// </summary>
    public Toggle AllViewBtn;

    /// <summary>
    /// 画面にUIを表示しないボタン解除
    /// 解除後Canvasが表示される
    /// </summary>
    public Toggle AllViewClearBtn;

    /// <summary>
    /// キャンバスコンポーネント
    /// </summary>
    public Canvas CameraSpaceCanvas;

    /// <summary>
    /// 受け取りリストボタンフラグ
    /// </summary>
    public bool SubMenuLoopFlg = true;

    /// <summary>
    /// 受取所のプレゼントポップアップオブジェクト
    /// </summary>
    public GameObject PresentPopUpContensObj;

    /// <summary>
    /// 受取所を開くボタン
    /// </summary>
    public Toggle PresentBtn;

    /// <summary>
    /// 受取所を閉じるボタン
    /// </summary>
    public Toggle PresentCloseBtn;

    /// <summary>
    /// リソースポップアップ外のボタン
    /// </summary>
	public Toggle PresentPopBackLayer;

    /// <summary>
    /// プレゼント一覧タブのオフオブジェクト
    /// </summary>
	public GameObject PresentTabGetBtnObj;

    /// <summary>
    /// プレゼント変更のタブフラグ
    /// </summary>
    public bool PresentTabChangeFlg = true;

    /// <summary>
    /// プレゼント受取所の一覧オブジェクト
    /// </summary>
    public GameObject PresentGetListObj;

    /// <summary>
    /// プレゼント固定リストオブジェクト
    /// </summary>
    public GameObject PresentFixListObj;

    /// <summary>
    /// プレゼント全て受取ボタンオブジェクト
    /// </summary>
    public GameObject PresentAllGetBtnObj;

    /// <summary>
    /// プレゼント受取タブのボタン
    /// </summary>
    public Toggle PresentTabGetBtn;

    /// <summary>
    /// プレゼント容量オーバーポップボタン
    /// </summary>
    public Toggle PresentOverPopBtn;

    /// <summary>
    /// プレゼント容量オーバーポップ
    /// </summary>
	public GameObject PresentOverPopContensObj;

    /// <summary>
    /// プレゼント容量オーバーポップを閉じるボタン
    /// </summary>
    public Toggle PresentOverPopCloseBtn;

    /// <summary>
    /// プレゼント容量オーバーポップ外のボタン
    /// </summary>
	public Toggle PresentOverBackLayer;

    /// <summary>
    /// 受取アクションボタン
    /// </summary>
    public Toggle PresentGetActionBtn;

    /// <summary>
    /// 受取アクションポップアップを閉じるボタン
    /// </summary>
    public GameObject PresentGetActionCloseBtnObj;

    /// <summary>
    /// 受取アクションポップアップ
    /// </summary>
	public GameObject PresentGetActionContensObj;

    /// <summary>
    /// 受取アクションポップアップを閉じるボタン
    /// </summary>
    public Toggle PresentGetActionCloseBtn;

    /// <summary>
    /// 受取アクションポップアップ外のボタン
    /// </summary>
    public Toggle PresentGetActionBackLayer;

    /// <summary>
    /// キャンペーンポップアップオブジェクト
    /// </summary>
    public GameObject CampaignPopObj;

    /// <summary>
    /// キャンペーンポップアップを閉じるボタン
    /// </summary>
    public Toggle CampaignPopCloseBtn;

    /// <summary>
    /// キャンペーンポップアップ外のボタン
    /// </summary>
    public Toggle CampaignPopBackLayer;


    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// サブメニューの表示非表示処理
    /// </summary>
    public void SubMenuObjClose()
    {
        //iTweenで値を変更する
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0,
            "to", -412,
            "time", 0.2f,
            "easetype", iTween.EaseType.linear,
            "onupdate", "iTweenBackSubMenuClose"
            ));
    }

    //iTweenの値の受取側-----
    /// <summary>
    /// サブメニュー上下位置保存
    /// </summary>
    /// <param name="value"></param>
    public void iTweenBackSubMenuClose(float value)
    {
        //リストビューのポジションから
        SubMenuTransform.anchoredPosition = new Vector3(value, 0, 0);

    }

    /// <summary>
    /// サブメニュー開く
    /// </summary>
    public void SubMenuObjOpen()
    {
        //iTweenで値を変更する
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", -412,
            "to", 0,
            "time", 0.2f,
            "easetype", iTween.EaseType.linear,
            "onupdate", "iTweenBackSubMenuOpen"
            ));
    }

    /// <summary>
    /// サブメニュー上下位置保存
    /// </summary>
    /// <param name="value"></param>
    public void iTweenBackSubMenuOpen(float value)
    {
        //リストビューのポジションから
        SubMenuTransform.anchoredPosition = new Vector3(value, 0, 0);
    }

    /// <summary>
    /// UIを消すクリアボタン
    /// </summary>
    public void AllViewClearFunction()
    {
        // Does the same as the AllViewClearBtn branch in Update but leaves that toggle untouched.
        CameraSpaceCanvas.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        /**********************************************/
        /*　サブメニューオブジェクト処理　　 　       */
        /**********************************************/

        if (SubMenuBtn.isOn)
        {
            // A true flag means the menu is treated as closed. The open tween starts on the first
            // frame the toggle is on; without the flag a new tween would start every frame while
            // it stays on.
            if (SubMenuLoopFlg == true)
            {
                // Starts at -412 whatever the current position is, so toggling during a running
                // close tween jumps the menu back to -412.
                SubMenuObjOpen();
                SubMenuLoopFlg = false;
            }
        }
        else
        {
            // Turning the toggle off after an open starts the close tween once and marks the menu
            // closed again. The flag starts true, so the menu is assumed to begin at the closed
            // position.
            if (SubMenuLoopFlg == false)
            {
                SubMenuObjClose();
                SubMenuLoopFlg = true;
            }
        }

        /**********************************************/
        /*　　　画面UIを消すボタン　　                 */
        /**********************************************/
        //クリアボタン
        if (AllViewBtn.isOn == true)
        {
            // Hides the whole canvas. Resetting the toggle makes the press one-shot.
            CameraSpaceCanvas.enabled = false;
            AllViewBtn.isOn = false;
        }

        //消したキャンバスをクリア
        if (AllViewClearBtn.isOn == true)
        {
            // This check runs after the hide check, so if both toggles are on in the same frame
            // the canvas ends up enabled.
            CameraSpaceCanvas.enabled = true;
            AllViewClearBtn.isOn = false;
        }

        /**********************************************/
        /*　　　受取所の合格処理　　                  */
        /**********************************************/
        //　受取所を開く処理
        if (PresentBtn.isOn == true)
        {

            // Opens the receiving popup and resets the button so the next press is detected again.
            PresentPopUpContensObj.SetActive(true);
            PresentBtn.isOn = false;
        }

        //　閉じるボタンの処理
        if ((PresentCloseBtn.isOn == true) || PresentPopBackLayer.isOn == true)
        {
            // Either the close button or the background layer closes the popup. Both are reset so
            // that neither stays on. Because this check comes after the open check, a close on the
            // same frame as an open wins.
            PresentPopUpContensObj.SetActive(false);
            PresentCloseBtn.isOn = false;
            PresentPopBackLayer.isOn = false;
        }

        //　受取タブのプレゼント処理

        if (PresentTabGetBtn.isOn == true)
        {
            //一回目だけ処理を行う
            if (PresentTabChangeFlg == true)
            {
                //固定リストのオブジェクトを非表示
                PresentFixListObj.SetActive(false);
                //リストのオブジェクトを表示
                PresentGetListObj.SetActive(true);

                //一回目だけ処理を行うフラグをおろす
                PresentTabChangeFlg = false;
                //全て受取のオブジェクトを表示
                PresentAllGetBtnObj.SetActive(true);
            }


        }
        else
        {
            // Runs once when the get tab is turned off after being on. It restores the fixed list,
            // hides the get list and hides the receive-all button. The flag starts true, so the
            // scene must begin with the fixed list as the visible one.
            if (PresentTabChangeFlg == false)
            {
                PresentFixListObj.SetActive(true);
                PresentGetListObj.SetActive(false);
                PresentTabChangeFlg = true;
                PresentAllGetBtnObj.SetActive(false);
            }
        }

        /**********************************************/
        /*　　　受取リストオーバーの処理　　           */
        /**********************************************/
        //プレゼント容量オーバーポップアップを開くボタン
        if (PresentOverPopBtn.isOn == true)
        {
            // Same one-shot pattern as the receiving popup: the button opens the overflow popup
            // and is reset.
            PresentOverPopContensObj.SetActive(true);
            PresentOverPopBtn.isOn = false;
        }

        //プレゼント容量オーバーポップアップを非表示にするボタン
        if ((PresentOverPopCloseBtn.isOn == true) || (PresentOverBackLayer.isOn == true))
        {
            // The close button or the back layer hides the overflow popup, and both are cleared.
            PresentOverPopContensObj.SetActive(false);
            PresentOverPopCloseBtn.isOn = false;
            PresentOverBackLayer.isOn = false;
        }

        /**********************************************/
        /*　プレゼント受取可能アイテムがありますの処理　*/
        /**********************************************/
        //プレゼント受取可能アイテムがありますポップアップを開くボタン
        if (PresentGetActionBtn.isOn == true)
        {
            // Opens the receivable-items popup with the one-shot pattern.
            PresentGetActionContensObj.SetActive(true);
            PresentGetActionBtn.isOn = false;
        }

        //プレゼント受取可能アイテムがありますポップアップを非表示にするボタン
        if ((PresentGetActionCloseBtn.isOn == true) || (PresentGetActionBackLayer.isOn == true))
        {
            // Closing clears both closing toggles, as with the other popups.
            PresentGetActionContensObj.SetActive(false);
            PresentGetActionCloseBtn.isOn = false;
            PresentGetActionBackLayer.isOn = false;
        }

        // This class only closes the campaign popup and has no open path for it.
        if ((CampaignPopCloseBtn.isOn == true) || (CampaignPopBackLayer.isOn == true))
        {
            CampaignPopObj.SetActive(false);
            CampaignPopCloseBtn.isOn = false;
            CampaignPopBackLayer.isOn = false;
        }
    }
}
