// Stand-in for the NGUI widgets src/ uses (UIWidget, UISprite, UISlicedSprite, UILabel, UICheckbox,
// UIGrid, UIDraggablePanel) and for SysFont's UISysFontLabel. Nothing is drawn: widgets keep their state.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth;
	public float alpha = 1;

	public void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled }

	public string spriteName;

	public virtual Type type { get { return Type.Simple; } }
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISysFontLabel : UIWidget
{
	public string Text;
}

/// <summary>A click toggles it; every change sends OnActivate(bool) to its object.</summary>
public class UICheckbox : MonoBehaviour
{
	[SerializeField] bool mChecked = true;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			gameObject.SendMessage("OnActivate", value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick() { isChecked = !isChecked; }
}

/// <summary>Lays its active children out in rows of maxPerLine cells, left to right, top down.</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 3;
	public float cellWidth = 200, cellHeight = 200;

	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform child = transform.GetChild(c);
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(i % maxPerLine * cellWidth, -(i / maxPerLine) * cellHeight, child.localPosition.z);
			i++;
		}
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	// Scrolling back to the top is purely visual here.
	public void ResetPosition() { }
}
