/*
 * Returns the inspector-set language when running in the Windows or macOS editor, and English on
 * every other platform.
 */
using UnityEngine;

public class SimulateConfig : MonoBehaviour
{
	public static SimulateConfig instance;

	public SystemLanguage language;

	void Awake()
	{
		instance = this;
	}

	public SystemLanguage GetLanguage()
	{
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) return language;
		return SystemLanguage.English;
	}
}
