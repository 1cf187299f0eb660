/*
 * Declares the native store functions linked into the iOS player and turns the product JSON
 * returned by GetProductsData into Product objects.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;
using UnityEngine;

public class StorePluginIOS : MonoBehaviour
{
	[DllImport ("__Internal")]
	public static extern void SetStoreManagerCallbackHandler(string target);
	
	[DllImport ("__Internal")]
	public static extern void RefreshStore();
	
	[DllImport ("__Internal")]
	public static extern bool IsProductsReady();
	
	[DllImport ("__Internal")]
	public static extern string GetProductsData();
	
	[DllImport ("__Internal")]
	public static extern bool BuyProduct(string identifier);
	
	[DllImport ("__Internal")]
	public static extern bool IsProductPurchased(string identifier);

    [DllImport("__Internal")]
    public static extern int GetProductCount(string identifier);

    [DllImport("__Internal")]
    public static extern bool ConsumeProduct(string identifier, int count);

    [DllImport("__Internal")]
    public static extern void BonusProduct(string identifier, int count);

    [DllImport("__Internal")]
    public static extern bool CanConsumeProduct(string identifier, int count);


    public static Product[] GetProducts()
	{
		string data = GetProductsData();
		// Null or empty native data means no products, returned as null rather than an empty
		// array.
		if(string.IsNullOrEmpty(data)) return null;
		// Expects a JSON array; each element must be an object.
		var list = MiniJSON.Json.Deserialize(data) as List<object>;
		
		Product[] products = new Product[list.Count];
		
		for(int i = 0; i < list.Count; i++)
		{
			var d = list[i] as Dictionary<string, object>;

			Product p = new Product();
			// Each object must carry string desc, identifier and price keys, or the indexer or the
			// cast throws.
			p.desc = (string)d["desc"];
			p.identifier = (string)d["identifier"];
			p.price = (string)d["price"];

			products[i] = p;
		}
		return products;
	}
}
