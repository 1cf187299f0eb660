/*
 * Chartboost calls that do nothing, used by ChartBoostManager outside iOS builds.
 */
using UnityEngine;

public class ChartBoostPluginDefault : MonoBehaviour
{
	public static void SetChartBoostCallbackHandler(string target)
	{
		
	}
    
    public static void ChartBoostCacheMoreGames()
    {
        
    }
	
	public static void ChartBoostCacheInterstitial()
	{
		
	}
	
	public static bool ChartBoostHasCachedInterstitial()
	{
        // Reporting no cached interstitial makes ShowInterstitial2 return false without showing
        // anything.
        return false;
	}
	
	public static void ChartBoostShowInterstitial()
	{
		
	}
    
    public static void ChartBoostShowMoreGames()
    {
        
    }
}
