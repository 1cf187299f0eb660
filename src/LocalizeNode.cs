/*
 * Switches between English and Chinese child objects by system or simulated language. It fills a
 * child label or sprite with text, optionally built from a format string on a child
 * LocalizeFormat.
 */
using UnityEngine;

public class LocalizeNode : Controller
{

    public GameObject en;
    public GameObject cn;

    #region implemented abstract members of Controller

    public override void Refresh ()
    {
        if (en == null)
            en = transform.Find ("en").gameObject;
        if (cn == null)
            cn = transform.Find ("cn").gameObject;
        // Chinese is shown if either the device language or the SimulateConfig language is
        // Chinese; otherwise English is shown.
        if (Application.systemLanguage == SystemLanguage.Chinese
            || SimulateConfig.instance.GetLanguage() == SystemLanguage.Chinese)
        {
            if (en != null)
                en.SetActive(false);
            if (cn != null)
                cn.SetActive(true);
        }
        else {
            if (en != null)
                en.SetActive(true);
            if (cn != null)
                cn.SetActive(false);
        }
    }


    #endregion

	public void UpdateText(string text)
	{
		UIWidget widget = GetComponentInChildren<UIWidget> ();

		// Only the first UIWidget found is used. A UILabel gets the text; a UISprite takes it as a
		// sprite name and is resized pixel-perfect; other widgets are left unchanged.
		UILabel label = widget as UILabel;
		UISprite sprite = widget as UISprite;

		if (label != null) {
			label.text = text;
		} else if (sprite != null) {
			sprite.spriteName = text;
			sprite.MakePixelPerfect();
		}
	}

	public string GetLocalizeFormat()
	{
		LocalizeFormat format = GetComponentInChildren<LocalizeFormat> ();
		return format.text;
	}

	public void UpdateFormatText(object ob)
	{
        // Refresh runs first, so the right language child is active before its format and widget
        // are looked up.
        Refresh();
		string text = GetLocalizeFormat ();
		// With format text "{0} stars" and ob 12, the widget gets "12 stars".
		string format = string.Format(text, ob);
		UpdateText (format);
	}
}
