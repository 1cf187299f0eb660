using UnityEngine;

/// <summary>
/// The scale a panel rests at on screen; panels are laid out at scale one.
/// </summary>
public class AutoCamera : MonoBehaviour
{
	public static Vector3 GetIdentify()
	{
		return Vector3.one;
	}
}
