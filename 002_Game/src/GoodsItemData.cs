/*
 * Carries a market-shop record, an NPC-shop record, an isNpcShop flag and openLevel.
 */
using UnityEngine;

public class GoodsItemData
{
    public MarketShopMeta shopMeta;
    public ShopGoodsMeta npcShopMeta;
    public bool isNpcShop;
    public int openLevel;
}
