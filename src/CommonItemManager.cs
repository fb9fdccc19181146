/*
 * Loads the "common-items" asset bundle, briefly instantiates each prefab named in the item image
 * master table to read its SpriteRenderer sprite, and files those sprites into per-type lists on
 * itemSprites. Callers must run initCommonSpriteWithoutAssets to completion before using either
 * getter, because both index straight into those lists. The getters map an item type and id to a
 * sprite, mostly by treating the id as a 1-based position in that type's list. List order
 * therefore follows the order in which rows come back from the master table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using UniLinq;
using TORVATRA.Game.Touken.Master;

public class CommonItemManager : MonoBehaviour
{
    /// <summary>
    /// One sprite list per item type; initSpriteLists replaces these lists rather than clearing
    /// them.
    /// </summary>
    public CommonItemSprite itemSprites;
    private Dictionary<string, List<object>> masterDatas;

    /// <summary>
    /// Gives every list a fresh empty instance, so a second load does not append onto sprites from
    /// an earlier one.
    /// </summary>
    public void initSpriteLists()
    {
        itemSprites.consumable = new List<Sprite>();
        itemSprites.sword = new List<Sprite>();
        itemSprites.equipment = new List<Sprite>();
        itemSprites.money = new List<Sprite>();
        itemSprites.resource = new List<Sprite>();
        itemSprites.furniture = new List<Sprite>();
        itemSprites.set_item = new List<Sprite>();
        itemSprites.add_party = new List<Sprite>();
        itemSprites.point = new List<Sprite>();
    }

    /// <summary>
    /// Resets the lists first, then waits for the bundle load and sorting to finish before this
    /// coroutine ends.
    /// </summary>
    public IEnumerator initCommonSpriteWithoutAssets()
    {
        initSpriteLists();
        yield return StartCoroutine(GetCommonItemsWithoutAssets());
        yield break;
    }

    private IEnumerator GetCommonItemsWithoutAssets()
    {
        List<string> BundleList = new List<string>();
        BundleList.Add("common-items");
        Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        // Fills Assets with the bundle's objects keyed by their prefab path; setSpriteLists runs
        // only after this load has yielded back.
        yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Load(BundleList, Assets));

        setSpriteLists(Assets);
        yield break;
    }

    private void setSpriteLists(Dictionary<string, Object> Assets)
    {
        List<ItemImageMaster> itemImageList = ItemImageMasterTable.getAll();
        foreach (ItemImageMaster itemImageData in itemImageList)
        {
            // A consumable row with image number 0 still takes a null slot, so every consumable
            // row occupies one position; with three consumable rows where the second has no image,
            // the third row's sprite still lands at index 2.
            if (itemImageData.Item_type == 1 && itemImageData.Image_no == 0)
            {
                itemSprites.consumable.Add(null);
                continue;
            }
            // Other rows without an image take no slot at all, and neither do type 0 rows or rows
            // whose prefab key is absent from the bundle (checked next).
            if (itemImageData.Image_no == 0 || itemImageData.Item_type == 0) continue;

            string key = "Touken/Prefabs/CommonItems/" + itemImageData.Image_no.ToString() + ".prefab";
            if (!Assets.ContainsKey(key)) continue;
            
            // The prefab is instantiated only to read its renderer's sprite, and the copy is
            // destroyed once the sprite has been filed.
            var itemImage = Instantiate(Assets["Touken/Prefabs/CommonItems/" + itemImageData.Image_no.ToString() + ".prefab"]) as GameObject;

            var imageRenderer = itemImage.GetComponent<SpriteRenderer>();
            Sprite sprite = imageRenderer.sprite;

            // Type codes 1 to 8 and 100 each fill one list; rows with code 0 or any other code are
            // instantiated and then discarded.
            switch (itemImageData.Item_type)
            {
                // 現在は使わないIDの部分
                case 0:
                    break;

                //消費アイテム
                case 1:
                    itemSprites.consumable.Add(sprite);
                    break;
                //刀剣男士
                case 2:
                    itemSprites.sword.Add(sprite);
                    break;
                //装備
                case 3:
                    itemSprites.equipment.Add(sprite);
                    break;
                //通貨
                case 4:
                    itemSprites.money.Add(sprite);
                    break;
                //資源
                case 5:
                    itemSprites.resource.Add(sprite);
                    break;
                //家具
                case 6:
                    itemSprites.furniture.Add(sprite);
                    break;
                case 7:
                    itemSprites.set_item.Add(sprite);
                    break;
                //特殊コスト
                case 8:
                    itemSprites.point.Add(sprite);
                    break;
                //キャラ枠
                case 100:
                    itemSprites.add_party.Add(sprite);
                    break;
                default:
                    break;
            }

            // DestroyImmediate removes the temporary instance within this loop pass, so clones do
            // not pile up while many rows are processed.
            DestroyImmediate(itemImage);
        }
    }

    /**
     * @brief 報酬表示用のスプライトを取得する
     * @param 報酬見本ID
     * @return Spriteデータ
     */
    public Sprite getPresentItemSpriteFromShopId(int shopId)
    {
        // Looks up the master row for the given id, then picks the sprite from that row's
        // Item_type and Item_id rather than from the id itself.
        ItemImageMaster itemImage = ItemImageMasterTable.getData(shopId);

        Sprite sprite = null;
        switch (itemImage.Item_type)
        {
            case 0:
                break;
            case 1:
                // For types 1, 4, 5 and 7, an Item_id of 0 or one past the end of the list leaves
                // the result null instead of indexing; with 4 money sprites, Item_id 5 gives null
                // and Item_id 4 gives index 3.
                if (itemImage.Item_id == 0||itemSprites.consumable.Count < itemImage.Item_id)
                {
                }
                else
                {
                    sprite = itemSprites.consumable[itemImage.Item_id - 1];
                }
                break;
            case 2:
                sprite = itemSprites.sword[itemImage.Item_id - 1];
                break;
            case 3:
                // Equipment, furniture and type 100 always use the first sprite of their list,
                // whatever the Item_id.
                sprite = itemSprites.equipment[0];
                break;
            case 4:
                if (itemImage.Item_id == 0||itemSprites.money.Count < itemImage.Item_id)
                {
                }
                else
                {
                    sprite = itemSprites.money[itemImage.Item_id - 1];
                }
                break;
            case 5:
                if (itemImage.Item_id == 0||itemSprites.resource.Count < itemImage.Item_id)
                {
                }
                else
                {
                    sprite = itemSprites.resource[itemImage.Item_id - 1];
                }
                break;
            case 6:
                sprite = itemSprites.furniture[0];
                break;
            //エラーが吐かれない対処
            case 7:
                if (itemImage.Item_id == 0 || itemSprites.set_item.Count < itemImage.Item_id)
                {
                }                 
                else
                {
                    sprite = itemSprites.set_item[itemImage.Item_id - 1];
                }
                break;
            //特殊コスト
            case 8:
                sprite = itemSprites.point[itemImage.Item_id - 1];
                break;
            //キャラ枠解放
            case 100:
                sprite = itemSprites.add_party[0];
                break;
            default:
                break;
        }
        // Null is returned for type 0, for unknown types and for the guarded out-of-range cases.
        return sprite;
    }

    /**
     * @brief 報酬表示用のスプライトを取得する
     * @param 報酬見本ID
     * @return Spriteデータ
     */
    public Sprite getPresentItemSprite(int itemId, int itemType)
    {
        Sprite sprite = null;

        // Equipment ids of 10000 or more all use position 31 of the equipment list, which is index
        // 30.
        int furnitureID = 31;
        switch (itemType)
        {
            case 0: break;
            case 1:
                // An itemId larger than the consumable count leaves the sprite null; with 3
                // sprites, itemId 4 gives null and itemId 3 gives index 2.
                if (itemSprites.consumable.Count() < itemId)
                {
                }
                else
                {
                    sprite = itemSprites.consumable[itemId - 1];
                }
                break;
            case 2:
                // Swords always show the first sword sprite here, whereas
                // getPresentItemSpriteFromShopId indexes the sword list by Item_id.
                sprite = itemSprites.sword[0];
                break;
            case 3:
                if (itemId < 10000)
                {
                    sprite = itemSprites.equipment[itemId - 1];
                }
                else
                {
                    sprite = itemSprites.equipment[furnitureID - 1];
                }
                break;
            case 4:
                // Money id 0 is treated like id 1 and uses the first sprite.
                if (itemId == 0)
                {
                    sprite = itemSprites.money[0];
                }
                else
                {
                    sprite = itemSprites.money[itemId -1];
                }
                break;
            case 5:
                sprite = itemSprites.resource[itemId - 1];
                break;
            case 6:
                sprite = itemSprites.furniture[0];
                break;
            case 7:
                sprite = itemSprites.set_item[itemId - 1];
                break;
            //キャラ枠解放
            case 100:
                sprite = itemSprites.add_party[0];
                break;
        }

        // This method never returns null: when no sprite was chosen, an empty Sprite is created so
        // callers can assign the result directly.
        if (sprite == null)
            sprite = new Sprite();

        return sprite;
    }
}
