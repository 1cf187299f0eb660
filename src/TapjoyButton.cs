/*
 * Calls TapjoyManager's ShowOffers when clicked.
 */
using UnityEngine;

public class TapjoyButton : MonoBehaviour
{
	void OnClick()
	{
		TapjoyManager.instance.ShowOffers ();
	}
}
