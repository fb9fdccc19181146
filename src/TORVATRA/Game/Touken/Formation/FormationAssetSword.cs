using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Formation
{
    /// <summary>
    /// Holds the sprites of a sword's card prefab (Touken/Prefabs/Characters/Cards/NNNNNN.prefab):
    /// the character, the character when injured, and the name.
    /// </summary>
    public class FormationAssetSword : TORVATRAMonoBehaviour
    {
        public Sprite mCardChara;
        public Sprite mCardCharaDamage;
        public Sprite mCardName;
    }
}
