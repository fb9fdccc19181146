/*
 * Plays a full-screen movie between two fades, then removes its own object. Play fades in and
 * waits until the MovieText animator sets EndFlag. It hides that text and runs PlayMovie, then
 * waits for isPlaying to clear. It fades out with the given Animator, or with the default fade
 * when none is given. It then destroys the GameObject, so each instance plays once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Loading
{
    /// <summary>
    /// 動画マネージャークラス
    /// </summary>
    public class MovieManager : TORVATRAMonoBehaviour
    {

        /// <summary>
        /// ムービーが始まる前に再生するテキストのアニメーター
        /// </summary>
        public Animator MovieText;

        /// <summary>
        /// ムービーパネル
        /// </summary>
        [SerializeField]
        GameObject MoviePanel;

        /// <summary>
        /// イメージ
        /// </summary>
        [SerializeField]
        RawImage Image;

        /// <summary>
        /// オーディオソース
        /// </summary>
        [SerializeField]
        AudioSource Source;

        /// <summary>
        /// ムービーが鳴っているか否か
        /// </summary>
        bool isPlaying = true;

        /// <summary>
        /// 背景のカラー
        /// </summary>
        Color bgColor = Color.black;

        private void Start()
        {
            isPlaying = true;
            // The RawImage stays hidden because the handheld player draws the movie itself.
            Image.enabled = false;
            Source.playOnAwake = false;            
        }

        /// <summary>
        /// ムービー再生
        /// </summary>
        /// <param name="MoviePath">再生するムービーのパス</param>
        /// <param name="Anim">フェードアウトに使うAnimator(オプション)</param>
        /// <returns></returns>
        public IEnumerator Play(string MoviePath, Animator Anim = null)
        {
            yield return StartCoroutine(SceneManager.Instance.FadeInStart());
            // Polls each frame until the text animation sets its "EndFlag" bool.
            while (!MovieText.GetBool("EndFlag"))
            {
                yield return null;
            }
            MovieText.gameObject.SetActive(false);
            yield return StartCoroutine(PlayMovie(MoviePath));
            // CoPlayMobileMovie clears isPlaying and PlayMovie is awaited, so this loop normally
            // ends at once.
            while (isPlaying)
            {
                yield return 0;
            }

            if (Anim != null)
            {
                yield return StartCoroutine(SceneManager.Instance.FadeOutStart(Anim));
            }
            else
            {
                yield return StartCoroutine(SceneManager.Instance.FadeOutStart());
            }
            Destroy(this.gameObject);
        }

        public IEnumerator PlayMovie(string path)
        {
            yield return StartCoroutine(CoPlayMobileMovie(path));
        }

        IEnumerator CoPlayMobileMovie(string path)
        {
            // Hidden mode shows no playback controls, and the background is bgColor (black). Unity
            // pauses while the full-screen movie plays, so the two end-of-frame waits below come
            // after it returns.
            Handheld.PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Hidden);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            isPlaying = false;
        }

    }
    
}
