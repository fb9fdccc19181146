/*
 * Holds scene references to three banner objects so other code can reach a banner's components
 * through this holder.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
    /// <summary>
    /// ウェブビューのバナー
    /// </summary>
    public class BannerContent : TORVATRAMonoBehaviour
    {
        public GameObject SerialBanner;
        public GameObject FailureBanner;
        public GameObject TakeoverBanner;
    }
}
