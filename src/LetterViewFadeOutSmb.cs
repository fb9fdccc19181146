using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.LeaveSword.AnimatorParameter;
using UnityEngine;

/// <summary>
/// State that waits 3 seconds, then removes the hint and starts the fade-out.
/// </summary>
public class LetterViewFadeOutSmb : StateMachineBehaviour
{

    /// <summary>アニメーションパラメータ</summary>
    LetterViewParameter Param;

    /// <summary>
    /// These fields are public and are reset each time the state is entered.
    /// </summary>
    public float _waitTime = 0.0f;
    public bool _fadeOut = false;
    /// <summary>
    /// ステート遷移開始時の処理
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Param = new LetterViewParameter(animator);
        _waitTime = 0.0f;
        _fadeOut = false;

    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _waitTime += Time.deltaTime;
        // The _fadeOut guard makes the destroy and the fade happen only once per state entry.
        if (!_fadeOut && _waitTime > 3.0f)
        {
            _fadeOut = true;
            GameObject.Destroy(animator.gameObject.GetComponent<LetterContensManager>().InfoFoxIns);
            SceneManager.Instance.FadeOut(animator, LetterViewParameter.FADE_OUT);
        }
    
     
    }
    /// <summary>
    /// ステート終了時の処理
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The background is shown again when the letter view is left.
        animator.gameObject.GetComponent<LetterContensManager>().Bg.SetActive(true);

    }



}
