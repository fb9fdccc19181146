/*
 * ScriptableObject with one sprite list per item category, from consumables, swords and equipment
 * to resources, furniture, set items, extra parties and points.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TORVATRA.Game.Touken.Conf
{
    public class CommonItemSprite : ScriptableObject
    {
        public List<Sprite> consumable;
        public List<Sprite> sword;
        public List<Sprite> equipment;
        public List<Sprite> money;
        public List<Sprite> resource;
        public List<Sprite> furniture;
        public List<Sprite> set_item;
        public List<Sprite> add_party;
        public List<Sprite> point;
    }
}
