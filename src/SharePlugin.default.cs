/*
 * Share calls with empty bodies, which ShareManager uses on builds other than iOS.
 */
using UnityEngine;

public class SharePluginDefault : MonoBehaviour
{
	public static void SetShareManagerCallbackHandler(string target){}

	public static void Share(string text, string url){}
	public static void ShareWithURL(string text){}
}
