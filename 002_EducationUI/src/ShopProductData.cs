/*
 * Pairs a shop product's config with its purchase count and saves both to a dictionary. One of the
 * two reload methods must run first, since they set config and create the cacheData that
 * toDictionary fills.
 */
using System.Collections.Generic;


public class ShopProductData
{
    public ShopProductConfig config { get; private set; }
    
    public int productId { get; private set; }
    public int currentCount;
    
    private Dictionary<string, object> cacheData;
    
    public void reloadDataByData(Dictionary<string, object> parameters, Dictionary<int, ShopProductConfig> shopProductConfigs)
    {
        productId = parameters.intValue("productId");
        currentCount = parameters.intValue("currentCount");
        // The dictionary indexer throws KeyNotFoundException when no config has this productId.
        config = shopProductConfigs[productId];
        updateValue();
    }

    public void reloadDataByConfig(ShopProductConfig shopProductConfig)
    {
        productId = shopProductConfig.ProductId;
        config = shopProductConfig;
        currentCount = 0;
        updateValue();
    }

    private void updateValue()
    {
        cacheData = new Dictionary<string, object>();
    }

    public bool checkReachLimit()
    {
        // A limit of zero or less returns false. Otherwise it returns true while currentCount is
        // below LimitCount; for example, 2 of 3 gives true and 3 of 3 gives false.
        if (config.LimitCount <= 0)
        {
            return false;
        }
        return currentCount < config.LimitCount;
    }

    public Dictionary<string, object> toDictionary()
    {
        cacheData["productId"] = productId;
        cacheData["currentCount"] = currentCount;
        return cacheData;
    }
}
