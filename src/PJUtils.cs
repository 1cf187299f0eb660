using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Native calls that show and hide a progress overlay.
/// </summary>
public class PJUtils : MonoBehaviour
{
    [DllImport("__Internal")]
    public static extern void ShowProgressHUD();

    [DllImport("__Internal")]
    public static extern void HideProgressHUD();
}
