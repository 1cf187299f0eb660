using UnityEngine;
#if UNITY_IPHONE
using SharePlugin = SharePluginIOS;
#else
using SharePlugin = SharePluginDefault;
#endif

public class ShareManager : MonoBehaviour
{
	public delegate void OnShareDone();
	
	public static ShareManager instance;

	public event OnShareDone shareDoneHandler;

	void Awake()
	{
		instance = this;
		SharePlugin.SetShareManagerCallbackHandler(name);
	}

	public void Share(string text, string url)
	{
		SharePlugin.Share(text, url);
	}

	public void ShareWithURL(string text)
	{
		SharePlugin.ShareWithURL(text);
	}

	public void ShareDone()
	{
		if (shareDoneHandler != null)
		{
			shareDoneHandler();
		}
	}
}
