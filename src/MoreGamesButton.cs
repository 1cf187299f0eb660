/*
 * Shows the Chartboost more-games page through ChartBoostManager when clicked.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour
{
	void OnClick()
	{
		ChartBoostManager.instance.ShowMoreGames ();
	}
}
