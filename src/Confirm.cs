/*
 * Purchase confirmation for a pack identifier: Refresh shows its current price, BuyAction passes
 * the purchase to the store, and CoinAction pays in coins or opens an Alert popup when coins fall
 * short.
 */
using UnityEngine;

public class Confirm : Controller
{
	public UISysFontLabel priceLabel;
	
	public string identifier;
	public static Confirm instance;

	protected override void OnInit()
	{
		instance = this;
	}
	
	public override void Refresh()
	{
		// Prices are updated before reading, so the label shows the pack's latest price.
		GameData.instance.UpdatePacksPrice();

		priceLabel.Text = GameData.instance.GetPack(identifier).price;
	}

	public void BuyAction()
	{
		StoreManager.instance.Purchase(identifier);
		Close();
	}
	
	public void CoinAction()
	{
		int price = GameData.instance.GetPack(identifier).coinPrice;		
		if(UserData.instance.GetCoins() >= price)
		{
			UserData.instance.AddCoins(-price);
			StoreManager.instance.UnlockProduct(identifier);
		}
		else
		{
			Transform prefab = PanelManager.Open("Popup");
			prefab.GetComponent<TransitionPanelPopup>().SetTarget("Alert");
		}
		// The dialog closes whether coins sufficed or not.
		Close();
	}
}
