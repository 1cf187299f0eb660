/*
 * Inspector-configured store used by StoreManager outside iOS builds: products and purchase flags
 * come from serialized arrays, and consumable counts sit in a per-identifier dictionary. Every
 * static method reads the instance set in Awake, so calls before Awake throw. BuyProduct only
 * reports ready and triggers no purchase callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class StorePluginDefault : MonoBehaviour
{
    public static StorePluginDefault instance;

	public Product[] products;
	public bool[] purchases;
    public bool ready = true;
    public Dictionary<string, int> counts = new Dictionary<string, int>();

    void Awake()
    {
        instance = this;
    }
	
	public static void SetStoreManagerCallbackHandler(string target){}
	
	public static void RefreshStore()
	{
        Debug.Log("RefreshStore");
    }

	public static bool IsProductPurchased(string identifier)
	{
		// A positive consumable count means purchased; otherwise the flag at the product's array
		// position answers, and a product past the end of purchases is false.
		if (GetProductCount(identifier) > 0) return true;
		for(int i=0;i<instance.products.Length; i++)
		{
			if(i >= instance.purchases.Length) return false;
			if(identifier == instance.products[i].identifier) return instance.purchases[i];
		}
		return false;
	}

	public static bool IsProductsReady()
	{
        return instance.ready;
    }

	public static Product[] GetProducts()
	{
        return instance.products;
    }
	
	public static bool BuyProduct(string identifier)
	{
        return instance.ready;
    }

    public static int GetProductCount(string identifier)
    {
        // Identifiers never granted count as zero.
        if (instance.counts.ContainsKey(identifier)) return instance.counts[identifier];
        return 0;
    }

    public static bool ConsumeProduct(string identifier, int count)
    {
        // Example: with count 3, consuming 2 leaves 1; consuming 4 returns false and leaves 3.
        if(CanConsumeProduct(identifier, count) == false) return false;
        instance.counts[identifier] -= count;
        return true;
    }

    public static void BonusProduct(string identifier, int count)
    {
        // A new identifier starts at zero before the count is added.
        if (instance.counts.ContainsKey(identifier) == false)
        {
            instance.counts[identifier] = 0;
        }
        instance.counts[identifier] += count;
    }

    public static bool CanConsumeProduct(string identifier, int count)
    {
        // Identifiers never granted can't be consumed, even for a count of zero.
        if (instance.counts.ContainsKey(identifier) == false) return false;
        return instance.counts[identifier] >= count;
    }
}
