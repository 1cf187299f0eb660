/*
 * Banner show and hide calls that do nothing, used by AdsManager outside iOS builds.
 */
using UnityEngine;

public class AdsPluginDefault : MonoBehaviour
{
	
	public static void AdsAdd()
	{
		
	}
	
	public static void AdsRemove()
	{
		
	}
}
