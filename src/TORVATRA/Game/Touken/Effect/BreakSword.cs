/*
 * Holds the sword GameObject and two shaders. InitWithTexture activates the sword, stores the
 * texture in SwordTexture and hands it to the sword's BreakEffectBehaviour, which then clones its
 * material and freezes the pieces. Sword must be assigned and must carry a BreakEffectBehaviour.
 */
using UnityEngine;
namespace TORVATRA.Game.Touken.Effect
{
    namespace BreakEffect
    {
        public class BreakSword : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
        {
            [SerializeField]
            private Shader GrayShader;
            [SerializeField]
            private Shader WhiteShader;
            void Awake()
            {
            }

            public Texture SwordTexture { get; set; }


            //【Jp】テクスチャを変更と刀剣画像変更を行う関数
            //【En】The function to change the sword picture and texture.
            public void InitWithTexture(Texture swordTexture)
            {
                // Activation comes first because GetComponentsInChildren skips inactive objects by
                // default, so Initialize would find no pieces on an inactive sword.
                Sword.SetActive(true);

                SwordTexture = swordTexture;
                Sword.GetComponent<TORVATRA.Game.Touken.Effect.BreakEffect.BreakEffectBehaviour>().Initialize(swordTexture, GrayShader, WhiteShader);
            }


            //【Jp】刀剣のGameObject
            //【En】GameObject of sword.
            public GameObject Sword;

        }
    }
}
