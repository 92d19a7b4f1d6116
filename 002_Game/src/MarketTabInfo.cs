/*
 * Groups market shop kind records into lists keyed by an integer.
 */
using System.Collections.Generic;

public class MarketTabInfo
{
    public Dictionary<int, List<MarketShopKindMeta>> goods;
}
