using System;
using UnityEngine;
#if UNITY_IPHONE
using StorePlugin = StorePluginIOS;
#else
using StorePlugin = StorePluginDefault;
#endif

[Serializable]
public class Product
{
    public string identifier;
    public string price;
    public string desc;
}

public delegate void StorePurchaseDone(string identifier, bool success);

public class StoreManager : MonoBehaviour
{
    public static StoreManager instance;

    public event StorePurchaseDone purchaseDoneHandler;

    void Awake()
    {
        instance = this;

        StorePlugin.SetStoreManagerCallbackHandler(name);
    }

    void Start()
    {
        Refresh();
    }

    public void Refresh()
    {
        StorePlugin.RefreshStore();

    }

    public Product[] GetProducts()
    {
        return StorePlugin.GetProducts();
    }

    public Product GetProduct(string identifier)
    {
        Product[] products = GetProducts();
        if(products == null) return null;
        foreach (var p in products)
        {
            if (identifier == p.identifier) return p;
        }
        return null;
    }

    public void Purchase(string identifier)
    {
        StorePlugin.BuyProduct(identifier);
    }

    public bool IsPurchased(string identifier)
    {
        return StorePlugin.IsProductPurchased(identifier);
    }

    private void OnPurchaseSuccess(string identifier)
    {
        if (purchaseDoneHandler != null) {
            purchaseDoneHandler(identifier, true);
        }
    }

    private void OnPurchaseFail(string identifier)
    {
        if (purchaseDoneHandler != null)
        {
            purchaseDoneHandler(identifier, false);
        }
    }

    public int GetProductCount(string identifier)
    {
        return StorePlugin.GetProductCount(identifier);
    }

    public bool ConsumeProduct(string identifier, int count)
    {
        return StorePlugin.ConsumeProduct(identifier, count);
    }

	public void BonusProduct(string identifier, int count)
	{
		StorePlugin.BonusProduct(identifier, count);
	}

    public bool CanConsumeProduct(string identifier, int count)
    {
        return StorePlugin.CanConsumeProduct(identifier, count);
    }

    public void UnlockProduct(string identifier)
    {
        BonusProduct(identifier, 1);
        OnPurchaseSuccess(identifier);
    }
}
