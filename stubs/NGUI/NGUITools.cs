// Stand-in for NGUI's UICamera (which turns touches into OnPress/OnDrag/OnClick messages) and NGUITools.
using System;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();

	/// <summary>The camera of the scene's first active UICamera.</summary>
	public static Camera mainCamera
	{
		get
		{
			foreach (GameObject go in Driver.All(false))
				if (go.GetComponent<UICamera>() != null) return go.GetComponent<Camera>();
			return null;
		}
	}

	/// <summary>A tap: the object gets OnClick.</summary>
	public static void Tap(GameObject target)
	{
		target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>A finger pressed on the object's origin, moved by delta screen pixels in a few steps, lifted.</summary>
	public static void Drag(GameObject target, Vector2 delta)
	{
		const int steps = 5;
		currentTouch.pos = mainCamera.WorldToScreenPoint(target.transform.position);
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Vector2 step = delta / steps;
		for (int i = 0; i < steps; i++)
		{
			currentTouch.pos = new Vector2(currentTouch.pos.x + step.x, currentTouch.pos.y + step.y);
			target.SendMessage("OnDrag", step, SendMessageOptions.DontRequireReceiver);
		}
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUITools
{
	static readonly System.Random random = new System.Random();

	public static void Destroy(UnityEngine.Object obj)
	{
		UnityEngine.Object.Destroy(obj);
	}

	/// <summary>A random whole number from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		return random.Next(min, max + 1);
	}

	// Colliders only matter to a renderer's raycasts; taps here go to the object by name.
	public static void AddWidgetCollider(GameObject go) { }
}
