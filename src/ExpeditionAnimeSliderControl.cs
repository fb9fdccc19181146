/*
 * Turns off the scene manager's progress display when this component starts. It turns the display
 * back on when the component is disabled or destroyed, and skips each call when no scene manager
 * instance exists.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

public class ExpeditionAnimeSliderControl : TORVATRAMonoBehaviour
{
    private void Start()
    {
		if(SingletonMonoBehaviour<SceneManager>.Instance != null)
		{
	        SingletonMonoBehaviour<SceneManager>.Instance.DisableProgress();
		}
    }

    private void OnDisable()
    {
		if(SingletonMonoBehaviour<SceneManager>.Instance != null)
		{
	        SingletonMonoBehaviour<SceneManager>.Instance.ActiveProgress();
		}
    }

    private void OnDestroy()
    {
		if(SingletonMonoBehaviour<SceneManager>.Instance != null)
		{
	        SingletonMonoBehaviour<SceneManager>.Instance.ActiveProgress();
		}
    }
}
