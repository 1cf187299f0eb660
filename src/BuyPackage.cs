/*
 * On click, stores this package's identifier on Confirm, then opens a Popup transition aimed at
 * the Confirm panel.
 */
using UnityEngine;

public class BuyPackage : MonoBehaviour
{
	public string identifier;

	public void OnClick()
	{
		Confirm.instance.identifier = identifier;

		Transform prefab = PanelManager.Open("Popup");
		prefab.GetComponent<TransitionPanelPopup>().SetTarget("Confirm");
	}
}
