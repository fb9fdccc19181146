/*
 * Persistent singleton holding the card and basic info sprites of a summoned sword. On each enable
 * it reassigns both fields from the singleton instance.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Common
{
    /**
    * @file ConfSwordSpriteManager.cs
    * @brief 刀剣召喚結果表示時の初期化処理
    */
    public class ConfSwordSpriteManager : SingletonMonoBehaviour<ConfSwordSpriteManager>
    {
        public CardInfoSprite cardInfoSprite; //!< 刀剣男士のカード情報

        public SwordInfoSprite swordInfoSprite; //!< 刀剣男士の基本情報

        /**
         * @brief 初期化
         * @param 
         */
        public void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        /**
         * @brief 情報の取得
         * @param 
         */
        public void OnEnable()
        {
            // For the instance that is the singleton, this reads back its own fields and leaves
            // them unchanged.
            cardInfoSprite = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.cardInfoSprite;
            swordInfoSprite = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;
        }
    }
}
