/*
 * Component whose only content is one Sprite reference for other scripts to read or assign.
 */
using UnityEngine;
using TORVATRA.Game.Common;
using LitJson;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;


namespace TORVATRA.Game.Touken.Conf
{
    public class AssetBundleSprite : TORVATRAMonoBehaviour
    {
        public Sprite sprite;
    }
}
