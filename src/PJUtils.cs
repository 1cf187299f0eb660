using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Native calls that show and hide a progress overlay.
/// </summary>
public class PJUtils : MonoBehaviour
{
#if UNITY_IPHONE
    [DllImport("__Internal")]
    public static extern void ShowProgressHUD();

    [DllImport("__Internal")]
    public static extern void HideProgressHUD();
#else
    // No native overlay here.
    public static void ShowProgressHUD() {}

    public static void HideProgressHUD() {}
#endif
}
