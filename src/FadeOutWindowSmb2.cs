/*
 * Fades the message window out after a configurable delay, then empties the message text and
 * raises FADE_OUT_WINDOW. Entering the state clears both window-fade bools, resets the timer and
 * fetches the CanvasGroup from LeaveSwordContentsManager.MessageContent, replacing any _winImg set
 * in the inspector. Exiting clears both bools again, so each pass through the state starts from
 * false.
 */
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.LeaveSword;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine;

public class FadeOutWindowSmb2 : StateMachineBehaviour
{
    /// <summary>アニメーションパラメータ</summary>
    LeaveSwordParameter Param;

    /// <summary> 開始前の待ち時間 </summary>
    public float delayTime = 0.0f;

    /// <summary> 待ち時間を計測する </summary>
    private float elapsedTime = 0.0f;

    /// <summary> 背景 </summary>
    public CanvasGroup _winImg;

    /// <summary> フェードアウト時間 </summary>
    public float fadeTime = 0.5f;
    /// <summary>
    /// ステート遷移開始時の処理
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LeaveSwordParameter(animator);
        Param.FadeOutWindowStart = false;
        Param.FadeOutWindow = false;
        _winImg = animator.gameObject.GetComponent<LeaveSwordContentsManager>().MessageContent.GetComponent<CanvasGroup>();

        elapsedTime = 0.0f;
    }

    /// <summary>
    /// 可変フレーム再生の際の処理
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        elapsedTime += Time.deltaTime;
        // 指定時間経過したら開始
        if (elapsedTime > delayTime)
        {
            // Mathf.Lerp clamps its t to 0..1; with delayTime 0.2 and fadeTime 0.5, an elapsed
            // time of 0.45 gives t 0.5 and alpha 0.5, and once t passes 1 the alpha stays at 0.
            _winImg.alpha = Mathf.Lerp(1, 0, (elapsedTime - delayTime) / fadeTime);

            // フェードアウト時間経過したら終了
            if (elapsedTime - delayTime >= fadeTime)
            {
                // This branch runs on every frame after the fade has finished, not once, so the
                // text is emptied and the bool written again each frame until the state is left.
                AdvMessage adv = animator.gameObject.GetComponent<AdvMessage>();
                adv.TextFild.text = string.Empty;
                Param.FadeOutWindow = true;
            }
        }
    }

    /// <summary>
    /// ステート終了時の処理
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param.FadeOutWindowStart = false;
        Param.FadeOutWindow = false;
    }
}
