using System;
using UnityEngine;

[Serializable]
public class Product
{
    public string identifier;
    public string price;
    public string desc;
}

public class StoreManager : MonoBehaviour
{
    public static StoreManager instance;

    public event StorePurchaseDone purchaseDoneHandler;

    void Awake()
    {
        instance = this;

        StorePluginIOS.SetStoreManagerCallbackHandler(name);
    }

    void Start()
    {
        Refresh();
    }

    public void Refresh()
    {
        StorePluginIOS.RefreshStore();

    }

    public Product[] GetProducts()
    {
        return StorePluginIOS.GetProducts();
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
        StorePluginIOS.BuyProduct(identifier);
    }

    public bool IsPurchased(string identifier)
    {
        return StorePluginIOS.IsProductPurchased(identifier);
    }

    private void OnPurchaseSuccess(string identifer)
    {
        if (purchaseDoneHandler != null) {
            purchaseDoneHandler(identifer, true);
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
        return StorePluginIOS.GetProductCount(identifier);
    }

    public bool ConsumeProduct(string identifier, int count)
    {
        return StorePluginIOS.ConsumeProduct(identifier, count);
    }

	public void BonusProduct(string identifier, int count)
	{
		StorePluginIOS.BonusProduct(identifier, count);
	}

    public bool CanConsumeProduct(string identifier, int count)
    {
        return StorePluginIOS.CanConsumeProduct(identifier, count);
    }

    public void UnlockProduct(string identifier)
    {
        BonusProduct(identifier, 1);
        OnPurchaseSuccess(identifier);
    }
}
