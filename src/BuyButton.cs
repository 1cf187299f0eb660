/*
 * Starts a store purchase of the Inspector-set product identifier when clicked.
 */
using UnityEngine;

public class BuyButton : MonoBehaviour
{
	public string identifier;

	void OnClick()
	{
		StoreManager.instance.Purchase (identifier);
	}
}
