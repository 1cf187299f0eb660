using UnityEngine;

public class ShareManager : MonoBehaviour
{
	public delegate void OnShareDone();
	
	public static ShareManager instance;

	public event OnShareDone shareDoneHandler;

	void Awake()
	{
		instance = this;
		SharePluginIOS.SetShareManagerCallbackHandler(name);
	}

	public void Share(string text, string url)
	{
		SharePluginIOS.Share(text, url);
	}

	public void ShareWithURL(string text)
	{
		SharePluginIOS.ShareWithURL(text);
	}

	public void ShareDone()
	{
		if (shareDoneHandler != null)
		{
			shareDoneHandler();
		}
	}
}
