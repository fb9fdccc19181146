/*
 * Removes a finished particle effect once its ParticleSystem has no live particles, by destroying
 * the parent of this object and with it the parent's other children.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Home
{
    public class DestroySakuraParticle : TORVATRAMonoBehaviour
    {
        #region 変数
        private ParticleSystem myParticleSystem;        // 自分のパーティクル
        #endregion

        #region 関数

        // 起動時
        private void Awake()
        {
            // Without a ParticleSystem this stays null, and Update never destroys anything.
            myParticleSystem = gameObject.GetComponent<ParticleSystem>();
        }

        // 更新時
        private void Update()
        {
            // パーティクルが再生完了したら自分自身を消す。
            if (myParticleSystem != null && myParticleSystem.particleCount == 0)
            {
                Destroy(gameObject.transform.parent.gameObject);
            }
        }
    }
    #endregion
}
