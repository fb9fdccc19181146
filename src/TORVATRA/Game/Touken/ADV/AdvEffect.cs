/*
 * Drives the visual side of an adventure-style scenario on a Unity UI canvas. It spawns the left,
 * right and center character images, slides their holder canvases and fades their alpha, fades the
 * message panel, plays a cut-in, builds the item-acquisition and duty-panel effects, and fades the
 * screen to black before ending. Every slide and fade goes through Tween or FadeTween: each starts
 * an iTween value tween that calls a named setter method every frame, and lets the caller wait
 * until complete removes that tween's own id. Start saves and disables the back key; End restores
 * it after the fade-out, sets endFlag and stops the coroutines this component started.
 * SetAdvEffect must run before the methods that read effect, and each character In method must run
 * before its Out method, because the Out methods use the image and position references the In
 * methods store.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Home;
namespace TORVATRA.Game.Touken.ADV
{
    /// <summary>
    /// Holds the prefab references set in the Inspector alongside the live objects spawned from
    /// them; several public fields are overwritten at run time with their spawned instance.
    /// </summary>
    public class AdvEffect : TORVATRAMonoBehaviour
    {
        #region Serialize
        public AdvManager advManager;       // ADVマネージャー

        //シナリオ情報系
        public CanvasGroup advMessageContent; //アドベンチャーメッセージ表示部分
        public AdvMessage advMessage;        //ADVメッセージパラメーター

        //NextセリフButton
        public GameObject LeftOrder;
        public GameObject RightOrder;
        public GameObject CenterOrder;

        //表示キャラ情報系
        public GameObject LeftChara;               //表示用キャラ情報
        public GameObject RightChara;              //表示用キャラ情報
        /// <summary>
        /// GetSword and ClassMaster clone whatever this holds, which is the on-screen copy once
        /// SceneCharacterCenterIn has run.
        /// </summary>
        public GameObject CenterChara;             //表示用キャラ情報
        public Sprite LeftCharaSprite;             //表示キャラスプライト
        public Sprite RightCharaSprite;             //表示キャラスプライト
        public Sprite CenterCharaSprite;             //表示キャラスプライト

        public Dictionary<int, int> charaPos;       //カメラの位置変更フラグ

        public GameObject AdvAnchrdBgPos;      //アドベンチャー用背景移動制限用キャンバス
        /// <summary>
        /// The move tweens slide these holder canvases, not the character images: the In methods
        /// take each holder's RectTransform and set its anchored x, while the image inside keeps
        /// its prefab position.
        /// </summary>
        [SerializeField]
        private GameObject LeftPos;         //Left表示時の移動制限用キャンバス
        private RectTransform LeftCharaPos;  //LeftObj位置取得用
        private Image LeftCharaImage;           //image画像
        [SerializeField]
        private GameObject RightPos;        //Right表示時の移動制限用キャンバス
        private RectTransform RightCharaPos; //RightObj位置取得用
        private Image RightCharaImage;          //image画像
        [SerializeField]
        private GameObject CenterPos;       //Center表示時の移動制限用キャンバス
        private RectTransform CenterCharaPos;//CenterObj位置取得用
        private Image CenterCharaImage;         //image画像

        //シナリオ内イベント系
        public GameObject CutInBg; // 立ち絵が背景に対して大きいため、レイヤーの関係上カットイン時にしか使用しない
        public RectTransform CutInBgPos;
        [SerializeField]
        private GameObject CutInPos;       //CutInCG表示キャンバス

        public GameObject effectPrefab;              //刀剣入手演出Prefab
        public GameObject effect;                    //刀剣入手演出
        public GameObject effectPos;                    //刀剣入手演出
        /// <summary>
        /// Set only by DutyTypePanelOpen and read by DutyPanelFade and DutyTypePanelClose, so the
        /// panel must be opened before it is closed.
        /// </summary>
        private CanvasGroup effectAlpha;                    //刀剣入手演出アルファ値


        public bool SkipAble; // 入力をスキップするかどうか next連打中にスキップ可能かどうか

        //入手演出用
        public bool RankUpFlag;       //RankUP表示するかのフラグ
        public GameObject Faction;           //刀帳出力用
        public GameObject Rarity;            //レアリティ出力用
        public GameObject RankIcon;          //報酬ランクアイコン出力用
        public GameObject RankSprite;        //報酬ランクスプライト出力用

        public Text normalText;
        public GameObject normalNameTextObj;
        public GameObject normalMessageTextObj;         //アドベンチャーメッセージ内のテキスト

        public Text powerfulText;
        public GameObject powerfulMessageTextObj;

        public int DutyType;
        public GameObject DutyBg;
        public bool CharaTweenFlag = true; // キャラのトゥイーンをさせない true:する
        public bool DutyFlag;
        public bool DutyMaterialFlag;
        public AudioClip Bgm;

        public float MoveTime = 0.5f;       // キャラクターの移動時間
        public float FadeTime = 0.4f;       // キャラクターのフェード時間
        public float CutInTime = 1f;       // CutInの移動時間
        /// <summary>
        /// Divisor in FadeAlphaChange; at 1 the overlay's alpha equals the seconds counted in
        /// actiontime.
        /// </summary>
        private float BgFadeTime = 1f;

        private int tweenSerial; // 各トゥイーンの識別番号
        private HashSet<int> runningTweens = new HashSet<int>(); // 完了待ちのトゥイーン

        public Image FadeObj;
        /// <summary>
        /// Only the alpha of this color is ever written, so its red, green and blue stay at the
        /// default 0 and FadeObj is tinted black.
        /// </summary>
        private Color CutInObjAlpha;
        /// <summary>
        /// Seconds counter for the screen fade, counting down from 1 in FadeInStart and up from 0
        /// in FadeOutStart.
        /// </summary>
        float actiontime;
        bool BgFadeFlag;
        #endregion
        #region ADV切替用
        public GameObject SkipBt;         //入手演出中のスキップボタン表示オブジェクト
        /// <summary>
        /// Set true only at the end of End, after the screen has faded to black.
        /// </summary>
        public bool endFlag = false;
        public GameObject RarityBeforeContent; // 限界突破:喚起前/改前レアリティ出力キャンバス
        public GameObject CharacterShadowContent; // 限界突破:喚起前/改前シルエット出力キャンバス
        #endregion

        /// <summary>
        /// 初期化
        /// </summary>
        void Start()
        {
            // The current back key state is saved before it is disabled, so End puts back whatever
            // it was rather than forcing it on.
            _isBackeyEnableTemp = SceneManager.Instance.BackKeyControl.IsEnable;
            SceneManager.Instance.BackKeyControl.IsEnable = false;
            charaPos = new Dictionary<int, int>();
        }

        /// <summary>
        /// Stays true if Start has not run, in which case End enables the back key.
        /// </summary>
        bool _isBackeyEnableTemp = true;
        /// <summary>
        /// ADV入手エフェクトを起動時
        /// </summary>
        public void SetAdvEffect()
        {
            // The spawned effect is stored in effect; DutyTypePanelOpen, GetSword and ClassMaster
            // read components from it, so this must run before them.
            effect = Instantiate(effectPrefab);
            if (effect.GetComponent<AdvDutyParam>() != null)
            {
                // DutyType is passed less one, so a DutyType of 1 selects panel index 0.
                effect.GetComponent<AdvDutyParam>().SetDutyTypePanel(DutyType - 1);
            }
            // Passing false keeps the prefab's local position and scale under effectPos instead of
            // preserving its world placement.
            effect.transform.SetParent(effectPos.transform, false);
        }

        /// <summary>
        /// お役目時、役職に応じた背景を作成します
        /// </summary>
        public void SetDutyBg(float scaleX = 1f, float scaleY=1f)
        {
            var dutyOb = Instantiate(DutyBg);
            dutyOb.transform.SetParent(AdvAnchrdBgPos.transform, false);
            // The scale is set after parenting, so it is local to AdvAnchrdBgPos; the defaults of
            // 1 keep the prefab's size.
            dutyOb.transform.localScale = new Vector3(scaleX, scaleY, 1);
        }

        /// <summary>
        /// 役職種類を決めたパネルを表示します
        /// </summary>
        public IEnumerator DutyTypePanelOpen()
        {
            effectAlpha = effect.GetComponent<CanvasGroup>();
            // Fades from the panel's current alpha, so on an already visible panel nothing changes
            // on screen, but the call still waits FadeTime for the tween to complete.
            yield return StartCoroutine(FadeTween(effectAlpha.alpha, 1f, "DutyPanelFade"));
        }

        /// <summary>
        /// 役職種類を決めたパネルを非表示にします
        /// </summary>
        public void DutyTypePanelClose()
        {
            // Not awaited: the fade-out runs on its own and the method returns at once.
            StartCoroutine(FadeTween(effectAlpha.alpha, 0f, "DutyPanelFade"));
        }

        /// <summary>
        /// 強調メッセージ表示
        /// </summary>
        public void SetPowerfulMessage()
        {
            normalNameTextObj.SetActive(false);
            normalMessageTextObj.SetActive(false);
            powerfulMessageTextObj.SetActive(true);
            powerfulText.gameObject.SetActive(true);
            // Pointing TextFild at the emphasized text makes the message player write later lines
            // there; nothing in this class switches it back.
            advMessage.TextFild = powerfulText;
        }

        /// <summary>
        /// ADV演出後のスキップボタン表示
        /// </summary>
        public void ShowSkipBt()
        {
            SkipBt.gameObject.SetActive(true);
        }

        /// <summary>
        /// 刀剣入手時エフェクト
        /// </summary>
        public void GetSword()
        {
            // The message is hidden while the acquisition animation plays; MessageWait shows it
            // again.
            advMessage.gameObject.SetActive(false);
            AdvSwordParam Content = effect.GetComponent<AdvSwordParam>();  //ADV刀剣入手エフェクトパラメータ取得

            // A copy of the center character goes into the effect's character slot, with the
            // center sprite assigned explicitly.
            var characterImageContent = Instantiate(CenterChara);
            characterImageContent.transform.SetParent(Content.CharacterContent.transform, false);
            characterImageContent.GetComponent<Image>().sprite = CenterCharaSprite;

            GameObject factionSpriteContent;
            // With no faction object set, the faction background is hidden instead of being left
            // empty.
            if (Faction != null)
            {
                factionSpriteContent = Instantiate(Faction);
                factionSpriteContent.transform.SetParent(Content.FactionContent.transform, false);
            }
            else
            {
                Content.FactionBg.SetActive(false);
            }

            var GetRarity = Instantiate(Rarity);
            GetRarity.transform.SetParent(Content.RarityBackContent.transform, false);
            // The rank icon and rank sprite are added only when RankUpFlag is set.
            if (RankUpFlag)
            {
                var GetRankIcon = Instantiate(RankIcon);
                GetRankIcon.transform.SetParent(Content.RankIconContent.transform, false);

                var GetRankSpirit = Instantiate(RankSprite);
                GetRankSpirit.transform.SetParent(Content.RankSpriteContent.transform, false);
            }

            // Starts the effect's animator; the string must match the parameter name in its
            // controller exactly as spelled.
            Content.ThisAnim.SetBool("GetSowrdStartFlg", true);

            // Runs alongside this method, so GetSword returns before the message comes back.
            StartCoroutine(MessageWait(Content));
        }

        /// <summary>
        /// 極の概念演出(仕様の共通化のために関数名は旧のまま)
        /// </summary>
        public void ClassMaster()
        {
            advMessage.gameObject.SetActive(false);
            AdvClassMasterParam Content = effect.GetComponent<AdvClassMasterParam>();  //ADV刀剣入手エフェクトパラメータ取得

            var characterImageContent = Instantiate(CenterChara);
            characterImageContent.transform.SetParent(Content.CharacterContent.transform, false);
            characterImageContent.GetComponent<Image>().sprite = CenterCharaSprite;

            GameObject factionSpriteContent;
            if (Faction != null)
            {
                factionSpriteContent = Instantiate(Faction);
                factionSpriteContent.transform.SetParent(Content.FactionContent.transform, false);
            }
            else
            {
                Content.FactionBg.SetActive(false);
            }
            // A clone of Rarity fills the effect's after slot, and a clone of RarityBeforeContent
            // fills its before slot.
            var GetBeforeRarity = Instantiate(Rarity);
            var GetAfterRarity = Instantiate(RarityBeforeContent);
            GetBeforeRarity.transform.SetParent(Content.RarityAfterContent.transform, false);
            GetAfterRarity.transform.SetParent(Content.RarityBeforeContent.transform, false);

            // Unlike the other parts, the CharacterShadowContent object itself is moved into the
            // effect rather than cloned, so it leaves its previous parent.
            CharacterShadowContent.transform.SetParent(Content.CharacterShadowContent.transform, false);

            Content.ThisAnim.SetBool("GetSowrdStartFlg", true);

            StartCoroutine(MessageWaitClassMaster(Content));
        }

        /// <summary>
        /// Polls once per frame until the effect reports MessageStartFlag false, and runs on the
        /// first pass if the flag is already false. It then hides the message's own skip button and
        /// shows SkipBt 0.3 s later.
        /// </summary>
        IEnumerator MessageWait(AdvSwordParam Content)
        {
            while (true)
            {
                if (Content.MessageStartFlag == false)
                {
                    advMessage.gameObject.SetActive(true);
                    // PlayAdv is started on this component, so StopAllCoroutines in End also stops
                    // it.
                    StartCoroutine(advMessage.PlayAdv());
                    advMessage.SkipBtnObj.SetActive(false);
                    yield return new WaitForSeconds(0.3f);
                    SkipBt.gameObject.SetActive(true);
                    break;
                }
                yield return null;
            }
        }
        /// <summary>
        /// Same sequence as MessageWait, for the class master effect's parameter type.
        /// </summary>
        IEnumerator MessageWaitClassMaster(AdvClassMasterParam Content)
        {
            while (true)
            {
                if (Content.MessageStartFlag == false)
                {
                    advMessage.gameObject.SetActive(true);
                    StartCoroutine(advMessage.PlayAdv());
                    advMessage.SkipBtnObj.SetActive(false);
                    yield return new WaitForSeconds(0.3f);
                    SkipBt.gameObject.SetActive(true);
                    break;
                }
                yield return null;
            }
        }

        #region シナリオ表示用操作(左画像表示)
        /// <summary>
        /// シーンから左キャラ表示
        /// </summary>
        public IEnumerator SceneCharacterLeftIn()
        {
            LeftChara = Instantiate(LeftChara);
            LeftChara.transform.SetParent(LeftPos.transform, false);
            LeftCharaImage = LeftChara.GetComponent<Image>();
            LeftCharaImage.sprite = LeftCharaSprite;

            // Alpha is set to 0 right after spawning so the image fades in from fully transparent.
            CharacterAlpha(LeftCharaImage);

            // The filter is applied only when DutyMaterialFlag is set and the duty background
            // carries a CharacterFilter.
            if (DutyMaterialFlag && DutyBg.GetComponent<CharacterFilter>() != null)
            {
                DutyBg.GetComponent<CharacterFilter>().UseFilter(LeftChara);
            }

            LeftCharaPos = LeftPos.GetComponent<RectTransform>();
            if (CharaTweenFlag == true)
            {
                // The fade below is awaited but this slide is not: with MoveTime 0.5 and FadeTime
                // 0.4, the coroutine returns about 0.1 s before the holder stops moving.
                StartCoroutine(Tween(LeftCharaPos.anchoredPosition.x, 0f, MoveTime, "LeftMoveStart"));
            }
            else
            {
                // With tweening off, the holder snaps to x 0 and y 0 at once, while the fade still
                // runs.
                LeftCharaPos.anchoredPosition = new Vector2(0f, 0f);
            }
            yield return StartCoroutine(FadeTween(LeftCharaImage.color.a, 1f, "LeftFadeStart"));
            yield break;
        }

        /// <summary>
        /// シーンから右キャラ表示
        /// </summary>
        public IEnumerator SceneCharacterRightIn()
        {
            RightChara = Instantiate(RightChara);
            RightChara.transform.SetParent(RightPos.transform, false);
            RightCharaImage = RightChara.GetComponent<Image>();
            RightCharaImage.sprite = RightCharaSprite;

            CharacterAlpha(RightCharaImage);

            if (DutyMaterialFlag && DutyBg.GetComponent<CharacterFilter>() != null)
            {
                DutyBg.GetComponent<CharacterFilter>().UseFilter(RightChara);
            }

            RightCharaPos = RightPos.GetComponent<RectTransform>();
            if (CharaTweenFlag == true)
            {
                StartCoroutine(Tween(RightCharaPos.anchoredPosition.x, 0f, MoveTime, "RightMoveStart"));
            }
            else
            {
                RightCharaPos.anchoredPosition = new Vector2(0f, 0f);
            }
            yield return StartCoroutine(FadeTween(RightCharaImage.color.a, 1f, "RightFadeStart"));
            yield break;
        }

        /// <summary>
        /// シーンから真ん中キャラ表示
        /// </summary>
        public IEnumerator SceneCharacterCenterIn()
        {
            CenterChara = Instantiate(CenterChara);
            CenterChara.transform.SetParent(CenterPos.transform, false);
            CenterCharaImage = CenterChara.GetComponent<Image>();
            CenterCharaImage.sprite = CenterCharaSprite;

            CharacterAlpha(CenterCharaImage);

            if (DutyMaterialFlag && DutyBg.GetComponent<CharacterFilter>() != null)
            {
                DutyBg.GetComponent<CharacterFilter>().UseFilter(CenterChara);
            }

            CenterCharaPos = CenterPos.GetComponent<RectTransform>();
            if (CharaTweenFlag == true)
            {
                // Unlike the left and right sides, the center slide uses a time of 0 rather than
                // MoveTime.
                StartCoroutine(Tween(CenterCharaPos.anchoredPosition.x, 0f, 0f, "CenterMoveStart"));
            }
            else
            {
                CenterCharaPos.anchoredPosition = new Vector2(0f, 0f);
            }
            yield return StartCoroutine(FadeTween(CenterCharaImage.color.a, 1f, "CenterFadeStart"));
            yield break;
        }

        /// <summary>
        /// シーンから左キャラ削除
        /// </summary>
        public IEnumerator SceneCharacterLeftOut()
        {
            // Needs SceneCharacterLeftIn first, since that sets LeftCharaPos and LeftCharaImage.
            // The holder slides from its x to -800 while the image fades, and the image is left
            // transparent, not destroyed.
            StartCoroutine(Tween(LeftCharaPos.anchoredPosition.x, -800f, MoveTime, "LeftMoveStart"));
            yield return StartCoroutine(FadeTween(LeftCharaImage.color.a, 0f, "LeftFadeStart"));
        }

        /// <summary>
        /// シーンから右キャラ削除
        /// </summary>
        public IEnumerator SceneCharacterRightOut()
        {
            // Mirrors the left exit but slides to +800.
            StartCoroutine(Tween(RightCharaPos.anchoredPosition.x, 800f, MoveTime, "RightMoveStart"));
            yield return StartCoroutine(FadeTween(RightCharaImage.color.a, 0f, "RightFadeStart"));
        }

        /// <summary>
        /// シーンから真ん中キャラ削除
        /// </summary>
        public IEnumerator SceneCharacterCenterOut()
        {
            // The center character only fades out; its holder does not move.
            yield return StartCoroutine(FadeTween(CenterCharaImage.color.a, 0f, "CenterFadeStart"));
        }

        /// <summary>
        /// メッセージ表示ON
        /// </summary>
        public IEnumerator MessageFadeIn()
        {
            // Fades the whole message group, text and buttons included, from its current alpha.
            yield return StartCoroutine(FadeTween(advMessageContent.alpha, 1f, "MessageFadeStart"));
        }

        /// <summary>
        /// メッセージ表示OFF
        /// </summary>
        public IEnumerator MessageFadeOut()
        {
            yield return StartCoroutine(FadeTween(advMessageContent.alpha, 0f, "MessageFadeStart"));
        }
        #endregion

        #region シナリオ用操作トゥイーン
        private void LeftMoveStart(float value)
        {
            // Y is set to 0 on every update, so a move tween removes any vertical offset on the
            // holder.
            LeftCharaPos.anchoredPosition = new Vector2(value, 0f);
        }

        private void RightMoveStart(float value)
        {
            RightCharaPos.anchoredPosition = new Vector2(value, 0f);
        }

        private void CenterMoveStart(float value)
        {
            CenterCharaPos.anchoredPosition = new Vector2(value, 0f);
        }

        private void LeftFadeStart(float value)
        {
            // The color is rebuilt as white with the tween's alpha, so any tint on the image is
            // replaced while it fades.
            LeftCharaImage.color = new Color(1f, 1f, 1f, value);
        }

        private void RightFadeStart(float value)
        {
            RightCharaImage.color = new Color(1f, 1f, 1f, value);
        }

        private void CenterFadeStart(float value)
        {
            CenterCharaImage.color = new Color(1f, 1f, 1f, value);
        }

        private void MessageFadeStart(float value)
        {
            advMessageContent.alpha = value;
        }

        /// <summary>
        /// Makes the image fully transparent white, the starting point for every In fade.
        /// </summary>
        private void CharacterAlpha(Image image)
        {
            image.color = new Color(1f, 1f, 1f, 0f);
        }
        #endregion

        #region お役目用操作
        private void DutyPanelFade(float value)
        {
            effectAlpha.alpha = value;
        }
        #endregion

        #region シナリオ用操作用エフェクト
        /// <summary>
        /// カットイン操作
        /// </summary>
        public IEnumerator CutIn()
        {
            // Without a cut-in background, the coroutine waits one frame and ends.
            if (CutInBg != null)
            {
                // The field is replaced with the spawned copy, so a second call spawns a copy of
                // that copy.
                CutInBg = Instantiate(CutInBg);
                CutInBg.transform.SetParent(CutInPos.transform, false);
                CutInBgPos = CutInPos.GetComponent<RectTransform>();
                // Slides the cut-in holder from its current x to 0 over CutInTime and waits for
                // it.
                yield return StartCoroutine(Tween(CutInBgPos.anchoredPosition.x, 0f, CutInTime, "CutInMoveStart"));
                yield break;
            }
            yield return null;
        }

        private void CutInMoveStart(float value)
        {
            CutInBgPos.anchoredPosition = new Vector2(value, 0f);
        }
        #endregion

        #region 汎用トゥイーン処理
        /// <summary>
        /// 汎用トゥーイーン処理
        /// </summary>
        /// <param name="NowPos">移動後位置</param>
        /// <param name="NextPos">現在位置</param>
        /// <param name="TweenTime">トゥイーン処理時間</param>
        /// <param name="UpdateFunctionName">変更後処理用ディレクト</param>
        IEnumerator Tween(float NextPos, float NowPos, float TweenTime, string UpdateFunctionName)
        {
            // The first argument is the start value and the second the end value; iTween calls the
            // method named by UpdateFunctionName on this GameObject with each interpolated value.
            int id = ++tweenSerial;
            runningTweens.Add(id);
            // Each tween waits on its own id, which complete removes when that tween
            // finishes, so a move and a fade running together do not release each other.
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", NextPos,
                "to", NowPos,
                "time", TweenTime,
                "onupdate", UpdateFunctionName,
                "oncomplete", "complete",
                "oncompleteparams", id,
                "oncompletetarget", gameObject,
                "easetype", iTween.EaseType.easeOutCubic));
            // This loop only ends when this tween's iTween oncomplete calls complete(). If
            // the tween is destroyed first, the caller waits forever.
            while (runningTweens.Contains(id))
            {
                yield return null;
            }
        }

        /// <summary>
        /// 汎用透過トゥーイーン処理
        /// </summary>
        /// <param name="NowPos">移動後位置</param>
        /// <param name="NextPos">現在位置</param>
        /// <param name="UpdateFunctionName">変更後処理用ディレクト</param>
        IEnumerator FadeTween(float NextPos, float NowPos, string UpdateFunctionName)
        {
            // Same as Tween but with the duration fixed to FadeTime; the loop below also ends only
            // when complete removes this id.
            int id = ++tweenSerial;
            runningTweens.Add(id);
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", NextPos,
                "to", NowPos,
                "time", FadeTime,
                "onupdate", UpdateFunctionName,
                "oncomplete", "complete",
                "oncompleteparams", id,
                "oncompletetarget", gameObject,
                "easetype", iTween.EaseType.easeOutCubic));
            while (runningTweens.Contains(id))
            {
                yield return null;
            }
        }

        /// <summary>
        /// Invoked by name through iTween's "oncomplete" message with the tween's id, so this
        /// method's name must stay "complete".
        /// </summary>
        private void complete(int id)
        {
            runningTweens.Remove(id);
        }

        public IEnumerator FadeInStart()
        {
            // Counts actiontime down from 1, so the black overlay goes from opaque to clear. With
            // BgFadeTime 1 and 0.02 s frames, the first frame gives alpha 0.98 and the fade takes
            // about 50 frames.
            BgFadeFlag = true;
            InitiailizeFade(1f);
            while (true)
            {
                // On exit the reset changes only the cached color and actiontime; FadeObj keeps
                // the last color assigned in the loop.
                if (CutInObjAlpha.a <= 0f)
                {
                    InitiailizeFade(0f);
                    BgFadeFlag = false;
                    break;
                }
                actiontime -= Time.deltaTime;
                FadeObj.color = FadeAlphaChange();
                yield return null;
            }
        }

        public IEnumerator FadeOutStart()
        {
            // Reverse of FadeInStart: actiontime counts up from 0, so the overlay goes from clear
            // to opaque black in about BgFadeTime seconds.
            BgFadeFlag = true;
            InitiailizeFade(0f);
            while (true)
            {
                if (CutInObjAlpha.a >= 1f)
                {
                    InitiailizeFade(1f);
                    BgFadeFlag = false;
                    break;
                }
                actiontime += Time.deltaTime;
                FadeObj.color = FadeAlphaChange();
                yield return null;
            }
        }

        void InitiailizeFade(float ini)
        {
            CutInObjAlpha.a = ini;
            actiontime = ini;
        }

        Color FadeAlphaChange()
        {
            // Example: actiontime 0.25 with BgFadeTime 1 gives alpha 0.25; with BgFadeTime 2 it
            // would give 0.125.
            CutInObjAlpha.a = actiontime / BgFadeTime;
            return CutInObjAlpha;
        }
        #endregion


        #region シナリオ進行操作
        /// <summary>
        /// ADV演出スキップボタン表示
        /// </summary>
        public void Skip()
        {
            // Has the same effect as ShowSkipBt.
            SkipBt.gameObject.SetActive(true);
        }

        /// <summary>
        /// シナリオ終了（ADVスキップボタン押したら呼び出される）
        /// アセットに紐付いています
        /// </summary>
        public void ScenarioEnd()
        {
            // The end request is ignored while a voice is playing unless SkipAble is set, so the
            // player must wait for the line or have skipping allowed.
            if (!SoundManager.Instance.isPlayingVoice || SkipAble)
            {
                StartCoroutine(End());
            }
        }

        IEnumerator End()
        {
            // The buttons are hidden first, so no further skip or next presses arrive during the
            // fade.
            SkipBt.SetActive(false);
            advMessage.SkipBtn.gameObject.SetActive(false);
            advMessage.NextBtnObj.gameObject.SetActive(false);
            // Waits for the full fade to black before marking the scenario finished.
            yield return StartCoroutine(FadeOutStart());

            endFlag = true;
            SceneManager.Instance.BackKeyControl.IsEnable = _isBackeyEnableTemp;
            // Stops every coroutine started on this component, including PlayAdv and any wait
            // loops still running, so none of them run their remaining steps.
            StopAllCoroutines();
        }
        #endregion
    }
}
