/*
 * The checkbox is checked only when AM.bgm and AM.sfx are both on. A click sets both to the
 * checkbox state and re-syncs it.
 */
using UnityEngine;

public class SoundCheckBox : Controller
{

	private UICheckbox checkbox;

	protected override void OnInit ()
	{
		checkbox = GetComponent<UICheckbox> ();
	}

	public override void Refresh ()
	{
		if (AM.bgm.On && AM.sfx.On) {
			checkbox.isChecked = true;
		} else {
			checkbox.isChecked = false;
		}
	}

	void OnClick()
	{
		AM.bgm.On = checkbox.isChecked;
		AM.sfx.On = checkbox.isChecked;
		Refresh ();
	}

}
